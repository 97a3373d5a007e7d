/*
 * Draws a draggable crosshair-style reference line on a two-axis chart at the model point
 * Position, and can snap that point to the nearest valid sample of a followed curve. Changes to
 * properties, axes, hover state and drag state all call InvalidateArrange, and ArrangeOverride
 * then redraws the single DrawingVisual child at the arranged size. Mouse moves and drag lookups
 * hit-test the stroke that was last drawn. A hit yields a DragReferenceLineStrategy, which flags
 * the layer as dragging and moves the line horizontally by turning screen X into model X and
 * snapping it to the curve. The visual is a child only while Visible is true, and the visual-tree
 * overrides rely on that.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    /// <summary>
    /// Chart layer that owns one ReferenceLineVisual and takes part in the host's mouse hover,
    /// cursor and drag handling.
    /// </summary>
    public class ReferenceLineLayer : TwoAxisChartLayer
    {
        public static readonly DependencyProperty DraggableMouseOverColorProperty =
            DependencyProperty.Register("DraggableMouseOverColor", typeof(Brush), typeof(ReferenceLineLayer),
                new PropertyMetadata(new SolidColorBrush(Colors.Orange)));

        public static readonly DependencyProperty DraggableDraggingColorProperty =
            DependencyProperty.Register("DraggableDraggingColor", typeof(Brush), typeof(ReferenceLineLayer),
                new PropertyMetadata(new SolidColorBrush(Colors.Red)));


        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(ReferenceLineLayer),
                new PropertyMetadata(false, OnVisibleChanged));

        public static readonly DependencyProperty CurveToFollowProperty =
            DependencyProperty.Register("CurveToFollow", typeof(ICurveBase), typeof(ReferenceLineLayer),
                new PropertyMetadata(null, OnCurveToFollowChanged));

        /// <summary>
        /// Binds two-way by default, so the snapped values written by UpdatePosition and MoveToX
        /// flow back to a bound source.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Point), typeof(ReferenceLineLayer),
                new FrameworkPropertyMetadata(new Point(), 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPositionChanged));

        private readonly ReferenceLineVisual _referenceLineVisual = new ReferenceLineVisual();
        private bool _dragging;
        private bool _isMouseOver;

        /// <summary>
        /// Must stay in step with VisibilityChanged, which adds the visual as a child only while
        /// Visible is true; otherwise the tree would report a child that was never added.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                if (!Visible)
                    return 0;
                return 1;
            }
        }

        public Brush DraggableMouseOverColor
        {
            get { return (Brush) GetValue(DraggableMouseOverColorProperty); }
            set { SetValue(DraggableMouseOverColorProperty, value); }
        }

        public Brush DraggableDraggingColor
        {
            get { return (Brush) GetValue(DraggableDraggingColorProperty); }
            set { SetValue(DraggableDraggingColorProperty, value); }
        }


        public bool Visible
        {
            get { return (bool) GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public ICurveBase CurveToFollow
        {
            get { return (ICurveBase) GetValue(CurveToFollowProperty); }
            set { SetValue(CurveToFollowProperty, value); }
        }


        public Point Position
        {
            get { return (Point) GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Set by the drag strategy; a change re-arranges the layer so CreatePen picks the dragging
        /// colour or drops it.
        /// </summary>
        internal bool Dragging
        {
            get { return _dragging; }
            set
            {
                if (_dragging == value)
                    return;
                _dragging = value;
                InvalidateArrange();
            }
        }


        /// <summary>
        /// Gives the horizontal-resize cursor only while the pointer is over the drawn stroke, and
        /// null otherwise.
        /// </summary>
        public override Cursor PreferredCursor
        {
            get { return _isMouseOver ? DragReferenceLineStrategy.DragCursor : null; }
        }


        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReferenceLineLayer) d).InvalidateArrange();
        }

        private static void OnCurveToFollowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReferenceLineLayer) d).CurveToFollowChanged();
        }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReferenceLineLayer) d).VisibilityChanged();
        }

        internal override void UpdateAfterAxisChange()
        {
            InvalidateArrange();
        }

        protected override Visual GetVisualChild(int index)
        {
            if (!Visible || index != 0)
                throw new ArgumentOutOfRangeException("index");
            return _referenceLineVisual;
        }

        /// <summary>
        /// UpdatePosition runs before the child is added, so the first drawing already uses the
        /// point snapped to the curve.
        /// </summary>
        private void VisibilityChanged()
        {
            if (Visible)
            {
                UpdatePosition();
                AddVisualChild(_referenceLineVisual);
            }
            else
                RemoveVisualChild(_referenceLineVisual);

            InvalidateArrange();
        }

        private void CurveToFollowChanged()
        {
            UpdatePosition();
        }

        /// <summary>
        /// Keeps the current X and snaps to the curve. When there is no usable curve or no valid
        /// sample, ValueAt returns Position and the value stays as it was.
        /// </summary>
        private void UpdatePosition()
        {
            Position = ValueAt(Position.X);
        }

        /// <summary>
        /// The line is redrawn here because mapping model values to screen values needs the final
        /// arranged size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            UpdateLine(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private void UpdateLine(Size size)
        {
            // RenderOpen replaces the earlier drawing, so returning early while hidden leaves the
            // visual empty.
            using (var drawingContext = _referenceLineVisual.RenderOpen())
            {
                if (!Visible)
                    return;

                // Each direction is drawn on its own: a horizontal line when Y is inside the Y
                // axis range, a vertical line when X is inside the X axis range.
                var hasYPosition = YAxis.Contains(Position.Y);
                var hasXPosition = XAxis.Contains(Position.X);

                // When neither value is inside its axis nothing is drawn, and Geometry is cleared
                // so hit tests do not find the old line.
                if (!hasXPosition && !hasYPosition)
                {
                    _referenceLineVisual.Geometry = null;
                    return;
                }

                var yValue = YAxis.ToScreen(Position.Y, size.Height);
                var xValue = XAxis.ToScreen(Position.X, size.Width);

                var geometryGroup = new GeometryGroup();

                if (hasYPosition)
                    geometryGroup.Children.Add(new LineGeometry(new Point(0, yValue), new Point(size.Width, yValue)));

                if (hasXPosition)
                    geometryGroup.Children.Add(new LineGeometry(new Point(xValue, 0), new Point(xValue, size.Height)));

                // The 10-pixel circle marks the intersection only when both lines are drawn.
                if (hasXPosition && hasYPosition)
                    geometryGroup.Children.Add(new EllipseGeometry(new Point(xValue, yValue), 10, 10));


                drawingContext.DrawGeometry(null, CreatePen(), geometryGroup);

                // Stored so IsHitPoint can test the same shapes that were just rendered.
                _referenceLineVisual.Geometry = geometryGroup;
            }
        }

        internal override void LayerOnMouseMove()
        {
            // Hover is worked out again on each mouse move, but the layer is re-arranged only when
            // the state flips, which changes the pen colour.
            var isMouseOver = Visible && _referenceLineVisual.IsHitPoint(Mouse.GetPosition(this));
            if (isMouseOver != _isMouseOver)
            {
                _isMouseOver = isMouseOver;
                InvalidateArrange();
            }
        }

        /// <summary>
        /// Tests the current mouse position against the stroke. A returned strategy sets Dragging
        /// as soon as it is constructed.
        /// </summary>
        internal override IMouseDragStrategy FindLayerDragStrategy(Point position)
        {
            return Visible && _referenceLineVisual.IsHitPoint(Mouse.GetPosition(this)) ? 
                new DragReferenceLineStrategy(this) : null;
        }

        private Pen CreatePen()
        {
            // Colour priority: the dragging colour first, then the hover colour, then the
            // inherited Foreground. Freezing makes the pen unmodifiable.
            var pen = new Pen(Dragging ? DraggableDraggingColor : _isMouseOver ? DraggableMouseOverColor : (Brush)GetValue(System.Windows.Controls.Control.ForegroundProperty), 1);
            pen.Freeze();
            return pen;
        }

        /// <summary>
        /// Turns a screen X into model X using ActualWidth and snaps it to the curve. The result is
        /// applied only if the snapped X lies strictly between the axis Min and Max, so a snap onto
        /// or past an end leaves the line where it was.
        /// </summary>
        private void MoveToX(double xValue)
        {
            var newPosition = ValueAt(XAxis.ToModel(xValue, ActualWidth));
            if (newPosition.X > XAxis.Min && newPosition.X < XAxis.Max)
                Position = newPosition;
        }


        /// <summary>
        /// Chooses the finder by curve type. A null curve, or one of neither type, returns the
        /// current Position unchanged.
        /// </summary>
        internal Point ValueAt(double x)
        {
            var chartCurve = CurveToFollow as IChartCurve;
            if (chartCurve != null)
                return new CurvePointFinder(YAxis.Logarithmic).ValueAt(x, chartCurve, Position);
            var xyCurve = CurveToFollow as IXyCurve;
            if (xyCurve != null)
                return new CurvePointFinder(YAxis.Logarithmic).ValueAt(x, xyCurve, Position);
            return Position;
        }

        private class CurvePointFinder
        {
            private readonly bool _isLogarithmic;

            public CurvePointFinder(bool isLogarithmic)
            {
                _isLogarithmic = isLogarithmic;
            }

            /// <summary>
            /// Sampled curve: the index is rounded from (x − first timestamp) × frequency and
            /// clamped to the array. For example, first = 2, frequency = 10, x = 2.34 gives 0.5 +
            /// 3.4 = 3.9, so index 3, which maps to X = 2.3. If that sample is invalid, the nearest
            /// valid sample on each side is found and the closer one in X wins; a tie goes to the
            /// left.
            /// </summary>
            internal Point ValueAt(double x, IChartCurve curve, Point oldValue)
            {
                if (!curve.Points.SamplesPoints.Any())
                    return oldValue;

                var sampleData = curve.Points;
                var points = sampleData.SamplesPoints;
                var initialIndex =
                    Math.Min(
                        Math.Max(0,
                            (int) (0.5 + (x - sampleData.FirstSampleTimestamp)*sampleData.SamplingFrequency)),
                        points.Length - 1);
                var initialPoint = ValueAtIndex(sampleData, initialIndex);
                if (IsValidYValue(initialPoint.Y))
                    return initialPoint;

                // The left search checks initialIndex entries, from initialIndex−1 down to 0. The
                // right search checks the rest, from initialIndex+1 up to the last index.
                var leftIndex = FindValidIndex(points, initialIndex, initialIndex, -1);
                var rightIndex = FindValidIndex(points, initialIndex, points.Length - initialIndex - 1, 1);

                // If no valid sample exists anywhere, the previous point is kept.
                if (rightIndex == -1 && leftIndex == -1)
                    return oldValue;

                if (rightIndex == -1)
                    return ValueAtIndex(sampleData, leftIndex);

                var rightPoint = ValueAtIndex(sampleData, rightIndex);

                if (leftIndex == -1)
                    return rightPoint;

                var leftPoint = ValueAtIndex(sampleData, leftIndex);

                if (x - leftPoint.X <= rightPoint.X - x)
                    return leftPoint;

                return rightPoint;
            }

            /// <summary>
            /// Same fallback rules as the sampled version. YValues is read at the same indexes as
            /// XValues, and FindClosestXIndex expects XValues in ascending order.
            /// </summary>
            internal Point ValueAt(double x, IXyCurve curve, Point oldValue)
            {
                var xValues = curve.XValues;
                if (!xValues.Any())
                    return oldValue;

                var initialIndex = FindClosestXIndex(x, xValues);

                var initialXValue = curve.XValues[initialIndex];

                if (IsValidYValue(curve.YValues[initialIndex]))
                    return new Point(initialXValue, curve.YValues[initialIndex]);

                var leftIndex = FindValidIndex(curve.YValues, initialIndex, initialIndex, -1);
                var rightIndex = FindValidIndex(curve.YValues, initialIndex, xValues.Length - initialIndex - 1, 1);

                if (rightIndex == -1 && leftIndex == -1)
                    return oldValue;

                if (rightIndex == -1)
                    return new Point(xValues[leftIndex], curve.YValues[leftIndex]);

                var rightPoint = new Point(xValues[rightIndex], curve.YValues[rightIndex]);

                if (leftIndex == -1)
                    return rightPoint;

                var leftPoint = new Point(xValues[leftIndex], curve.YValues[leftIndex]);

                if (x - leftPoint.X <= rightPoint.X - x)
                    return leftPoint;

                return rightPoint;
            }

            /// <summary>
            /// Linear scan for the first X greater than x, then it picks whichever of that X and
            /// its predecessor is nearer; here a tie goes to the right. For example, {0, 1, 2} with
            /// x = 1.5 gives 1.5 − 1 ≥ 2 − 1.5, so index 2. An x below the first value gives 0, and
            /// one at or above the last gives the last index.
            /// </summary>
            private static int FindClosestXIndex(double x, double[] xValues)
            {
                for (var index = 0; index < xValues.Length; index++)
                {
                    var potentialXValue = xValues[index];
                    if (potentialXValue > x)
                    {
                        if (index == 0)
                            return 0;

                        var prevXValue = xValues[index - 1];

                        if (x - prevXValue >= potentialXValue - x)
                            return index;

                        return index - 1;
                    }
                }

                return xValues.Length - 1;
            }

            /// <summary>
            /// Starts one step away from startIndex and checks length entries in the direction of
            /// stepSize. Returns −1 when none of them is valid.
            /// </summary>
            private int FindValidIndex(double[] data, int startIndex, int length, int stepSize)
            {
                var nextIndex = startIndex + stepSize;
                for (var i = 0; i < length; i++)
                {
                    if (IsValidYValue(data[nextIndex]))
                        return nextIndex;

                    nextIndex += stepSize;
                }

                return -1;
            }

            /// <summary>
            /// NaN is never valid. On a logarithmic Y axis, zero and negative values are also
            /// rejected.
            /// </summary>
            private bool IsValidYValue(double value)
            {
                if (double.IsNaN(value))
                    return false;

                if (_isLogarithmic && value <= 0)
                    return false;

                return true;
            }

            /// <summary>
            /// X is rebuilt from the timestamp of the first sample plus index / frequency. For
            /// example, index 3 at 10 Hz from 2 gives 2.3.
            /// </summary>
            private static Point ValueAtIndex(ISampleData data, int index)
            {
                return new Point(data.FirstSampleTimestamp + index/data.SamplingFrequency,
                    data.SamplesPoints[index]);
            }
        }

        /// <summary>
        /// Keeps the geometry that was last drawn so hit tests can use it. It is null after a draw
        /// in which both values were outside their axes.
        /// </summary>
        internal class ReferenceLineVisual : DrawingVisual
        {
            public GeometryGroup Geometry { get; set; }

            public bool IsHitPoint(Point point)
            {
                // The 10-pixel pen lets points within about 5 pixels of any stroke, the circle
                // included, count as hits.
                return Geometry != null && Geometry.StrokeContains(new Pen(null, 10), point);
            }
        }

        /// <summary>
        /// Order of use: the constructor sets Dragging on the layer, StartDrag and DragTo move the
        /// line, and EndDrag makes a last move and then resets like CancelDrag.
        /// </summary>
        internal class DragReferenceLineStrategy : IMouseDragStrategy, ICursorSource
        {
            internal static readonly Cursor DragCursor = Cursors.SizeWE;
            private readonly ReferenceLineLayer _layer;

            public bool IsDragging { get; private set; }

            public Cursor PreferredCursor { get; private set; }

            public DragReferenceLineStrategy(ReferenceLineLayer layer)
            {
                _layer = layer;
                _layer.Dragging = true;
            }

            /// <summary>
            /// The drag cursor is reported only from StartDrag until the drag ends or is cancelled.
            /// </summary>
            public void StartDrag(Point position)
            {
                IsDragging = true;
                _layer.MoveToX(position.X);
                PreferredCursor = DragCursor;
            }

            public void DragTo(Point position)
            {
                _layer.MoveToX(position.X);
            }

            public void EndDrag(Point position)
            {
                _layer.MoveToX(position.X);
                CancelDrag();
            }

            /// <summary>
            /// Clears both the strategy's own flags and the layer's Dragging flag, so the line goes
            /// back to its hover or foreground colour.
            /// </summary>
            public void CancelDrag()
            {
                PreferredCursor = null;
                _layer.Dragging = false;
                IsDragging = false;
            }
        }
    }
}
