/*
 * Draws a chart axis as DrawingVisual children that are rebuilt on every arrange, and lets the
 * user pan the axis by dragging with the left mouse button. A bound IChartAxis is copied into the
 * Axis object the view owns, and a change to its "CurrentMinMax" queues a new measure through the
 * dispatcher. Arrange clears the children, has the subclass draw the line, gets ticks from
 * Axis.Ticks, draws minor ticks when the label provider allows them, then draws major ticks with
 * labels formatted in one batch. Subclasses give the orientation, MeasureOverride and the three
 * drawing primitives. Mouse down starts a pan with mouse capture, move drags it, and up ends it
 * and releases capture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews
{
    public abstract class AxisViewBase : FrameworkElement, IAxisZoomedCallback
    {
        /// <summary>
        /// Its change callback copies the value into Axis.ChartAxis and moves the PropertyChanged
        /// subscription to it.
        /// </summary>
        public static readonly DependencyProperty ChartAxisProperty =
            DependencyProperty.Register("ChartAxis", typeof (IChartAxis), typeof (AxisViewBase),
                                        new PropertyMetadata(null, OnChartAxisChanged));

        /// <summary>
        /// Holds the Axis that computes ticks and screen positions, created by the constructor with
        /// this view as its zoom callback.
        /// </summary>
        public static readonly DependencyProperty AxisProperty =
            DependencyProperty.Register("Axis", typeof (Axis), typeof (AxisViewBase),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Optional; when it is set, Zoomed and Translated flag it as zoomed.
        /// </summary>
        public static readonly DependencyProperty ZoomingProperty =
            DependencyProperty.Register("Zooming", typeof (ChartZooming), typeof (AxisViewBase),
                                        new PropertyMetadata(null));

        /// <summary>
        /// The current drag behaviour; between drags it is a DoNothingStrategy, so the mouse
        /// handlers can call it without null checks.
        /// </summary>
        private IMouseDragStrategy _dragStrategy = new DoNothingStrategy();
        /// <summary>
        /// Owns the drawn visuals; WPF reaches them through VisualChildrenCount and GetVisualChild.
        /// </summary>
        private readonly VisualCollection _visualChildren;
        private Point _mouseDownPosition;

        /// <summary>
        /// It unsubscribes from the ChartAxis that Axis still holds, which is the old one, before
        /// replacing it, so a detached axis stops invalidating this view. It relies on Axis being
        /// non-null, which the constructor ensures. The final InvalidateMeasure lets the subclass
        /// resize for the new axis.
        /// </summary>
        private static void OnChartAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axisView = (AxisViewBase) d;
            if (axisView.Axis.ChartAxis != null)
                axisView.Axis.ChartAxis.PropertyChanged -= axisView.OnAxisPropertyChanged;

            axisView.Axis.ChartAxis = axisView.ChartAxis;

            if (axisView.Axis.ChartAxis != null)
                axisView.Axis.ChartAxis.PropertyChanged += axisView.OnAxisPropertyChanged;

            axisView.InvalidateMeasure();
        }

        private void OnAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a range change triggers a relayout; other property notifications are ignored.
            if (e.PropertyName.Equals("CurrentMinMax"))
            {
                UpdateAfterAxisChange();
            }
        }

        /// <summary>
        /// The inverted flag goes straight to Axis; BottomAxisView passes false and RightAxisView
        /// passes true.
        /// </summary>
        protected AxisViewBase(bool inverted)
        {
            _visualChildren = new VisualCollection(this);

            // Drawing that extends past the bounds stays visible, such as the line from x = -1 in
            // BottomAxisView or a label centred on an end tick.
            ClipToBounds = false;
            Axis = new Axis(inverted, this);
        }

        public IChartAxis ChartAxis
        {
            get { return (IChartAxis) GetValue(ChartAxisProperty); }
            set { SetValue(ChartAxisProperty, value); }
        }

        public Axis Axis
        {
            get { return (Axis) GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }
                
        public ChartZooming Zooming
        {
            get { return (ChartZooming) GetValue(ZoomingProperty); }
            set { SetValue(ZoomingProperty, value); }
        }

        /// <summary>
        /// Selects width or height as the axis length in AxisLength and is passed to Axis.Ticks.
        /// </summary>
        internal abstract bool Horizontal { get; }

        /// <summary>
        /// After a resize the subclass's MeasureOverride runs again, so the desired size follows
        /// the new length.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            InvalidateMeasure();

            base.OnRenderSizeChanged(sizeInfo);
        }

        /// <summary>
        /// The label provider formats the value, taking into account whether the axis is
        /// logarithmic.
        /// </summary>
        protected FormattedText FormattedNumberText(double position)
        {
            string text = Axis.MajorTickLabelProvider.Format(position, Axis.Logarithmic);
            return FormattedNumberText(text);
        }

        protected FormattedText FormattedNumberText(string text)
        {
            return new TextMeasure(this).FormattedText(text);
        }

        /// <summary>
        /// Hands InvalidateMeasure to DispatcherHelper with this view's Dispatcher instead of
        /// calling it directly, because it is reached from an IChartAxis PropertyChanged handler.
        /// </summary>
        internal void UpdateAfterAxisChange()
        {
            DispatcherHelper.InvokeInDispatcherThread(Dispatcher, InvalidateMeasure);
        }

        protected void AddChild(DrawingVisual child)
        {
            _visualChildren.Add(child);
        }

        protected void RemoveAllChildren()
        {
            _visualChildren.Clear();
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _visualChildren.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _visualChildren[index];
        }

        /// <summary>
        /// Control.ForegroundProperty inherits its value, so this element gets the foreground of an
        /// enclosing control, or the property default if there is none.
        /// </summary>
        protected Brush ForegroundColor()
        {
            return (Brush) GetValue(Control.ForegroundProperty);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Forces ArrangeOverride to rebuild all the visuals when the pointer enters.
            InvalidateArrange();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            InvalidateArrange();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // The position is recorded for every button, but only the left button starts a drag.
            _mouseDownPosition = e.GetPosition(this);

            if (e.ChangedButton == MouseButton.Left)
            {
                // Any strategy still active is cancelled before the new pan strategy replaces it.
                _dragStrategy.CancelDrag();

                // Capture keeps move and up events coming to this view while the pointer is
                // outside it.
                Mouse.Capture(this);
                _dragStrategy = new PanStrategy(new AxisPannable(this));
                _dragStrategy.StartDrag(_mouseDownPosition);
            }

            UpdateCursor();

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // The drag ends at the release point, for any button, and the view then returns to the
            // no-op strategy.
            _dragStrategy.EndDrag(e.GetPosition(this));
            _dragStrategy = new DoNothingStrategy();
            UpdateCursor();

            Mouse.Capture(null);

            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Between drags the strategy is the no-op, so only the cursor is refreshed.
            _dragStrategy.DragTo(e.GetPosition(this));
            UpdateCursor();

            base.OnMouseMove(e);
        }

        private void UpdateCursor()
        {
            // The cursor comes from the current strategy, which serves as the only cursor source.
            new CursorUpdater(this).Update(new ICursorSource[] {_dragStrategy});
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // Return valid result always...
            return new PointHitTestResult(this, hitTestParameters.HitPoint);
        }


        /// <summary>
        /// Each of the three primitives draws into a new DrawingVisual and registers it with
        /// AddChild.
        /// </summary>
        protected abstract void AddAxisLine(Size size);

        protected abstract void AddTickLabel(FormattedText text, double position, Size size);

        protected abstract void AddTick(double position, int tickSize, Size size);

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        #region IAxisZoomedCallback

        /// <summary>
        /// Both IAxisZoomedCallback notifications only flag the shared zoom state; without a
        /// Zooming object they do nothing.
        /// </summary>
        public void Zoomed()
        {
            if (Zooming != null) Zooming.IsZoomed = true;
        }

        public void Translated()
        {
            if (Zooming != null) Zooming.IsZoomed = true;
        }

        #endregion

        /// <summary>
        /// Device-independent sizes: major ticks are 5 long, minor ticks 3, and labels sit 2
        /// further out; BottomAxisView reserves 2 + 5 + label height.
        /// </summary>
        internal const int MajorTickSize = 5;
        internal const int MinorTickSize = 3;
        internal const int TickMargin = 2;

        /// <summary>
        /// Walks up the visual tree recursively and returns the nearest ancestor of type T, or null
        /// at the root; the child itself is never tested.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                return FindParent<T>(parentObject);
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The children are cleared first; otherwise every arrange would add another full set
            // of visuals.
            RemoveAllChildren();

            // The line is added first so that ticks and labels are drawn on top of it.
            AddAxisLine(finalSize);

            // One call returns major and minor ticks together, laid out along the width or height.
            AxisTick[] allTicks = Axis.Ticks(AxisLength(finalSize), new TextMeasure(this), Horizontal);

            if (Axis.MajorTickLabelProvider.ShowMinorTicks)
            {
                AddMinorTicks(finalSize, allTicks.Where(t => !t.Major));
            }

            // Major ticks are collected into a list so that their labels can be formatted in a
            // single call.
            AddMajorTicks(allTicks
                              .Where(t => t.Major)
                              .ToList(), finalSize);
            // The final size is stored only after drawing has used it.
            Axis.FinalSize = finalSize;

            return base.ArrangeOverride(finalSize);
        }

        private void AddMinorTicks(Size finalSize, IEnumerable<AxisTick> ticks)
        {
            foreach (AxisTick tick in ticks)
            {
                AddTick(TickPosition(tick, finalSize), MinorTickSize, finalSize);
            }
        }

        /// <summary>
        /// All positions are formatted at once and then paired with their ticks by Zip. If fewer
        /// labels come back than there are ticks, the unpaired ticks are not drawn. For ticks at 0,
        /// 10 and 20, three labels are paired and each gets a 5-long tick and its label.
        /// </summary>
        protected void AddMajorTicks(List<AxisTick> majorTicks, Size size)
        {
            List<string> tickLabels =
                Axis.MajorTickLabelProvider.Format(majorTicks.Select(t => t.Position).ToList(), Axis.Logarithmic);

            foreach (Tuple<AxisTick, string> tickAndLabel in majorTicks.Zip(tickLabels,
                                                                            (tick, s) => new Tuple<AxisTick, string>(tick, s)))
            {
                double position = TickPosition(tickAndLabel.Item1, size);
                AddTick(position, MajorTickSize, size);
                AddTickLabel(FormattedNumberText(tickAndLabel.Item2), position, size);
            }
        }

        protected double TickPosition(AxisTick axisTick, Size size)
        {
            // Axis.ToScreen turns the data value into a pixel offset along the current axis
            // length.
            return Axis.ToScreen(axisTick.Position, AxisLength(size));
        }

        private double AxisLength(Size size)
        {
            return Horizontal ? size.Width : size.Height;
        }
    }
}
