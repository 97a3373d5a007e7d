/*
 * Draws a list of chart points as one drawing visual per point, each moved into place by a
 * translate transform computed from the X and Y axes, and keeps a selection list that bound code
 * can read and replace. Setting Points moves the per-point change subscriptions to the new points
 * and rebuilds every visual; a point's own change redraws only its visual. Replacing
 * SelectedPoints puts selected children at the end of the draw order and redraws the old and new
 * selections. Arrange updates only the transforms, so axis changes move points without redrawing
 * them. Clicks and area selection assign a new list to SelectedPoints, which is what fires the
 * change callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    /// <summary>
    /// A layer that can draw points on the chart.
    /// </summary>
    public class ScatterplotLayer : TwoAxisChartLayer
    {
        /// <summary>
        /// The default brush uses the system active caption color; ColorForPoint freezes whichever
        /// brush it returns.
        /// </summary>
        public static readonly DependencyProperty SelectionColorProperty = DependencyProperty.Register(
            "SelectionColor", typeof(Brush), typeof(ScatterplotLayer),
            new PropertyMetadata(new SolidColorBrush(SystemColors.ActiveCaptionColor)));

        /// <summary>
        /// The metadata holds one default list instance; every change of the value goes through
        /// OnPointsChanged.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
            "Points", typeof(IList<IChartPoint>), typeof(ScatterplotLayer),
            new PropertyMetadata(new List<IChartPoint>(), OnPointsChanged));

        /// <summary>
        /// Binds two-way by default so clicks and area selection flow back to a bound source; the
        /// callback runs only when a different list is assigned, and the code here always assigns a
        /// new list.
        /// </summary>
        public static readonly DependencyProperty SelectedPointsProperty = DependencyProperty.Register(
            "SelectedPoints", typeof(List<IChartPoint>), typeof(ScatterplotLayer),
            new FrameworkPropertyMetadata(new List<IChartPoint>(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectionChanged));

        /// <summary>
        /// By default each left click flips a point's selection; see OnClicked.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(ChartSelectionMode), typeof(ScatterplotLayer), new PropertyMetadata(ChartSelectionMode.ToggleOnClick));

        /// <summary>
        /// Holds only DrawingVisualPoint children; several methods cast every child to that type.
        /// </summary>
        private readonly VisualCollection _visualChildren;

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        public Brush SelectionColor
        {
            get { return (Brush) GetValue(SelectionColorProperty); }
            set { SetValue(SelectionColorProperty, value); }
        }

        public IList<IChartPoint> Points
        {
            get { return (IList<IChartPoint>) GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        public List<IChartPoint> SelectedPoints
        {
            get { return (List<IChartPoint>) GetValue(SelectedPointsProperty); }
            set { SetValue(SelectedPointsProperty, value); }
        }

        public ChartSelectionMode SelectionMode
        {
            get { return (ChartSelectionMode) GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public ScatterplotLayer()
        {
            // A VisualCollection with this element as parent attaches added visuals to its visual
            // tree, and GetVisualChild and VisualChildrenCount expose them to WPF.
            _visualChildren = new VisualCollection(this);
        }


        /// <summary>
        /// Only arrange is invalidated: ArrangeOverride recomputes each translate transform, so
        /// drawings are not re-rendered after an axis change.
        /// </summary>
        internal override void UpdateAfterAxisChange()
        {
            InvalidateArrange();
        }

        /// <summary>
        /// Builds one axis's data range from the positions of visible points; for the Y axis it
        /// also adds one value per visible label, so the label fits in view. Logarithmic axes go
        /// through Range.FromPositiveValues.
        /// </summary>
        public override Range LayerDataRange(bool horizontal)
        {
            Func<Point, double> selector = horizontal ? (p => p.X) : (p => p.Y);
            var modelPoints = Points.Where(p => p.Visible).Select(p => p.Point).Select(selector).ToList();

            var axis = horizontal ? XAxis : YAxis;
            // modelMin is 0 when no point is visible; on a logarithmic axis it is the smallest
            // positive value, or 0 if none is positive.
            var modelMin = modelPoints.Any()
                ? (axis.Logarithmic ? LogarithmicMin(modelPoints) : modelPoints.Min())
                : 0;
            // Evaluated lazily when combined is consumed; each visual with a visible label gives
            // at most one value, and only for the Y axis.
            IEnumerable<double> drawingMaximumPoints = _visualChildren
                .Cast<DrawingVisualPoint>()
                .Where(d => d.Point.Label.Visible)
                .Select(d => GetExtraPointForLabel(d, horizontal, axis.Logarithmic, modelMin))
                .Where(d => d.HasValue)
                .Select(d => d.Value);

            var combined = modelPoints.Concat(drawingMaximumPoints);
            return axis.Logarithmic ? Range.FromPositiveValues(combined) : Range.FromValues(combined);
        }

        /// <summary>
        /// Determines minimum value for logarithmic axis using only positive values
        /// </summary>
        /// <param name="values">Values from which select minimum</param>
        /// <returns>Minimum positive value or 0 if no positive value exists</returns>
        private static double LogarithmicMin(IEnumerable<double> values)
        {
            // Non-positive values have no logarithm and are dropped; for {-2, 0, 5, 3} the result
            // is 3.
            var minPoints = values.Where(n => n > 0).ToList();
            if (!minPoints.Any())
            {
                return 0;
            }

            return minPoints.Min();
        }

        #region Label margin calculation

        /// <summary>
        /// Calculates model-coordinates of regions containing area of point and label
        /// </summary>
        /// <param name="visual">Point visual for which AxisRange boundaries will be generated</param>
        /// <param name="horizontal">True - generate range for XAxis; False - generates range for YAxis </param>
        /// <param name="logarithmic">True - Axis is logarithmic; false - Axis is linear</param>
        /// <param name="modelMin">Minimum value of model for scaling and translating</param>
        /// <returns>One boundary value for the DrawingVisualPoint</returns>
        private double? GetExtraPointForLabel(DrawingVisualPoint visual, bool horizontal, bool logarithmic, double modelMin)
        {
            if (horizontal)
            {
                //Only YAxis is modified to fit label
                return null;
            }

            // Uses the layer's current rendered height, so the result depends on the last layout
            // pass.
            var scalingRatio = RenderSize.Height;

            // Only the height of the transformed content bounds (shape plus label) is used, so the
            // translation does not change labelSize.
            var bounds = visual.Transform.TransformBounds(visual.ContentBounds);
            var labelSize = bounds.Height;

            var boundingModel = visual.Point.Point.Y;

            // Epsilon keeps the logarithm of modelMin finite when modelMin is 0.
            var boundary = logarithmic
                ? GetLabelVisibilityModelMaximumLog(boundingModel, labelSize, scalingRatio, Math.Max(double.Epsilon,modelMin))
                : GetLabelVisibilityModelMaximum(boundingModel, labelSize, scalingRatio, modelMin);
            return boundary;
        }

        /// <summary>
        /// Method for linear axis that transforms boundingModel-coordinates to on Axis scale boundry (clipped later)
        /// </summary>
        /// <param name="model">y coordinate of the DrawingVisualPoint</param>
        /// <param name="labelScreenSize">Maximum label height on the screen</param>
        /// <param name="renderSize">Range renderingsize (RenderSize.Height)</param>
        /// <param name="modelMin">MinimalModel used for scaling and translating</param>
        /// <returns>Model-boundary of one point</returns>
        private static double GetLabelVisibilityModelMaximum(double model, double labelScreenSize, double renderSize, double modelMin)
        {
            // Stretches the span from modelMin to model by renderSize / (renderSize -
            // labelScreenSize), so that mapping the result onto renderSize pixels leaves
            // labelScreenSize pixels beyond the point: for model 50, modelMin 0, label 20 and
            // height 220, 50 / 200 * 220 = 55.
            var labelVisibilityModelMaximum = (model - modelMin) / (renderSize - labelScreenSize) * renderSize + modelMin;
            return labelVisibilityModelMaximum;
        }

        /// <summary>
        /// Calculates logarithmic axis scale and changes model-position to natural logarithm scale to match rendered view
        /// This ensures boundary point being same regardless of actual view direction
        /// </summary>
        /// <param name="model">y coordinate of the DrawingVisualPoint</param>
        /// <param name="labelScreenSize">Maximum label height on the screen</param>
        /// <param name="renderSize">Range renderingsize (RenderSize.Height)</param>
        /// <param name="modelMin">MinimalModel used for scaling and translating</param>
        /// <returns>Model-boundary of one point</returns>
        private static double GetLabelVisibilityModelMaximumLog(double model, double labelScreenSize, double renderSize, double modelMin)
        {
            // Uses the lower of the truncated base-10 exponent and the natural log of the minimum:
            // for 0.5, (int)Log10 is 0 and Log is about -0.69, so -0.69 is used; for 100 it is 2
            // against 4.6, so 2.
            modelMin = Math.Min((int)Math.Log10(modelMin), Math.Log(modelMin));
            var logarithmicModel = Math.Log(model);
            // The linear formula runs in natural-log space, and Exp maps the result back to model
            // units.
            var labelVisibilityModelMaximum = GetLabelVisibilityModelMaximum(logarithmicModel, labelScreenSize, renderSize, modelMin);
            return Math.Exp(labelVisibilityModelMaximum);
        }

        #endregion

        #region Point editing and drawing

        /// <summary>
        /// Unsubscribes the old points before subscribing the new ones, so a point in both lists
        /// ends with one handler; a null list counts as empty.
        /// </summary>
        private static void OnPointsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var scatter = (ScatterplotLayer) obj;

            foreach (var point in args.OldValue as IEnumerable<IChartPoint> ?? Enumerable.Empty<IChartPoint>())
            {
                point.PropertyChanged -= scatter.PointDataChanged;
            }
            foreach (var point in args.NewValue as IEnumerable<IChartPoint> ?? Enumerable.Empty<IChartPoint>())
            {
                point.PropertyChanged += scatter.PointDataChanged;
            }

            // Children are added in Points order; the selection draw order is applied only by
            // SortChildrenInDrawOrder.
            scatter.CreateVisualChildren();
        }

        private void PointDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Redraws just the changed point's visual, found by a linear scan that compares
            // references.
            UpdateVisual(FindVisual((IChartPoint) sender));
        }

        private DrawingVisualPoint FindVisual(IChartPoint point)
        {
            foreach (var child in _visualChildren)
            {
                var dvp = child as DrawingVisualPoint;
                if (dvp != null && dvp.Point == point)
                {
                    return dvp;
                }
            }
            return null;
        }

        /// <summary>
        /// Redraws the union of the old and new selections, so both deselected and newly selected
        /// points get their new color; the set redraws a point found in both lists once.
        /// </summary>
        private static void OnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var oldSelectionList = (List<IChartPoint>) args.OldValue;
            var newSelectionList = (List<IChartPoint>) args.NewValue;

            var point = new HashSet<IChartPoint>(oldSelectionList);
            foreach (var p in newSelectionList)
            {
                point.Add(p);
            }
            var scatter = (ScatterplotLayer) obj;
            // The reorder comes before the redraw so that selected points end up last in the child
            // list and draw over unselected ones.
            scatter.SortChildrenInDrawOrder();
            scatter.UpdateVisualChildren(point);
        }

        private void SortChildrenInDrawOrder()
        {
            var children = _visualChildren.OfType<DrawingVisualPoint>().ToList();
            _visualChildren.Clear();
            // OrderBy on a bool puts false first, so unselected children come before selected
            // ones; inside each group the Points order is kept through IndexOf.
            foreach (var c in children.OrderBy(c => SelectedPoints.Contains(c.Point)).ThenBy(c => Points.IndexOf(c.Point))
            )
            {
                _visualChildren.Add(c);
            }
        }

        private void CreateVisualChildren()
        {
            _visualChildren.Clear();
            // A null Points value leaves the layer empty.
            if (Points != null)
            {
                foreach (var point in Points)
                {
                    var dv = new DrawingVisualPoint {Point = point};
                    // Drawn before it is added; UpdateVisual also creates the TranslateTransform
                    // that UpdateTransforms later casts to.
                    UpdateVisual(dv);
                    _visualChildren.Add(dv);
                }
            }
        }

        private void UpdateVisualChildren(ICollection<IChartPoint> changed)
        {
            foreach (var visual in _visualChildren)
            {
                var dvp = visual as DrawingVisualPoint;
                if (dvp != null && changed.Contains(dvp.Point))
                {
                    UpdateVisual(dvp);
                }
            }
        }

        /// <summary>
        /// RenderOpen replaces the previous drawing. The shape and label are drawn around the
        /// origin, and the translate transform moves them to the axis position. A hidden point gets
        /// an empty drawing but still a transform.
        /// </summary>
        private void UpdateVisual(DrawingVisualPoint drawingVisual)
        {
            var point = drawingVisual.Point;
            var selected = SelectedPoints.Contains(point);
            using (var dc = drawingVisual.RenderOpen())
            {
                var scaledX = XAxis.ToScreen(point.Point.X, ActualWidth);
                var scaledY = YAxis.ToScreen(point.Point.Y, ActualHeight);
                if (point.Visible)
                {
                    PointShapes.DrawPoint(dc, point.Shape, ColorForPoint(point), selected);
                    DrawLabel(dc, point.Label);
                }
                // A new transform replaces the old one here, while UpdateTransforms only changes
                // its X and Y in place.
                drawingVisual.Transform = new TranslateTransform(scaledX, scaledY);
            }
        }

        private void DrawLabel(DrawingContext dc, IChartLabel label)
        {
            if (label.Visible && !string.IsNullOrEmpty(label.Text))
            {
                // Text uses the inherited Foreground brush at the origin and passes the label's
                // angle, offset and alignment along.
                Labels.DrawOnContext(dc, (Brush)GetValue(System.Windows.Controls.Control.ForegroundProperty), new TextMeasure(this).FormattedText(label.Text), new Point(0, 0), label.Angle, label.Offset, label.Alignment);
            }
        }

        private Brush ColorForPoint(IChartPoint point)
        {
            // Selection overrides the point's own color; a null SelectedPoints counts as not
            // selected.
            if (SelectedPoints?.Contains(point) ?? false)
            {
                SelectionColor.Freeze();
                return SelectionColor;
            }
            // Falls back to the inherited Foreground when the point has no color of its own.
            var c = point.Color ?? (Brush) GetValue(System.Windows.Controls.Control.ForegroundProperty);
            c.Freeze();
            return c;
        }

        #endregion

        #region Ingegration

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _visualChildren.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return _visualChildren[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Clips drawing to the arranged area, so points and labels outside it are not shown.
            Clip = new RectangleGeometry(new Rect(new Point(0, 0), new Point(finalSize.Width, finalSize.Height)));
            // Moves existing visuals to their new screen positions without re-rendering them.
            UpdateTransforms(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Chart will signal OnClicked when something on the chart has been clicked.
        /// </summary>
        public override void OnClicked(Point position, MouseButton changedButton)
        {
            // Only left clicks change the selection.
            if (changedButton != MouseButton.Left)
            {
                return;
            }

            // Takes the first selectable point, in child order, among those found at the position.
            var clickedPoint = FindPointsAt(position).FirstOrDefault(p => p.Point.IsSelectable);


            if (clickedPoint == null)
            {
                return;
            }
            // ToggleOnClick flips the clicked point; LastClicked replaces the selection with it
            // unless Control is held, and then it toggles instead.
            switch (SelectionMode)
            {
                case ChartSelectionMode.ToggleOnClick:
                    ToggleSelection(clickedPoint);
                    break;
                case ChartSelectionMode.LastClicked:
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        ToggleSelection(clickedPoint);
                    }
                    else
                    {
                        SelectClicked(clickedPoint);
                    }
                    break;
            }
        }

        private void ToggleSelection(DrawingVisualPoint clickedPoint)
        {
            // Works on a copy and assigns it back, so SelectedPoints gets a new instance and
            // OnSelectionChanged runs.
            var selectedPoints = SelectedPoints.ToList();
            if (SelectedPoints.Contains(clickedPoint.Point))
            {
                selectedPoints.Remove(clickedPoint.Point);
            }
            else
            {
                selectedPoints.Add(clickedPoint.Point);
            }
            SelectedPoints = selectedPoints;
        }

        private void SelectClicked(DrawingVisualPoint clickedPoint)
        {
            SelectedPoints = new List<IChartPoint> {clickedPoint.Point};
        }

        /// <summary>
        /// Chart will signal OnAreaSelect when the user makes a rectangle selection
        /// on the chart.
        /// </summary>
        public override void OnAreaSelect(Rect selectedArea)
        {
            // Converts the screen rectangle to model coordinates through both axes; a Rect built
            // from two corners holds both of them whatever their order, so an inverted Y mapping
            // still gives a valid area.
            var renderSize = RenderSize;
            var modelArea = new Rect(
                new Point(XAxis.ToModel(selectedArea.Left, renderSize.Width),
                    YAxis.ToModel(selectedArea.Top, renderSize.Height)),
                new Point(XAxis.ToModel(selectedArea.Right, renderSize.Width),
                    YAxis.ToModel(selectedArea.Bottom, renderSize.Height))
            );

            // Area selection only adds to the existing selection and never removes points from it.
            var newSelection = SelectedPoints.ToList();
            // Points that are already selected are skipped, because the area selection only adds
            // and never removes.
            newSelection.AddRange(Points.Where(p => p.Visible).Where(p => p.IsSelectable).Where(p => modelArea.Contains(p.Point)).Where(p => !SelectedPoints.Contains(p)));

            // The copy is assigned so the change callback runs.
            SelectedPoints = newSelection.ToList();
        }

        public override string FindToolTip(Point position)
        {
            var tooltipPoints = FindPointsAt(position)?.FirstOrDefault();

            return tooltipPoints?.Point.Tooltip;

        }

        private IEnumerable<DrawingVisualPoint> FindPointsAt(Point position)
        {
            // First pass: visible points whose screen anchor lies less than 3 pixels from the
            // position; an anchor at (100, 50) and a click at (102, 52) are about 2.83 apart and
            // match.
            var list = _visualChildren.Cast<DrawingVisualPoint>()
                .Where(point => point.Point.Visible)
                .Select(point => new {point, transform = (TranslateTransform) point.Transform})
                .Where(t1 => (position - new Point(t1.transform.X, t1.transform.Y)).Length < 3)
                .Select(t1 => t1.point).ToList();

            if (list.Any())
            {
                return list;
            }

            // Fallback when no anchor is close enough: WPF hit testing against the drawn geometry,
            // which yields at most the topmost hit, so a click on a larger shape or its label can
            // still find it.
            var hitTestResult = VisualTreeHelper.HitTest(this, position);
            if (hitTestResult != null)
            {
                list.Add(hitTestResult.VisualHit as DrawingVisualPoint);
            }

            return list;
        }

        private void UpdateTransforms(Size size)
        {
                // Casts every child's transform to TranslateTransform, which UpdateVisual assigns
                // to each child it draws, and positions it with the arranged size.
                foreach (var child in _visualChildren.Cast<DrawingVisualPoint>().Where(child => child != null))
                {
                    ((TranslateTransform)child.Transform).X = XAxis.ToScreen(child.Point.Point.X, size.Width);
                    ((TranslateTransform)child.Transform).Y = YAxis.ToScreen(child.Point.Point.Y, size.Height);
            }
        }

        /// <summary>
        /// Pairs a drawing with the chart point it shows; lookups compare Point by reference.
        /// </summary>
        internal class DrawingVisualPoint : DrawingVisual
        {
            public IChartPoint Point { get; set; }
        }
        #endregion
    }
}
