using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Mimera.GALSATIX.Chart.Resources;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///     To display the view for a legend item.
    /// </summary>
    public partial class LegendItemView : IDisposable
    {

        #region Dependency Properties

        /// <summary> Identifies the LegendText dependency property. </summary>
        public static readonly DependencyProperty LegendTextProperty =
            DependencyProperty.Register("LegendText", typeof(string), typeof(LegendItemView),
            new UIPropertyMetadata("Legend Text"));

        /// <summary>
        /// NaN default leaves the text block width on auto until a width is bound.
        /// </summary>
        public static readonly DependencyProperty LegendTextWidthProperty =
           DependencyProperty.Register("LegendTextWidth", typeof(double), typeof(LegendItemView), new UIPropertyMetadata(double.NaN));

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="LegendItemView" /> class.
        /// </summary>
        /// <param name="legendItem">The legend item shown by this view.</param>
        public LegendItemView(ILegendItem legendItem)
        {
            InitializeComponent();
            // The graphics element must exist before it is added to the canvas below.
            legendGraphics = new VisualFrameworkElement();
            mLegendItem = legendItem;
            SetLegendItemViewBindings();
            _legendDrawingCanvas.Children.Add(LegendGraphics);
        }

        #endregion Constructor

        #region Members

        private readonly VisualFrameworkElement legendGraphics;

        private readonly ILegendItem mLegendItem;

        #endregion Members

        #region Properties

        /// <summary>
        ///     Gets or sets the legend text for this legend item
        /// </summary>
        internal string LegendText
        {
            get { return (string)GetValue(LegendTextProperty); }
            set { SetValue(LegendTextProperty, value); }
        }

        internal double LegendTextWidth
        {
            get { return (double)GetValue(LegendTextWidthProperty); }
            set { SetValue(LegendTextWidthProperty, value); }
        }

        /// <summary>
        ///     Gets the visual object which represents the graphical view for this legend item
        /// </summary>
        internal VisualFrameworkElement LegendGraphics
        {
            get { return legendGraphics; }
        }

        #endregion Properties

        #region Public Methods

        private void SetLegendItemViewBindings()
        {

            // Text and tooltip both bind to LegendText, so a trimmed entry shows its full name on
            // hover.
            var binding1 = new Binding("LegendText")
            { Source = this, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(_legendTextBlock, TextBlock.TextProperty, binding1);

            var binding2 = new Binding("LegendText")
            { Source = this, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(_legendTextBoxToolTip, TextBlock.TextProperty, binding2);

            var binding3 = new Binding("LegendTextWidth")
            { Source = this, Mode = BindingMode.OneWay };
            // Fixing the width lets CharacterEllipsis trim long names.
            BindingOperations.SetBinding(_legendTextBlock, WidthProperty, binding3);

        }

        /// <summary>
        /// Hovering highlights the curve and leaving clears it; nothing happens if the view was
        /// built without an item.
        /// </summary>
        private void OnStackPanelMouseEnter(Object sender, MouseEventArgs e)
        {
            if (mLegendItem != null)
            {
                mLegendItem.IsHighlighted = true;
            }
        }
        private void OnStackPanelMouseLeave(Object sender, MouseEventArgs e)
        {
            if (mLegendItem != null)
            {
                mLegendItem.IsHighlighted = false;
            }
        }

        /// <summary>        
        ///     To handle left mouse button press on Stack Panel.
        /// </summary>
        /// <param name="sender">
        ///     Contains a reference to the control/class that raised the event.
        ///     The sender object is useful if the same event is being handled by more than one control.
        /// </param>
        /// <param name="e">
        ///     Event data.
        /// </param>
        private void OnStackPanelMouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            if (mLegendItem != null && mLegendItem.ParentCurve != null)
            {
                // Toggles based on the curve's selection state, not the item's, so the two cannot
                // drift apart on repeated clicks.
                mLegendItem.IsSelected = !mLegendItem.ParentCurve.IsSelected;
            }
        }

        #endregion Public Methods

        #region IDisposable
        /// <summary>
        /// Represents the disposed flag
        /// </summary>
        protected bool Disposed;

        /// <summary>
        /// Dispose Overrides.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To dispose all resources.
        /// </summary>
        /// <param name="disposing">True to dispose all resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the flag; the item view is not detached here.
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
