/*
 * Renders curves that are computed from a function rather than stored as points, with one
 * DrawingVisualCurve child per ICalculatedCurve. Assigning Curves moves the PropertyChanged
 * subscriptions from the old list to the new one and rebuilds the children. A curve change flags
 * its visual and requests a new arrange. Each arrange aborts pending background redraws, flags
 * every visual, and redraws it, either at once or queued at Background priority. Redrawing samples
 * a visible curve once per horizontal pixel across the part of its X bounds that is on screen,
 * then clips the result through LineClipper and draws it through CurveShapes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers;

internal class CalculatedCurvePlotLayer : TwoAxisChartLayer
{
    /// <summary>
    /// The default list is one instance shared by every layer that never sets Curves.
    /// OnCurvesChanged runs only when a different list is assigned, so adding to the existing list
    /// neither subscribes to the curve nor creates a visual.
    /// </summary>
    public static readonly DependencyProperty CurvesProperty =
        DependencyProperty.Register("Curves", typeof(List<ICalculatedCurve>), typeof(CalculatedCurvePlotLayer),
            new PropertyMetadata(new List<ICalculatedCurve>(), OnCurvesChanged));

    public static readonly DependencyProperty BackgroundPriorityDrawingProperty =
        DependencyProperty.Register("BackgroundPriorityDrawing", typeof(bool), typeof(CalculatedCurvePlotLayer),
            new PropertyMetadata(false));

    private readonly VisualCollection _visualChildren;

    /// <summary>
    /// Redraws queued at Background priority. They are kept so the next arrange can abort them
    /// before they draw with a stale size.
    /// </summary>
    private readonly List<DispatcherOperation> _updateOperations = new();

    public CalculatedCurvePlotLayer()
    {
        _visualChildren = new VisualCollection(this);
    }

    protected override int VisualChildrenCount => _visualChildren.Count;

    public List<ICalculatedCurve> Curves
    {
        get => (List<ICalculatedCurve>)GetValue(CurvesProperty);
        set => SetValue(CurvesProperty, value);
    }

    public bool BackgroundPriorityDrawing
    {
        get => (bool)GetValue(BackgroundPriorityDrawingProperty);
        set => SetValue(BackgroundPriorityDrawingProperty, value);
    }

    /// <summary>
    /// Unions the layer's own bounds with those of curves that are both visible and
    /// AffectsAutoScale. On a logarithmic axis, a minimum at or below zero is replaced by
    /// AsLogarithmicBounds.
    /// </summary>
    public override Range LayerDataRange(bool horizontal)
    {
        var bounds = Range.FromBounds(CurveDataBounds.Union(Curves.Where(c => c.Visible)
            .Where(c => c.AffectsAutoScale).Select(c => c.CurveDataBounds)), horizontal);

        //abit simplistic right now
        if (horizontal && XAxis.Logarithmic && bounds.Min <= 0) return AsLogarithmicBounds(bounds);
        if (!horizontal && YAxis.Logarithmic && bounds.Min <= 0) return AsLogarithmicBounds(bounds);

        return bounds;
    }

    internal static Range AsLogarithmicBounds(Range bounds)
    {
        // Caps the maximum at 1e13 and uses 0.0001 as the floor unless the maximum is smaller. For
        // example, [-5, 200] becomes [0.0001, 200], [-5, 0.00005] becomes [0.00005, 0.00005], and
        // any range with Max <= 0 gives NoBounds.
        var max = Math.Min(1e13, bounds.Max);
        return bounds.Max > 0 ? new MinMaxRange(Math.Min(0.0001, max), max) : Range.NoBounds;
    }

    internal override void UpdateAfterAxisChange()
    {
        InvalidateVisualChildren();
    }

    private void InvalidateVisualChildren()
    {
        InvalidateVisualChildren(Curves);
    }

    private static void OnCurvesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        var t = (CalculatedCurvePlotLayer)obj;
        foreach (var oldCurve in (List<ICalculatedCurve>)args.OldValue)
            oldCurve.PropertyChanged -= t.CurveDataChanged;


        foreach (var newCurve in (List<ICalculatedCurve>)args.NewValue)
            newCurve.PropertyChanged += t.CurveDataChanged;
        t.CreateVisualChildren();
    }

    /// <summary>
    /// Flags only the sender's visual; the actual redraw happens in the arrange pass that
    /// InvalidateArrange schedules.
    /// </summary>
    private void CurveDataChanged(object sender, PropertyChangedEventArgs e)
    {
        FindVisual((ICalculatedCurve)sender).Valid = false;
        InvalidateArrange();
    }

    /// <summary>
    /// Matches by reference identity and returns null when no child holds that curve.
    /// </summary>
    private DrawingVisualCurve FindVisual(ICalculatedCurve curve)
    {
        foreach (var visualChild in _visualChildren)
        {
            var dv = visualChild as DrawingVisualCurve;
            if (dv != null && ReferenceEquals(dv.Curve, curve))
                return dv;
        }

        return null;
    }

    /// <summary>
    /// Children are created in list order, which is also their render order, so later curves paint
    /// over earlier ones. A new visual starts with Valid false, so the next arrange draws it.
    /// </summary>
    private void CreateVisualChildren()
    {
        _visualChildren.Clear();

        foreach (var curve in Curves ?? Enumerable.Empty<ICalculatedCurve>())
            _visualChildren.Add(new DrawingVisualCurve
            {
                Curve = curve
            });

        InvalidateArrange();
    }

    private void InvalidateVisualChildren(ICollection<ICalculatedCurve> changed)
    {
        foreach (DrawingVisualCurve drawingVisual in _visualChildren)
        {
            if (drawingVisual != null && changed.Contains(drawingVisual.Curve))
                drawingVisual.Valid = false;
        }

        InvalidateArrange();
    }

    /// <summary>
    /// Pending background work is aborted first so it cannot overwrite the new drawing. The clip
    /// rectangle follows the arranged size, and DrawLine also uses it as a sign that arrange has
    /// run.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
        ClearUpdateOperations();
        Clip = new RectangleGeometry(new Rect(new Point(0, 0), new Point(finalSize.Width, finalSize.Height)));
        InvalidateVisualChildren(Curves);
        foreach (var child in _visualChildren)
        {
            var drawingVisual = child as DrawingVisualCurve;

            if (drawingVisual != null && drawingVisual.Valid == false) AddUpdateOperation(finalSize, drawingVisual);
        }

        return base.ArrangeOverride(finalSize);
    }

    private void ClearUpdateOperations()
    {
        foreach (var operation in _updateOperations)
            operation.Abort();
        _updateOperations.Clear();
    }

    private void AddUpdateOperation(Size finalSize, DrawingVisualCurve drawingVisualCurve)
    {
        // Background priority lets input and layout run before the per-pixel sampling. Otherwise
        // the drawing happens inside this arrange pass.
        if (BackgroundPriorityDrawing)
            _updateOperations.Add(Dispatcher.BeginInvoke(DispatcherPriority.Background,
                () => { UpdateVisualChild(drawingVisualCurve, finalSize); }));
        else
            UpdateVisualChild(drawingVisualCurve, finalSize);
    }

    private void UpdateVisualChild(DrawingVisualCurve curve, Size size)
    {
        // RenderOpen replaces the previous drawing, so the early returns leave the visual empty,
        // which is how hidden or off-screen curves disappear.
        using (var dc = curve.RenderOpen())
        {
            if (!curve.Curve.Visible)
                return;

            //these clip to axis, but not next axis (no native support for moving from one graph to a whole else)
            int minIndex;
            int count;
            var bounds = curve.Curve.CurveDataBounds;

            // Converts the curve's X bounds to pixel columns, clamping to [0, width]; a NaN start
            // becomes column 0. For example, with width 500 and bounds mapping to -40 and 320,
            // columns 0 to 319 are sampled (count 320).
            var min = XAxis.ToScreen(bounds.MinX, size.Width);
            var max = XAxis.ToScreen(bounds.MaxX, size.Width);

            minIndex = double.IsNaN(min) ? 0 : (int)Math.Max(0, min);

            var maxIndex = (int)Math.Min(size.Width, max);
            count = maxIndex - minIndex;

            // The curve is off screen or has no columns. It is still marked valid so it is not
            // retried until something invalidates it again.
            if (maxIndex < min || minIndex > max || count <= 0)
            {
                curve.Valid = true;
                return;
            }

            // One model X value per pixel column. At least two samples are needed to form a line.
            var x = Enumerable.Range(minIndex, count).Select(x => XAxis.ToModel(x, size.Width)).ToArray();
            if (x.Length > 1)
            {
                var y = curve.Curve.CalculateYValues(x);

                // Zip stops at the shorter sequence if CalculateYValues returns fewer values. The
                // points stay in model coordinates, and LineClipper maps them through the axes.
                var points = x.Zip(y, (x, y) => new Point(x, y)).ToList();
                DrawLine(points, dc, curve.Curve.Color, size, curve.Curve.Shape);
            }
        }

        curve.Valid = true;
    }

    private void DrawLine(IList<Point> data, DrawingContext dc, Brush color, Size size, ChartCurveShape shape)
    {
        if (Clip == null)
            return;

        var collector = new LineCollectingLineDrawer();
        var clipper = new LineClipper(size, XAxis, YAxis, collector);

        clipper.DrawLine(data);

        var grp = new GeometryGroup();

        foreach (var list in collector.CollectedLines()) grp.Children.Add(CreateLineGeometry(list));

        grp.Freeze();
        CurveShapes.DrawLine(dc, shape, color, grp, false);
    }

    /// <summary>
    /// Builds an open, unfilled, stroked polyline. First() throws if line is empty.
    /// </summary>
    public static StreamGeometry CreateLineGeometry(IReadOnlyCollection<Point> line)
    {
        var geometry = new StreamGeometry();

        using (var ctx = geometry.Open())
        {
            ctx.BeginFigure(line.First(), false, false);
            ctx.PolyLineTo(line.Skip(1).ToList(), true, false);
        }

        geometry.Freeze();
        return geometry;
    }

    /// <summary>
    /// Returns the tooltip of the topmost curve drawing under the position, or null when nothing is
    /// hit.
    /// </summary>
    public override string FindToolTip(Point position)
    {
        var hitResult = VisualTreeHelper.HitTest(this, position);

        return (hitResult?.VisualHit as DrawingVisualCurve)?.Curve.Tooltip;
    }

    protected override Visual GetVisualChild(int index)
    {
        if (index < 0 || index >= _visualChildren.Count) throw new ArgumentOutOfRangeException(nameof(index));

        return _visualChildren[index];
    }

    /// <summary>
    /// Valid false means the drawing must be regenerated on the next arrange.
    /// </summary>
    internal class DrawingVisualCurve : DrawingVisual
    {
        public ICalculatedCurve Curve { get; set; }
        public bool Valid { get; set; }
    }
}
