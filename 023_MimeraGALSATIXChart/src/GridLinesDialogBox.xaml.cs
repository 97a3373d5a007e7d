/*
 * Shows and edits the major and minor grid line visibility of the first Cartesian axes set in the
 * chart container. The constructor captures that set and copies each axis's flags into check
 * boxes. ButtonOkClick closes the dialog and writes the flags back, while Cancel closes without
 * writing. Top and right boxes appear only when both of those axes exist and are visible, and OK
 * writes them only in that case. No redraw is requested here, and Dispose only marks the instance
 * as disposed.
 */
using System;

using System.Windows;
using System.Windows.Controls;


namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interaction logic for GridLinesDialogBox.xaml
    /// </summary>
    public partial class GridLinesDialogBox : IDisposable
    {
        /// <summary>
        /// Null when the container had no Cartesian axes; UpdateDialogBox and ButtonOkClick both
        /// return early in that case.
        /// </summary>
        private readonly IRectangularCartesianAxes chartAxes;

        internal GridLinesDialogBox(IUIDrawingHandlerInternal dh)
        {
            InitializeComponent();
            if (dh.ChartContainer.CartesianAxes.Count > 0)
            {
                chartAxes = dh.ChartContainer.CartesianAxes[0];
            }
            UpdateDialogBox(dh);
        }

        private void UpdateDialogBox(IUIDrawingHandlerInternal dh)
        {
            // Guards every dereference of chartAxes below, which is null exactly when this count
            // is zero.
            if (dh.ChartContainer.CartesianAxes.Count == 0)
            {
                return;
            }

            /* In the dialog box we will only display Grid lines check boxes for top
             * or the right axis if both the axes are existing on the chart.
             */
            if ((chartAxes.RightAxis != null) && (chartAxes.TopAxis != null) && chartAxes.RightAxis.AxisStyle.Visibility && chartAxes.TopAxis.AxisStyle.Visibility)
            {
                _topAxisOnChart.Visibility = Visibility.Visible;
                _rightAxisOnChart.Visibility = Visibility.Visible;
                // Two rows when the top and right groups are shown, one row otherwise.
                _parentUniformGrid.Rows = 2;

                _checkBoxRightMajorXGridLines.IsChecked = chartAxes.RightAxis.MajorGridLineStyle.Visibility;
                _checkBoxRightMinorXGridLines.IsChecked = chartAxes.RightAxis.MinorGridLineStyle.Visibility;
                _checkBoxTopMajorXGridLines.IsChecked = chartAxes.TopAxis.MajorGridLineStyle.Visibility;
                _checkBoxTopMinorXGridLines.IsChecked = chartAxes.TopAxis.MinorGridLineStyle.Visibility;
            }
            else
            {
                _topAxisOnChart.Visibility = Visibility.Collapsed;
                _rightAxisOnChart.Visibility = Visibility.Collapsed;
                _parentUniformGrid.Rows = 1;
            }

            // Bottom and left check boxes are each filled when their axis exists; otherwise they
            // keep their unchecked default.
            if (chartAxes.BottomAxis != null)
            {
                _checkBoxBottomMajorYGridLines.IsChecked =
                    chartAxes.BottomAxis.MajorGridLineStyle.Visibility;
                _checkBoxBottomMinorYGridLines.IsChecked =
                    chartAxes.BottomAxis.MinorGridLineStyle.Visibility;
            }
            if (chartAxes.LeftAxis != null)
            {
                _checkBoxLeftMajorXGridLines.IsChecked =
                    chartAxes.LeftAxis.MajorGridLineStyle.Visibility;
                _checkBoxLeftMinorXGridLines.IsChecked =
                    chartAxes.LeftAxis.MinorGridLineStyle.Visibility;
            }
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // The dialog closes first; its check box states can still be read afterwards, so the
            // write-back below still works.
            Close();
            if (chartAxes == null)
            {
                return;
            }
            if (chartAxes.BottomAxis != null)
            {
                // A null IsChecked (indeterminate) leaves that style as it was; the same rule
                // holds for every box below.
                if (_checkBoxBottomMajorYGridLines.IsChecked != null)
                {
                    chartAxes.BottomAxis.MajorGridLineStyle.Visibility =
                (bool)_checkBoxBottomMajorYGridLines.IsChecked;
                }
                if (_checkBoxBottomMinorYGridLines.IsChecked != null)
                {
                    chartAxes.BottomAxis.MinorGridLineStyle.Visibility
                =
                (bool)_checkBoxBottomMinorYGridLines.IsChecked;
                }
            }

            if (chartAxes.LeftAxis != null)
            {
                if (_checkBoxLeftMajorXGridLines.IsChecked != null)
                {
                    chartAxes.LeftAxis.MajorGridLineStyle.Visibility = (bool)_checkBoxLeftMajorXGridLines.IsChecked;
                }
                if (_checkBoxLeftMinorXGridLines.IsChecked != null)
                {
                    chartAxes.LeftAxis.MinorGridLineStyle.Visibility
                = (bool)_checkBoxLeftMinorXGridLines.IsChecked;
                }
            }

            // Right and top styles are written only when their group boxes were shown.
            if (chartAxes.RightAxis != null && _rightAxisOnChart.Visibility == Visibility.Visible)
            {
                if (_checkBoxRightMajorXGridLines.IsChecked != null)
                {
                    chartAxes.RightAxis.MajorGridLineStyle.Visibility
                = (bool)_checkBoxRightMajorXGridLines.IsChecked;
                }
                if (_checkBoxRightMinorXGridLines.IsChecked != null)
                {
                    chartAxes.RightAxis.MinorGridLineStyle.Visibility
                = (bool)_checkBoxRightMinorXGridLines.IsChecked;
                }
            }

            if (chartAxes.TopAxis != null && _topAxisOnChart.Visibility == Visibility.Visible)
            {
                if (_checkBoxTopMajorXGridLines.IsChecked != null)
                {
                    chartAxes.TopAxis.MajorGridLineStyle.Visibility
                = (bool)_checkBoxTopMajorXGridLines.IsChecked;
                }
                if (_checkBoxTopMinorXGridLines.IsChecked != null)
                {
                    chartAxes.TopAxis.MinorGridLineStyle.Visibility =
                (bool)_checkBoxTopMinorXGridLines.IsChecked;
                }
            }
        }

        //Standard Dispose implementation needed for classes which are implementing IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Set once under the lock, so a second or later Dispose call returns at once; no other
        /// state is released.
        /// </summary>
        protected bool Disposed;

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }
                Disposed = true;
            }
        }
    }
}
