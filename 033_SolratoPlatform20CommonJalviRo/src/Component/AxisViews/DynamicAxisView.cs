/*
 * Shows an axis whose measuring, drawing, tooltips, clicks and zooming are all delegated to an
 * IDynamicAxis, which is given the RenderSize of the related ChartArea. A change notification from
 * either ChartAxis or OtherChartAxis queues a new measure and a repaint on the dispatcher. Measure
 * and arrange work together through a buffer of the last two chart area sizes. Measure returns
 * zero until arrange has recorded a matching size. Arrange asks for a new measure when the chart
 * area has changed beyond a tolerance of 5, and otherwise only for a repaint when it has changed
 * at all. Rendering happens only when this view and the chart area both have a positive size.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews
{
    public class DynamicAxisView : FrameworkElement, IAxisZoomedCallback
    {
        /// <summary>
        /// The tolerance, in device-independent units, that ArrangeOverride and MeasureOverride
        /// pass to HasDifferenceAgainstAll; it separates changes that need a new measure from those
        /// that only need a repaint.
        /// </summary>
        private const double MeassureFixpointPrecision = 5;

        // Size from which we will do fixpoint measuring

        private const int RememberedSizes = 2; // Buffer size to remember previous sizes

        /// <summary>
        /// Chart area sizes from earlier arranges; only ArrangeOverride adds to it.
        /// </summary>
        private readonly LatestSizes _latestChartAreaSizes = new LatestSizes(RememberedSizes);
        /// <summary>
        /// A single tooltip that is opened, closed and refilled by hand as the pointer moves.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();

        /// <summary>
        /// Every property that uses RenderFlag triggers a new arrange and a repaint when it
        /// changes.
        /// </summary>
        public static readonly DependencyProperty HorizontalProperty =
            DependencyProperty.Register("Horizontal", typeof (bool), typeof (DynamicAxisView),
                                        new FrameworkPropertyMetadata(false, RenderFlag));

        public static readonly DependencyProperty ChartAxisProperty =
            DependencyProperty.Register("ChartAxis", typeof (IChartAxis), typeof (DynamicAxisView),
                                        new FrameworkPropertyMetadata(null, RenderFlag, OnChartAxisChanged));

        /// <summary>
        /// Only subscribed to; it is not passed to Axis, so its changes just trigger a relayout and
        /// repaint.
        /// </summary>
        public static readonly DependencyProperty OtherChartAxisProperty =
            DependencyProperty.Register("OtherChartAxis", typeof(IChartAxis), typeof(DynamicAxisView),
                                        new FrameworkPropertyMetadata(null, RenderFlag, OnOtherChartAxisChanged));

        public static readonly DependencyProperty AxisProperty =
            DependencyProperty.Register("Axis", typeof (Axis), typeof (DynamicAxisView),
                                        new FrameworkPropertyMetadata(null, RenderFlag));

        /// <summary>
        /// Does all the real work. When it is null, the view draws nothing, reports zero size and
        /// ignores clicks and zooming.
        /// </summary>
        public static readonly DependencyProperty DynamicAxisProperty =
            DependencyProperty.Register("DynamicAxis", typeof (IDynamicAxis), typeof (DynamicAxisView),
                                        new FrameworkPropertyMetadata(null, RenderFlag));

        public static readonly DependencyProperty ZoomingProperty =
            DependencyProperty.Register("Zooming", typeof (ChartZooming), typeof (DynamicAxisView),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Must be set whenever DynamicAxis is, because arrange, zooming, tooltips and clicks read
        /// ChartArea.RenderSize once DynamicAxis is non-null.
        /// </summary>
        public static readonly DependencyProperty ChartAreaProperty =
            DependencyProperty.Register("ChartArea", typeof(ChartArea), typeof(DynamicAxisView),
                new FrameworkPropertyMetadata(null, RenderFlag));

        private static FrameworkPropertyMetadataOptions RenderFlag
        {
            get { return FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender; }
        }

        public bool Horizontal
        {
            get { return (bool) GetValue(HorizontalProperty); }
            set { SetValue(HorizontalProperty, value); }
        }

        public IChartAxis ChartAxis
        {
            get { return (IChartAxis) GetValue(ChartAxisProperty); }
            set { SetValue(ChartAxisProperty, value); }
        }

        public IChartAxis OtherChartAxis
        {
            get { return (IChartAxis)GetValue(OtherChartAxisProperty); }
            set { SetValue(OtherChartAxisProperty, value); }
        }

        public Axis Axis
        {
            get { return (Axis) GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }

        public IDynamicAxis DynamicAxis
        {
            get { return (IDynamicAxis) GetValue(DynamicAxisProperty); }
            set { SetValue(DynamicAxisProperty, value); }
        }



        /// <summary>
        /// How the zooming is served to the control.
        /// </summary>
        public ChartZooming Zooming
        {
            get { return (ChartZooming) GetValue(ZoomingProperty); }
            set { SetValue(ZoomingProperty, value); }
        }

        public ChartArea ChartArea
        {
            get { return (ChartArea) GetValue(ChartAreaProperty); }
            set { SetValue(ChartAreaProperty, value); }
        }


        /// <summary>
        /// Unlike AxisViewBase, the Axis here is never inverted.
        /// </summary>
        public DynamicAxisView()
        {
            Axis = new Axis(false, this);
        }

        /// <summary>
        /// Reacts to every property name, unlike AxisViewBase, which filters for CurrentMinMax.
        /// Both calls are handed to DispatcherHelper because they arrive from IChartAxis events.
        /// </summary>
        private void OnAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DispatcherHelper.InvokeInDispatcherThread(Dispatcher, InvalidateMeasure);
            DispatcherHelper.InvokeInDispatcherThread(Dispatcher, InvalidateVisual);
        }

        /// <summary>
        /// Unsubscribes from e.OldValue, subscribes to the new value and forwards it to
        /// Axis.ChartAxis. A relayout comes from RenderFlag rather than from an explicit
        /// invalidate.
        /// </summary>
        private static void OnChartAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (DynamicAxisView) d;
            var oldChartAxis = e.OldValue as IChartAxis;
            if (oldChartAxis != null)
            {
                oldChartAxis.PropertyChanged -= view.OnAxisPropertyChanged;
            }

            var newChartAxis = e.NewValue as IChartAxis;
            if (newChartAxis != null)
            {
                newChartAxis.PropertyChanged += view.OnAxisPropertyChanged;
            }

            view.Axis.ChartAxis = e.NewValue as IChartAxis;
        }

        /// <summary>
        /// Only moves the subscription; the other axis is never stored anywhere else.
        /// </summary>
        private static void OnOtherChartAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (DynamicAxisView) d;
            var oldOtherChartAxis = e.OldValue as IChartAxis;
            if (oldOtherChartAxis != null)
                oldOtherChartAxis.PropertyChanged -= view.OnAxisPropertyChanged;

            var newOtherChartAxis = e.NewValue as IChartAxis;
            if (newOtherChartAxis != null)
                newOtherChartAxis.PropertyChanged += view.OnAxisPropertyChanged;
        }

        #region IAxisZoomedCallback Members

        /// <summary>
        /// Asks DynamicAxis for the new range for the zoom rectangle and the chart size. When there
        /// is no DynamicAxis, or the call yields null, the current range is kept.
        /// </summary>
        public Range ZoomTo(Rect zoomArea, bool continual)
        {
            return DynamicAxis?.OnZoom(zoomArea, ChartArea.RenderSize, continual)
                   ?? Axis.CurrentMinMax;
        }

        /// <summary>
        /// Translated and Zoomed both flag the zoom state and repaint the view.
        /// </summary>
        public void Translated()
        {
            if (Zooming != null)
            {
                Zooming.IsZoomed = true;
            }

            InvalidateVisual();
        }

        public void Zoomed()
        {
            if (Zooming != null)
            {
                Zooming.IsZoomed = true;
            }

            InvalidateVisual();
        }

        #endregion

        #region Axis measures and renders the actual values...

        protected override void OnRender(DrawingContext drawingContext)
        {
            // IsAnyZero also rejects negative sizes; nothing is drawn before both this view and
            // the chart area have been laid out.
            if (!IsAnyZero(RenderSize) && ChartArea != null && !IsAnyZero(ChartArea.RenderSize))
            {
                // The Renderer bundles the context, both sizes and a text measure for this one
                // call.
                DynamicAxis?.UpdateVisuals(new Renderer(drawingContext, RenderSize, new TextMeasure(this), ChartArea.RenderSize));
            }

            base.OnRender(drawingContext);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Without DynamicAxis no sizes are recorded, so MeasureOverride keeps returning zero.
            if (DynamicAxis == null) return finalSize;

            // A change beyond the tolerance against the remembered sizes requires a new measure; a
            // smaller non-zero change only needs a repaint.
            if (_latestChartAreaSizes.HasDifferenceAgainstAll(ChartArea.RenderSize, MeassureFixpointPrecision))
            {
                InvalidateMeasure();
            }
            else if (_latestChartAreaSizes.HasDifferenceAgainstAll(ChartArea.RenderSize, 0))
            {
                InvalidateVisual();
            }

            // Recorded after the comparison, so each arrange compares against earlier passes only
            // and the next measure sees this size.
            _latestChartAreaSizes.AddSize(ChartArea.RenderSize);

            return base.ArrangeOverride(finalSize);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The tooltip follows the pointer on enter and on move and is closed on leave.
            ShowTooltipIfNeeded(e.GetPosition(this));

            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            ShowTooltipIfNeeded(e.GetPosition(this));

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            _toolTip.IsOpen = false;

            base.OnMouseLeave(e);
        }

        private void ShowTooltipIfNeeded(Point mouse)
        {
            string toolTipText = GetTooltip(mouse);

            // With text, the tooltip opens if closed, or closes and reopens with the new text when
            // the text has changed; without text, an open tooltip is closed.
            if (!string.IsNullOrEmpty(toolTipText))
            {
                if (!_toolTip.IsOpen)
                {
                    _toolTip.Content = toolTipText;
                    _toolTip.IsOpen = true;
                }
                else if (!Equals(_toolTip.Content, toolTipText))
                {
                    // force update of tooltip 
                    _toolTip.IsOpen = false;
                    _toolTip.Content = toolTipText;
                    _toolTip.IsOpen = true;
                }
            }
            else
            {
                if (_toolTip.IsOpen)
                {
                    _toolTip.IsOpen = false;
                }
            }
        }

        private string GetTooltip(Point mouse)
        {
            // Returns null when there is no DynamicAxis, which closes the tooltip.
            return DynamicAxis?.Tooltip(mouse, ChartArea.RenderSize);
        }

        private static bool IsAnyZero(Size size)
        {
            return size.Width <= 0 || size.Height <= 0;
        }

        /// <summary>
        /// Carries the drawing context, this view's size, a text factory and the chart size to
        /// IDynamicAxis.UpdateVisuals.
        /// </summary>
        private class Renderer : IDynamicAxisRenderer
        {
            public Renderer(DrawingContext context, Size renderSize, ITextFactory textFactory, Size chartSize)
            {
                Context = context;
                RenderSize = renderSize;
                TextFactory = textFactory;
                ChartSize = chartSize;
            }

            public DrawingContext Context { get; }

            public Size RenderSize { get; }

            public ITextFactory TextFactory { get; }

            public Size ChartSize { get; }
        }

        #endregion

        #region For subclasses


        protected override Size MeasureOverride(Size availableSize)
        {
            // Without a chart area, or until ArrangeOverride has stored a chart area size within 5
            // of the current one, the view reports zero size. The arrange that stores it calls
            // InvalidateMeasure when the size moved by more than 5, so the real size follows on the
            // next pass.
            if (ChartArea == null || _latestChartAreaSizes.HasDifferenceAgainstAll(ChartArea.RenderSize, MeassureFixpointPrecision))
            {
                return new Size(0, 0);
            }

            // The desired size is computed from the chart area size and a text measure for this
            // view; it is zero when there is no DynamicAxis.
            return DynamicAxis?.GetDesiredSize(ChartArea.RenderSize, new TextMeasure(this)) 
                   ?? new Size(0, 0);
        }

        #endregion

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // The click point is passed in this view's coordinates together with the chart area
            // size; the base handler is not called.
            DynamicAxis?.OnClick(e.GetPosition(this), ChartArea.RenderSize);
        }
    }
}
