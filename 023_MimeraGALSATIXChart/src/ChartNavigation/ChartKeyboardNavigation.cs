using System; 
using System.Windows;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;

namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// Implementsd the keyboard navigation classes
    /// </summary>
    internal class ChartKeyboardNavigation : IChartElement, IDisposable
    {
        ChartControl chart;
        IChartControlInternal chartInternal; 
        #region IScreenExtension Members
        /// <inheritdoc />
        public virtual IChartControl Chart 
        {
            get { return this.chart; }
        }

        #endregion

        #region IChartElement Members

        /// <inheritdoc />
        public virtual void OnChartAttached(IChartControl chartParam)
        {
            this.chart = chartParam as ChartControl;
            this.chartInternal = chartParam as IChartControlInternal; 
            // Both casts must succeed because the handler uses the public chart and also the
            // internal front canvas.
            if (this.chart == null || chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
            }

            // PreviewKeyDown tunnels, so the chart sees the key before the focused child does.
            chart.PreviewKeyDown += new KeyEventHandler(ChartPreviewKeyDown);

        }

        ///<inheritdoc/>
        public virtual void OnChartDetaching()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // handler added on attach.
            chart.PreviewKeyDown -= new KeyEventHandler(ChartPreviewKeyDown);
            this.chart = null;
        }

        ///<summary>
        /// To handle the keyboard events for the chart contol
        /// </summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private void ChartPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes selected text annotations directly. Bar and point curves that allow
            // deletion are only given focus here, so their own key handling can act on the Delete
            // key.
            if(e.Key == Key.Delete)
            {
                CustomTextControlBorder annotation; 
                // An index loop is used because RemoveAnnotation may change Children during the
                // loop. If it removes the current child, the index steps back so the next child,
                // which moves into this index, is still visited.
                for(int index = 0; index < chartInternal.ChartFrontCanvas.Children.Count; index++)
                {
                    UIElement child = chartInternal.ChartFrontCanvas.Children[index];
                    if (child is CustomTextControlBorder)
                    {
                        annotation = child as CustomTextControlBorder;
                        if (annotation.IsSelected == true)
                        {
                            (chart.UIDrawingHandler as UIDrawingHandler).RemoveAnnotation(annotation);
                            if (!chartInternal.ChartFrontCanvas.Children.Contains(child))
                            {
                                index--;
                            }
                        }
                    }
                    if (child is InteractiveBarCurve) 
                    {
                        InteractiveBarCurve barCurveAnnotation = child as InteractiveBarCurve;
                        if (barCurveAnnotation.IsDeletingElementUsingUIEnabled == true)
                        {
                            barCurveAnnotation.Focusable = true;
                            barCurveAnnotation.Focus();
                        }
                    }
                    if (child is InteractivePointCurve)
                    {
                        InteractivePointCurve eventMarkerAnnotation = child as InteractivePointCurve;
                        if (eventMarkerAnnotation.IsDeletingElementUsingUIEnabled == true)
                        {
                            eventMarkerAnnotation.Focusable = true;
                            eventMarkerAnnotation.Focus();
                        }
                    }
                }
            }
            else if(chartInternal.ChartFrontCanvas.IsFocused == true)
            {
                foreach(UIElement child in chartInternal.ChartFrontCanvas.Children)
                {
                    if (child is CustomTextControlBorder)
                    {
                        CustomTextControlBorder textBoxAnnotation = child as CustomTextControlBorder;
                        if (textBoxAnnotation.IsSelected == true)
                        {
                            textBoxAnnotation.Focusable = true;
                            textBoxAnnotation.Focus();
                        }
                    }
                }
            }
        }
        #endregion

        #region Locked Dispose Pattern
        /// <summary> 
        /// Reference variable to hold information on the disposed state.
        /// </summary>
        protected bool Disposed;

        /// <summary> 
        /// Dispose Pattern implementation . 
        /// </summary> 
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Custom Dispose function to dispose the control.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the control has to be disposed or not.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (this.Disposed == true)
                {
                    return;
                }

                this.Disposed = true;
            }
        }
        #endregion
    }
}
