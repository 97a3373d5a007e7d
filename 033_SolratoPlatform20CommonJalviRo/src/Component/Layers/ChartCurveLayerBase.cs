/*
 * Generic base for layers that draw curves from point lists. Subclasses supply the curves, their
 * conversion to points, the draw order, the drawing itself, and what selection does. The base
 * keeps one DrawingVisualCurve<T> per curve, and invalidation only flags those visuals. Each
 * arrange invalidates everything when the size changes, sorts the children, clips and reduces the
 * flagged ones in parallel, and then renders them on the calling thread. Autoscale range,
 * tooltips, click selection and rectangle selection all read the same visuals' points and
 * geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers;

public abstract class ChartCurveLayerBase<T> : TwoAxisChartLayer where T : ICurveBase
{
    private readonly VisualCollection _visualChildren;
    /// <summary>
    /// Size of the last arrange; a different size forces a full redraw.
    /// </summary>
    private Size _oldSize;
    internal ChartCurveLayerBase()
    {
        _visualChildren = new VisualCollection(this);
    }

    protected override int VisualChildrenCount => _visualChildren.Count;

    protected abstract IList<Point> AsPointList(T curve);
    protected abstract void SortChildrenInDrawOrder();
    protected abstract void Draw(DrawingContext context, T curve, Geometry geometries);
    protected abstract IEnumerable<T> AllCurves();
    protected abstract void CurveSelected(T selectedCurve);
    protected abstract void CurvesSelected(IEnumerable<T> newSelection);

    /// <summary>
    /// The bitmap cache is refreshed before the new children are added so stale cached content is
    /// not shown.
    /// </summary>
    protected void ReplaceChildren(IEnumerable<Visual> newChildren)
    {
        _visualChildren.Clear();
        FixBitmapChacheIssue();
        foreach (var visual in newChildren) _visualChildren.Add(visual);
    }

    /// <summary>
    /// Has no effect unless CacheMode is a BitmapCache.
    /// </summary>
    private void FixBitmapChacheIssue()
    {
        if (!(CacheMode is BitmapCache cache)) return;
        if (cache.IsFrozen)
            //very implicit. the bitmap cache cannot be updated after use
            //but very cheap to create and we don't use any cache settings.
            CacheMode = new BitmapCache();
        else
            //to make it somewhat gpu refreshable, the simplest is to swap a bit state
            cache.EnableClearType = !cache.EnableClearType;
    }

    protected IEnumerable<TChild> ChildrenOfType<TChild>()
    {
        return _visualChildren.OfType<TChild>();
    }

    protected override Visual GetVisualChild(int index)
    {
        if (index < 0 || index >= _visualChildren.Count) throw new ArgumentOutOfRangeException("index");

        return _visualChildren[index];
    }

    internal override void UpdateAfterAxisChange()
    {
        InvalidateAllVisualChildren();
    }

    protected DrawingVisualCurve<T> CreateDrawingVisual(T curve)
    {
        var asPointList = AsPointList(curve);

        return new DrawingVisualCurve<T>(curve, asPointList);
    }

    /// <summary>
    /// Only flags visuals; they are redrawn in the next arrange, which InvalidateArrange requests.
    /// </summary>
    protected void InvalidateVisualChildren(ICollection<T> changed)
    {
        foreach (var child in ChildrenOfType<DrawingVisualCurve<T>>())
        {
            if (child != null && changed.Contains(child.Curve))
                child.Valid = false;
        }

        InvalidateArrange();
    }

    /// <summary>
    /// Clip and full invalidation happen only on a size change, but sorting and the update of
    /// flagged children run on every arrange.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
        if (!Equals(_oldSize, finalSize))
        {
            Clip = new RectangleGeometry(new Rect(new Point(0, 0), new Point(finalSize.Width, finalSize.Height)));
            InvalidateAllVisualChildren();
        }


        _oldSize = finalSize;

        SortChildrenInDrawOrder();
        UpdateInvalidChildren(finalSize);

        return base.ArrangeOverride(finalSize);
    }

    protected void InvalidateAllVisualChildren()
    {
        InvalidateVisualChildren(AllCurves().ToList());
    }

    /// <summary>
    /// The invalid set is materialised with ToList before AsParallel, so the query works on a fixed
    /// snapshot. The query is lazy: clipping, reducing and geometry creation run when DrawLines
    /// enumerates it, and without AsOrdered the results arrive in no particular order.
    /// </summary>
    private void UpdateInvalidChildren(Size size)
    {
        var xAxis = XAxis;
        var yAxis = YAxis;

        //remove View-specific data from the parallel operations
        var updatedItems = ChildrenOfType<DrawingVisualCurve<T>>()
            .Where(dv => dv.Valid == false)
            .ToList()
            .AsParallel()
            .Select<DrawingVisualCurve<T>, (DrawingVisualCurve<T>, IEnumerable<IList<Point>>)>(dv => UpdateGeometry(dv, size,
                xAxis, yAxis))
            .Select(result => CreateGeometry(result.Item1, result.Item2));


        DrawLines(updatedItems);
    }

    private static (DrawingVisualCurve<T>, IEnumerable<IList<Point>>) UpdateGeometry(DrawingVisualCurve<T> dv, Size size,
        Axis xAxis, Axis yAxis)
    {
        var segments = CollectRenderSegments(dv.Points, xAxis, yAxis, size);

        return (dv, segments);
    }

    private static DrawingVisualCurve<T> CreateGeometry(DrawingVisualCurve<T> dv,
        IEnumerable<IList<Point>> segments)
    {
        dv.Geometry = GeometryForLineSegments(segments);
        return dv;
    }

    /// <summary>
    /// Clips the points to the plot area through the axes, then reduces each collected piece.
    /// </summary>
    private static IEnumerable<IList<Point>> CollectRenderSegments(IList<Point> data, Axis xAxis, Axis yAxis,
        Size size)
    {
        var collector = new LineCollectingLineDrawer();
        var clipper = new LineClipper(size, xAxis, yAxis, collector);

        clipper.DrawLine(data);

        return ReduceCollectedLines(collector.CollectedLines());
    }

    /// <summary>
    /// Freezing lets a geometry built on a worker thread be used by the rendering code on the UI
    /// thread. Pieces with fewer than two points are skipped.
    /// </summary>
    private static Geometry GeometryForLineSegments(IEnumerable<IList<Point>> collectedLines)
    {
        var geometry = new StreamGeometry();

        using (var ctx = geometry.Open())
        {
            foreach (var line in collectedLines)
                //could not replicate LineCollectingLineDrawer.MinimumLineWidthOnMatchingXPixel as stree geometry doesn't collapse overlapping lines
                //instantly. This causes a problem with CurveReducer as a min 2 pixel distance is on the edge of being too close.
                if (line.Count > 1)
                {
                    ctx.BeginFigure(line[0], false, false);
                    ctx.PolyLineTo(line, true, false);
                }
        }

        if (geometry.CanFreeze) geometry.Freeze();
        return geometry;
    }

    private static IEnumerable<IList<Point>> ReduceCollectedLines(IEnumerable<List<Point>> lines)
    {
        // ToList forces the reduction to run inside the parallel step rather than later on the UI
        // thread.
        var reducer = new CurveReducer(179.5);
        return lines.Select(l => reducer.Reduce(l)).ToList();
    }

    /// <summary>
    /// Runs on the calling thread. A hidden curve gets an empty drawing but is still marked valid.
    /// </summary>
    private void DrawLines(IEnumerable<DrawingVisualCurve<T>> updatedItems)
    {
        foreach (var dv in updatedItems)
        {
            using (var dc = dv.RenderOpen())
            {
                if (dv.Curve.Visible) Draw(dc, dv.Curve, dv.Geometry);
            }

            dv.Valid = true;
        }
    }

    protected bool IsLogarithmic()
    {
        return XAxis.Logarithmic || YAxis.Logarithmic;
    }

    /// <summary>
    /// First() throws if line is empty.
    /// </summary>
    protected static StreamGeometry CreateLineGeometry(IList<Point> line)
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
    /// Uses every visible curve. When a logarithmic axis sees a non-positive minimum, it returns
    /// NoBounds if the maximum is also non-positive; otherwise it passes the raw coordinates of the
    /// visible visuals to Range.FromPositiveValues.
    /// </summary>
    public override Range LayerDataRange(bool horizontal)
    {
        var bounds = Range.FromBounds(CurveDataBounds.Union(AllCurves().Where(v => v.Visible).Select(c => c.CurveDataBounds)),
            horizontal);

        if (horizontal && XAxis.Logarithmic && bounds.Min <= 0)
        {
            if (bounds.Max <= 0) return Range.NoBounds;
            return Range.FromPositiveValues(PointValues(true));
        }

        if (!horizontal && YAxis.Logarithmic && bounds.Min <= 0)
        {
            if (bounds.Max <= 0) return Range.NoBounds;
            return Range.FromPositiveValues(PointValues(false));
        }

        return bounds;
    }

    private IEnumerable<double> PointValues(bool horizontal)
    {
        Func<Point, double> getValue =
            horizontal ? new Func<Point, double>(p => p.X) : new Func<Point, double>(p => p.Y);

        return ChildrenOfType<DrawingVisualCurve<T>>().Where(v => v.Curve.Visible).SelectMany(a => a.Points).Select(getValue);
    }

    public override string FindToolTip(Point position)
    {
        var curve = CurvesAt(position).FirstOrDefault();
        return curve?.Curve.Tooltip;
    }

    /// <summary>
    /// A 2-pixel pen gives roughly one pixel of tolerance either side of the stroke in screen
    /// coordinates. Visuals are yielded lazily in child order, and ones whose Geometry has not been
    /// built yet never match.
    /// </summary>
    protected IEnumerable<DrawingVisualCurve<T>> CurvesAt(Point position)
    {
        var nearPen = new Pen(null, 2);

        foreach (var curveVisual in ChildrenOfType<DrawingVisualCurve<T>>())
        {
            if (!curveVisual.Curve.Visible) continue;
            if (curveVisual.Geometry?.StrokeContains(nearPen, position) ?? false)
                yield return curveVisual;
        }
    }

    protected DrawingVisualCurve<T> FindVisual(T curve)
    {
        foreach (var visualChild in ChildrenOfType<DrawingVisualCurve<T>>())
        {
            if (visualChild != null && ReferenceEquals(visualChild.Curve, curve))
                return visualChild;
        }

        return null;
    }

    /// <summary>
    /// Only the left button selects, choosing the first selectable curve under the pointer in child
    /// order.
    /// </summary>
    public override void OnClicked(Point position, MouseButton changedButton)
    {
        if (changedButton != MouseButton.Left) return;

        var found = CurvesAt(position).FirstOrDefault(c => c.Curve.IsSelectable);

        if (found == null) return;

        CurveSelected(found.Curve);
    }

    /// <summary>
    /// The selection rectangle's pixel corners are converted to model coordinates using RenderSize.
    /// Rect(Point, Point) normalises the corners, so an inverted Y axis still gives a valid
    /// rectangle. CurvesSelected is called even when nothing matched, passing an empty list.
    /// </summary>
    public override void OnAreaSelect(Rect selectedArea)
    {
        var actualSize = RenderSize;

        var graphBounds = new Rect(new Point(XAxis.ToModel(selectedArea.Left, actualSize.Width),
                YAxis.ToModel(selectedArea.Top, actualSize.Height)),
            new Point(
                XAxis.ToModel(selectedArea.Right, actualSize.Width),
                YAxis.ToModel(selectedArea.Bottom, actualSize.Height)
            ));

        var selected = new List<T>();
        foreach (var curveVisual in ChildrenOfType<DrawingVisualCurve<T>>().Where(c => c.Curve.Visible)
                     .Where(c => c.Curve.IsSelectable))
        {
            if (BoundsHelper.IsAnyPartOfCurveInside(graphBounds, curveVisual.Points))
                selected.Add(curveVisual.Curve);
        }

        CurvesSelected(selected);
    }
}
