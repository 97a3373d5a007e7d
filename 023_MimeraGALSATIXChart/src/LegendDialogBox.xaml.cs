using System;
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///     Provides an interface for accepting the setting related to legend's position.
    /// </summary>
    public partial class LegendDialogBox : IDisposable
    {
        #region Members

        /// <summary>
        /// Null if the passed chart does not implement IChartControlInternal, and then
        /// UpdateDialogBox throws in the constructor.
        /// </summary>
        private readonly IChartControlInternal chart;

        #endregion Members

        #region Constructor
        /// <summary>
        ///     Initializes a new instance of the <see cref="LegendDialogBox" /> class.
        /// </summary>
        /// <param name="chart"> Chart object</param>
        public LegendDialogBox(IChartControl chart)
        {
            InitializeComponent();
            this.chart = chart as IChartControlInternal;
            UpdateDialogBox();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        ///      Responsible to update the dialog box.
        /// </summary>
        private void UpdateDialogBox()
        {
            ILegend chartLegend = chart.ChartLegend;

            // Checks the button matching the current placement so the dialog opens showing the
            // active setting.
            if (chartLegend.PlacementLocation == LegendPlacementLocation.Hidden)
            {
                _hiddenButton.IsChecked = true;
            }

            else if (chartLegend.PlacementLocation == LegendPlacementLocation.Left)
            {
                _leftButton.IsChecked = true;
            }

            else if (chartLegend.PlacementLocation == LegendPlacementLocation.Right)
            {
                _rightButton.IsChecked = true;
            }

            else if (chartLegend.PlacementLocation == LegendPlacementLocation.Top)
            {
                _topButton.IsChecked = true;
            }

            else if (chartLegend.PlacementLocation == LegendPlacementLocation.Bottom)
            {
                _bottomButton.IsChecked = true;
            }
        }

        /// <summary>
        ///     To handle click event for OK button of dialog box.
        /// </summary>
        /// <param name="sender">
        ///     Contains a reference to the control/class that raised the event.
        ///      The sender object is useful if the same event is being handled by more than one control.
        /// </param>
        /// <param name="e">
        ///      An instance of RoutedEventArgs which contains the event data.
        /// </param>
        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Defaults to Hidden if no button is checked.
            LegendPlacementLocation placement = LegendPlacementLocation.Hidden;
            if (_hiddenButton.IsChecked == true)
            {
                placement = LegendPlacementLocation.Hidden;
            }
            else if (_leftButton.IsChecked == true)
            {
                placement = LegendPlacementLocation.Left;
            }
            else if (_rightButton.IsChecked == true)
            {
                placement = LegendPlacementLocation.Right;
            }
            else if (_topButton.IsChecked == true)
            {
                placement = LegendPlacementLocation.Top;
            }
            else if (_bottomButton.IsChecked == true)
            {
                placement = LegendPlacementLocation.Bottom;
            }

            // The dialog is closed before the chart is updated, so the new placement is applied
            // after the window is gone.
            Close();
            chart.UpdateLegend(placement);
        }

        /// <summary>
        ///     To handle click event of cancel button of dialog box.
        /// </summary>
        /// <param name="sender">
        ///     Contains a reference to the control/class that raised the event.
        ///     The sender object is useful if the same event is being handled by more than one control.
        /// </param>
        /// <param name="e">
        ///      An instance of RoutedEventArgs which contains the event data.
        /// </param>
        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Methods

        #region IDisposable

        protected bool Disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only marks the object as disposed; nothing else is freed.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                Disposed = true;
            }
        }

        #endregion
    }
}
