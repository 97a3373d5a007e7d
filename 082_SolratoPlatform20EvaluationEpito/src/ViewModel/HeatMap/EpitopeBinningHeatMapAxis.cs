/*
 * Adapts one heat map table axis, picked by the horizontal flag, to the chart's dynamic axis
 * contract so the axis can be measured, drawn, zoomed, panned, queried for tooltips and clicked.
 * Each operation builds a fresh transformer from both chart axes, both header counts and the given
 * size, then converts between pixels and cell positions. Zoom and pan results are snapped to whole
 * cells. The fraction lost to snapping is kept in two fields and fed back into the next continual
 * gesture, so slow drags still add up.
 */
using System;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap
{
    public sealed class EpitopeBinningHeatMapAxis : IDynamicAxis
    {
        /// <summary>
        /// Table axis for this instance's orientation; it does the measuring, drawing, header text
        /// and click handling.
        /// </summary>
        private readonly TableAxis _axis;
        /// <summary>
        /// Fraction of a cell dropped by the last pan's rounding, added to the next pan's start.
        /// </summary>
        private double _panError;
        /// <summary>
        /// Span lost to whole-cell snapping in the last zoom, kept between -2 and 2 and reused only
        /// by continual zooms.
        /// </summary>
        private double _zoomErrorFactor;

        public EpitopeBinningHeatMapAxis(IChartAxis horizontalAxis, IChartAxis verticalAxis, ITableAxis horizontalTableAxis, ITableAxis verticalTableAxis, bool horizontal)
        {
            _axis = new TableAxis(horizontal ? horizontalTableAxis : verticalTableAxis, horizontal);
            HorizontalAxis = horizontalAxis;
            VerticalAxis = verticalAxis;
            HorizontalTableAxis = horizontalTableAxis;
            VerticalTableAxis = verticalTableAxis;
            Horizontal = horizontal;
        }

        public IChartAxis HorizontalAxis { get; }
        public IChartAxis VerticalAxis { get; }
        public ITableAxis HorizontalTableAxis { get; }
        public ITableAxis VerticalTableAxis { get; }
        public bool Horizontal { get; }

        public IChartAxis Axis => Horizontal ? HorizontalAxis : VerticalAxis ;

        /// <summary>
        /// Built again on every call, so it always reflects the current chart axis ranges and the
        /// size passed in.
        /// </summary>
        private SquareEnforcingTableAxisTransformer GetTransform(Size size)
        {
            return new SquareEnforcingTableAxisTransformer(HorizontalAxis, VerticalAxis, size.Width, size.Height, HorizontalTableAxis.NumHeaders, VerticalTableAxis.NumHeaders);
        }

        public void Dispose()
        {
        }

        public void Initialize(IChartAxis axis)
        {
        }

        public Size GetDesiredSize(Size layoutArea, ITextFactory textFactory)
        {
            var size = _axis.GetDesiredSize(layoutArea, GetTransform(layoutArea), textFactory);
            // Only the thickness across the axis is meaningful; the dimension along the axis is
            // returned as 1.
            return Horizontal ? new Size(1, size) : new Size(size, 1);
        }

        public void UpdateVisuals(IDynamicAxisRenderer renderer)
        {
            // The drawing area runs the chart's length along the axis and the renderer's extent
            // across it.
            var size = Horizontal
                ? new Size(renderer.ChartSize.Width, renderer.RenderSize.Height)
                : new Size(renderer.RenderSize.Width, renderer.ChartSize.Height);

            _axis.Draw(renderer.Context, this.GetTransform(renderer.ChartSize), renderer.TextFactory, new Rect(new Point(0, 0), size));
        }

        public MinMaxRange OnZoom(Rect zoomArea, Size renderSize, bool continual)
        {
            // A zoom area narrower than the render width counts as zooming in, which decides below
            // whether the new range may only shrink or only grow.
            var isBelowMinimumCellSize = zoomArea.Size.Width < renderSize.Width;
            var transform = GetTransform(renderSize);
            var start = Horizontal ? transform.ToModel(new Point(zoomArea.Left, 0)).X : transform.ToModel(new Point(0, zoomArea.Top)).Y;
            var end = Horizontal ? transform.ToModel(new Point(zoomArea.Right, 0)).X : transform.ToModel(new Point(0, zoomArea.Bottom)).Y;

            var center = (end + start) * 0.5;
            var minZoomRange = (end - start)*0.5;

            if (continual)
            {
                // During a continual zoom the span lost last time is spread half to each side, so
                // repeated small steps are not all swallowed by rounding.
                minZoomRange = minZoomRange + _zoomErrorFactor * 0.5;
            }

            start = center - minZoomRange;
            end = center + minZoomRange;

            var currentMinMax = Horizontal ? transform.Horizontal.CurrentMinMax : transform.Vertical.CurrentMinMax;
            // Snapped outward to whole cells, e.g. a model span of 2.3 to 5.6 becomes 2 to 6.
            var newMinMax = new MinMaxRange(Math.Floor(center - minZoomRange), Math.Ceiling(center + minZoomRange));
            if (isBelowMinimumCellSize)
            {
                // Zooming in: the new range is clipped to the current one, so it can only shrink.
                newMinMax = new MinMaxRange(Math.Max(currentMinMax.Min, newMinMax.Min), Math.Min(currentMinMax.Max, newMinMax.Max));
            }
            else
            {
                // Zooming out: the new range is merged with the current one, so it can only grow.
                newMinMax = new MinMaxRange(Math.Min(currentMinMax.Min, newMinMax.Min), Math.Max(currentMinMax.Max, newMinMax.Max));
            }
            // Records how far the requested span differs from the snapped range's Size() for the
            // next continual zoom.
            _zoomErrorFactor = Math.Min(2, Math.Max(-2, end - start - newMinMax.Size()));

            return newMinMax;
        }

        /// <summary>
        /// Keeps the current range size and moves its start to the rounded model position, carrying
        /// the fraction forward, e.g. 3.4 gives start 3 and error 0.4, then a raw 3.3 becomes 3.7
        /// and gives start 4 and error -0.3.
        /// </summary>
        public MinMaxRange OnPan(Rect panArea, Size fullSize, bool continual)
        {
            var transform = this.GetTransform(fullSize);
            var start = Horizontal ? transform.ToModel(new Point(panArea.Left, 0)).X : transform.ToModel(new Point(0, panArea.Top)).Y;
            start = start + _panError;

            var size = Axis.CurrentMinMax.Size();
            var value = Math.Round(start);
            _panError = start - value;
            return new MinMaxRange(value, value + size);
        }

        /// <summary>
        /// Pixel length of the visible cells: the visible index span times the cell height, which
        /// is used for both orientations.
        /// </summary>
        public double ActualAxisSize(Size chartSize)
        {
            var transform = this.GetTransform(chartSize);
            var cellSize = transform.CellSize.Height;
            if (!Horizontal)
            {
                return (transform.VerticalMax - transform.VerticalMin)*cellSize;
            }
            return (transform.HorizontalMax - transform.HorizontalMin)*cellSize;
        }

        public string Tooltip(Point point, Size chartSize)
        {
            var transform = this.GetTransform(chartSize);
            var cellSize = transform.CellSize.Height;
            // Pixels become cell units, so the integer part after adding the first visible index
            // is the header index.
            point = new Point(point.X / cellSize, point.Y / cellSize);

            var index = Horizontal ? point.X + transform.HorizontalMin : point.Y + transform.VerticalMin;
            // Positions before the first header or past the last one get no tooltip.
            if (index < 0 || _axis.TableAxisData.NumHeaders <= index)
            {
                return null;
            }
            return _axis.TableAxisData.GetText((int)index);
        }

        public void OnClick(Point point, Size size)
        {
            var transform = this.GetTransform(size);
            _axis.OnClick(point, transform);
        }
    }
}
