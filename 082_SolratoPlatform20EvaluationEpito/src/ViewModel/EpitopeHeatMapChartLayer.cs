/*
 * Draws a grid of cells into one retained DrawingGroup shown by a cached visual, and rebuilds it
 * only when the update module reports a data change, the draw area size changes, or an axis range
 * moves. Update notifications set a rerender flag and raise RequestVisualUpdate on the
 * constructing thread; the chart then calls UpdateVisuals, which rebuilds all geometry. Cells are
 * batched into one StreamGeometry per distinct brush and pen pair and drawn first, with markers,
 * optional text and selection outlines layered on top. Clicks and dragged rectangles are mapped
 * through the square-enforcing transformer to cell coordinates and handed to the selection object.
 * Initialize must run before anything that reads Axis, because Chart starts unset.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Trigger = Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling.Trigger;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    /// <summary>
    /// A chart layer that renders a heat map from a dataset where each cell carries a background color, an outline 
    /// and some text. The layer also listens for updates to the underlying dataset and supports selecting rectangular 
    /// areas in the heat map.
    /// </summary>
    internal class EpitopeHeatMapChartLayer : IDynamicChartLayer
    {
        public event EventHandler? RequestVisualUpdate;

        public ICellDataGrid<HeatMapColorByParameters, HeatMapCellOutlineType> HeatMapData { get; }

        public IHeatMapSelection Selection { get; }

        public IColorPalette<HeatMapColorByParameters> ColorPalette { get; }
        public IOutlinePalette<HeatMapCellOutlineType> OutlinePalette { get; private set; }

        private readonly DrawingGroup _heatMapArea = new DrawingGroup();

        private IUpdateModule Updater { get; }

        /// <summary>
        /// Starts true so the first UpdateVisuals always draws, even when size and axes already
        /// match the snapshot.
        /// </summary>
        private bool ShouldRerender { get; set; } = true;

        /// <summary>
        /// The dispatcher of the thread that built the layer; OnDataChanged uses it so
        /// RequestVisualUpdate is raised on that thread whichever thread the updater calls from.
        /// </summary>
        private Dispatcher Dispatcher { get; }

        private Rect ChartArea { get; set; }

        /// <summary>
        /// Snapshot of each axis's Min and Max taken at Initialize and at each render, compared
        /// index by index in AxisHasNotChangedFromExpected.
        /// </summary>
        private List<Range> AxisRanges { get; } = new List<Range>();

        /// <summary>
        /// Unset until Initialize assigns it; Axis, Transform and Tooltip dereference it.
        /// </summary>
        private IDynamicChart Chart { get; set; } = null!;

        /// <summary>
        /// Index 0 is treated as the vertical axis and index 1 as the horizontal axis throughout
        /// this class.
        /// </summary>
        private List<IChartAxis> Axis => Chart.Axis.ToList();

        private IMarkersGuiState MarkersGuiState { get; }
        public IHeatMapRenderingSettings RenderSettings { get; }

        /// <summary>
        /// A new transformer is built on every read from the current axes, chart area and grid
        /// size, so methods copy it into a local once.
        /// </summary>
        private SquareEnforcingTableAxisTransformer Transform => new SquareEnforcingTableAxisTransformer(Axis[1], Axis[0], ChartArea.Size.Width, ChartArea.Size.Height, HeatMapData.Width, HeatMapData.Height);

        public EpitopeHeatMapChartLayer(ICellDataGrid<HeatMapColorByParameters, HeatMapCellOutlineType> heatMapData,
            IHeatMapSelection selection,
            IColorPalette<HeatMapColorByParameters> colorPalette,
            IMarkersGuiState markersGuiState,
            IUpdateModule updater,
            IHeatMapRenderingSettings renderSettings)
        {
            HeatMapData = heatMapData;
            Selection = selection;
            ColorPalette = colorPalette;
            MarkersGuiState = markersGuiState;
            RenderSettings = renderSettings;
            Dispatcher = Dispatcher.CurrentDispatcher;
            // The child updater runs OnDataChanged when any of the listed triggers fires and
            // raises no triggers of its own.
            Updater = updater.CreateChild($"HeatMapViewUpdater");
            Updater.RegisterUpdateDependency(new[] { UpdateTriggers.EpitopeBinningCurveMarkersChanged, UpdateTriggers.HeatMapAndTableSelectionChanged, UpdateTriggers.HeatMapAxisChanged, UpdateTriggers.HeatMapChartAxisChanged, UpdateTriggers.EpitopeBinningAntibodyNamingTypeChanged, UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.EpitopeBinningCurveMarkersVisibilityChanged, UpdateTriggers.HeatMapSelectionRecalculation, UpdateTriggers.HeatMapSelectedMetadataSourceChanged, UpdateTriggers.HeatMapMetadataChanged },
                new Updater(OnDataChanged), Enumerable.Empty<Trigger>());

        }

        private void OnDataChanged()
        {
            ShouldRerender = true;
            // Invoke is synchronous, so the caller waits until the event handlers have run on the
            // UI thread.
            Dispatcher.Invoke(() => RequestVisualUpdate?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Both corners are truncated to cell indices and the bottom-right gets +1, so any cell
        /// partly covered is included; model (2.3, 1.7) to (4.1, 3.0) gives SelectionRectangle(2,
        /// 1, 5, 4). Shift or Control adds to the existing selection, otherwise it is replaced.
        /// </summary>
        public void AreaSelected(Rect area)
        {
            var transform = Transform;
            var p1 = transform.ToModel(area.TopLeft);
            var p2 = transform.ToModel(area.BottomRight);
            var sr = new SelectionRectangle((int)p1.X, (int)p1.Y, (int)(p2.X + 1), (int)(p2.Y + 1));
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                Selection.SelectInHeatMap(sr);
            }
            else
            {   
                Selection.ClearAndSelectInHeatMap(sr);
            }
        }

        public void Clicked(Point position, MouseButton changedButton)
        {

            if (changedButton != MouseButton.Left)
                return;
            // A near-zero rectangle makes a left click select the single cell under the pointer,
            // reusing the modifier-key handling of AreaSelected.
            AreaSelected(new Rect(position, new Size(.01,.01)));
        }

        public void Dispose()
        {
            Updater.Dispose();
        }

        public void Initialize(IDynamicChart axis)
        {
            Chart = axis;
            // Taking the snapshot here lets the first UpdateVisuals compare against the axes as
            // they were at attach time.
            SetExpectedAxisRangesToCurrent();
        }

        public Range LayerDataRange(bool horizontal)
        {
            // The data range is expressed in cell units, from 0 to the column or row count.
            return new MinMaxRange(0, horizontal ? HeatMapData.Width : HeatMapData.Height);
        }

        public void OnAxisChange(IDynamicChart chart)
        {
            // Request updated visual for all layers as any layer could have attempted to draw on top of this layer.
            RequestVisualUpdate?.Invoke(this, EventArgs.Empty);
        }

        public void OnLayerMouseMove(IDynamicChart chart) { }
        
        public string? Tooltip(Point point)
        {
            var transform = Transform;
            var modelPoint = transform.ToModel(point);
            var h = (int)modelPoint.X;
            var v = (int)modelPoint.Y;
            // A point must lie inside the visible range of both axes and inside the grid bounds;
            // otherwise no tooltip is shown.
            if (!Axis[1].CurrentMinMax.Contains(modelPoint.X) || !Axis[0].CurrentMinMax.Contains(modelPoint.Y))
                return null;
            if (0 <= h && h < HeatMapData.Width &&
                0 <= v && v < HeatMapData.Height)
                return HeatMapData.GetData(h, v).Tooltip;
            return null;
        }

        public void UpdateVisuals(IDynamicRedrawing rendering)
        {
            // When the flag was set the size and axis checks are skipped by short-circuiting;
            // CheckForRerenderAndReset clears the flag either way.
            if (!CheckForRerenderAndReset() && (ChartArea.Size == rendering.DrawAreaSize && AxisHasNotChangedFromExpected())) // Early out with no changes.
                return;
            if (Axis.Count < 2)
                return;
            ChartArea = new Rect(new Point(), rendering.DrawAreaSize);
            // The snapshot is refreshed before the emptiness checks, so a zero-size or degenerate
            // state is not re-evaluated until something changes again.
            SetExpectedAxisRangesToCurrent();
            // A zero-size area or an axis whose Min equals Max returns here and leaves the
            // previous drawing in place.
            if (ChartArea.Size == new Size() || AxisRanges.Any(r => r.Min == r.Max))
                return;

            // The visual is created once and references _heatMapArea; later renders only reopen
            // that group, and the existing visual shows the new content.
            if (!rendering.Visuals.Any())
            {
                rendering.ClearVisuals();
                var visual = new CanvasVisual();
                visual.DrawGroup(_heatMapArea);
                rendering.Add(visual);
            }

            var transform = Transform;
            var cellSize = transform.CellSize;
            // Outline thickness is 3% of the shorter cell side with a floor of 1: a 50x40 cell
            // gives 1.2, and a 20x20 cell gives 0.6, raised to 1.
            var outlineThickness = Math.Max(1, Math.Min(cellSize.Width, cellSize.Height) * .03);
            RenderHeatMap(rendering, transform, cellSize, outlineThickness);
        }

        private void RenderHeatMap(IDynamicRedrawing rendering, SquareEnforcingTableAxisTransformer transform, Size cellSize, double lineSize)
        {
            // Opening the group discards its previous content; disposing the context at method end
            // commits the new drawing.
            using var context = _heatMapArea.Open();

            var minh = transform.HorizontalMin;
            var minv = transform.VerticalMin;
            var maxh = transform.HorizontalMax;
            var maxv = transform.VerticalMax;
            // The palette is rebuilt each render because pen thickness follows the current cell
            // size; GetGeometryStream reads it, so it must be set before the cell loop.
            OutlinePalette = CreateOutlinePalette(lineSize);

            // Cells whose palette returns the same brush and pen share one stream, so each
            // combination costs one DrawGeometry call.
            var providerMap = new Dictionary<(Brush? Bckgrnd,Pen? Border), HeatMapGeometryStream >();
            var selectionRectangles = CreateSelectionBoxGeometryStream(lineSize);
            var markers = CreateMarkerGeometryStream();

            // Selection shapes are collected before the cells but drawn last, so they appear on
            // top.
            if (RenderSettings.ShowSelection)
                foreach (var s in Selection.SelectedHeatMapAreas)
                    RenderSelectionRectangle(transform, selectionRectangles, s);

            var cells = new List<Cell>();
            // Iterates row by row over the cell index range the transformer reports as visible.
            for (var v = minv; v < maxv; ++v)
            {
                for (var h = minh; h < maxh; ++h)
                {
                    var pt = transform.ToScreen(new Point(h, v));
                    var data = HeatMapData.GetData(h, v);
                    var geom = GetGeometryStream(providerMap, data);
                    var cell = new Cell { Size = cellSize, Position = pt, Text = data.CellText };
                    DrawCell(cell, geom);
                    // Markers go into the shared marker stream, inset by the outline thickness of
                    // the cell's own stream.
                    DrawCellMarker(cell, markers.Context, geom.HalfOutlineThickness, data.Mark);
                    cells.Add(cell);
                }
            }

            // The clip starts at the group origin and spans the visible cell count times the cell
            // size.
            _heatMapArea.ClipGeometry = CreateClipGeometry(cellSize, maxh, minh, maxv, minv);

            // Order sets layering: cell fills and outlines, then markers, then text, then
            // selection.
            foreach (var hg in providerMap.Select(s => s.Value))
                hg.Draw(context);
            markers.Draw(context);

            if (RenderSettings.ShowCellText)
                foreach (var cell in cells)
                    DrawCellText(cell, context, rendering.TextFactory);

            selectionRectangles.Draw(context);
        }

        /// <summary>
        /// lx and ly are the exclusive maxima and fx and fy the minima; 10 visible columns of width
        /// 30 give a clip width of 300.
        /// </summary>
        private static RectangleGeometry CreateClipGeometry(Size cellSize, int lx, int fx, int ly, int fy)
        {
            return new RectangleGeometry(new Rect(0, 0, cellSize.Width * (lx - fx), cellSize.Height * (ly - fy)));
        }

        /// <summary>
        /// Each selection shape becomes one closed, filled figure whose vertices are the shape's
        /// model points mapped to screen.
        /// </summary>
        private static void RenderSelectionRectangle(SquareEnforcingTableAxisTransformer transform, HeatMapGeometryStream selectionRectangles, BinShapes selection)
        {
            var discretePoints = selection.Shape.Select(pt => transform.ToScreen(new Point(pt.X, pt.Y))).ToList();
            selectionRectangles.Context.BeginFigure(discretePoints.First(), true, true);
            selectionRectangles.Context.PolyLineTo(discretePoints.Skip(1).ToList(), true, true);
        }

        /// <summary>
        /// Returns the pending flag and clears it, so one data change forces exactly one redraw.
        /// </summary>
        private bool CheckForRerenderAndReset()
        {
            var action = ShouldRerender;
            ShouldRerender = false;
            return action;
        }

        private static HeatMapGeometryStream CreateSelectionBoxGeometryStream(double lineWidth)
        {
            // Fill and border share the same RGB; the border has the higher alpha, so it stands
            // out over the translucent fill.
            var bgColor = Color.FromArgb(0x3F, 0x19, 0x95, 0x8A);
            var color = Color.FromArgb(0x78, 0x19, 0x95, 0x8A);
            var pen = new SolidColorBrush(color);
            pen.Freeze();
            var brush = new SolidColorBrush(bgColor);
            brush.Freeze();

            // With EvenOdd, areas where two selection figures overlap are left unfilled.
            return new HeatMapGeometryStream(brush, new Pen(pen, lineWidth)) { Geom = { FillRule = FillRule.EvenOdd } };
        }
        
        
        /// <summary>
        /// Fill-only stream: with no pen, HalfOutlineThickness is 0 and markers are filled but not
        /// stroked.
        /// </summary>
        private static HeatMapGeometryStream CreateMarkerGeometryStream()
        {
            var pen = new SolidColorBrush(Color.FromArgb(0xFF, 0x30, 0x42, 0x50));
            pen.Freeze();
            return new HeatMapGeometryStream(pen, null);
        }

        /// <summary>
        /// Maps each of the three outline types to a pen of the given width, with the dashed pen
        /// 1.5 times thicker; the pens are frozen so they cannot be modified once returned.
        /// </summary>
        private static BasicOutlinePalette CreateOutlinePalette(double lineSize)
        {
            var penColor = new SolidColorBrush(Color.FromArgb(0x33, 0x36, 0x47, 0x56));
            var penColorBold = new SolidColorBrush(Color.FromArgb(0xFF, 0x30, 0x42, 0x50));
            var normalPen = new Pen(penColor, lineSize)
            {
                DashStyle = DashStyles.Solid,
                EndLineCap = PenLineCap.Square,
                StartLineCap = PenLineCap.Square,
                LineJoin = PenLineJoin.Miter,
                DashCap = PenLineCap.Square,
            };
            var blodPen = new Pen(penColorBold, lineSize)
            { DashStyle = DashStyles.Solid };
            var normalDashedPen = new Pen(penColor, lineSize * 1.5)
            {
                DashStyle = DashStyles.Dash,
                DashCap = PenLineCap.Square,
            };
            normalPen.Freeze();
            blodPen.Freeze();
            normalDashedPen.Freeze();
            return new BasicOutlinePalette(new Dictionary<HeatMapCellOutlineType, Pen>
            {
                {HeatMapCellOutlineType.Dashed, normalDashedPen},
                {HeatMapCellOutlineType.Line, normalPen},
                {HeatMapCellOutlineType.Thick, blodPen}
            });
        }

        /// <summary>
        /// Looks up the brush from the cell's color key and the pen from its outline type, creating
        /// and caching a stream on first use of that pair.
        /// </summary>
        private HeatMapGeometryStream GetGeometryStream(Dictionary<(Brush? Bg, Pen? FG), HeatMapGeometryStream> streams,
            ICellData<HeatMapColorByParameters, HeatMapCellOutlineType> data)
        {
            var background = ColorPalette.GetBrush(data.ColorKey);
            var border = OutlinePalette.GetPen(data.Outline);
            if (!streams.TryGetValue((background, border), out var streamProvider))
            {
                streamProvider = new HeatMapGeometryStream(background, border);
                streams.Add((background, border), streamProvider);
            }

            return streamProvider;
        }

        /// <summary>
        /// True only when the axis count is unchanged and every axis's current Min and Max equal
        /// the snapshot at the same index.
        /// </summary>
        private bool AxisHasNotChangedFromExpected() => Axis.Count == AxisRanges.Count && !Axis.Where((t, i) => AxisRanges[i].Min != t.CurrentMinMax.Min || AxisRanges[i].Max != t.CurrentMinMax.Max).Any();

        private void SetExpectedAxisRangesToCurrent()
        {
            AxisRanges.Clear();
            AxisRanges.AddRange(Axis.Select(a => a.CurrentMinMax));
        }

        /// <summary>
        /// Draws the cell as a closed, filled rectangle inset by the stream's HalfOutlineThickness,
        /// which holds the pen's full Thickness; a 40x40 cell at (0,0) with thickness 1.2 spans
        /// (1.2,1.2) to (38.8,38.8).
        /// </summary>
        private static void DrawCell(Cell cell, HeatMapGeometryStream stream)
        {
            var context = stream.Context;
            var th = stream.HalfOutlineThickness;
            var start = cell.Position + new Vector(th, th);
            var remaining = cell.Size.Width - th * 2;
            var far = cell.Size.Height - th * 2;
            context.BeginFigure(start, true, true);
            context.PolyLineTo(new List<Point>
            {
                start + new Vector(remaining, 0),
                start + new Vector(remaining, far),
                start + new Vector(0, far),
            }, true, false);
        }

        /// <summary>
        /// Corner marks need ShowCellMark and visible curve markers, while the triangle is drawn
        /// whenever its flag is set; both flags can be drawn in one cell.
        /// </summary>
        private void DrawCellMarker(Cell cell, StreamGeometryContext context, double padding, CellMarkingTypes mark)
        {
            if (mark == CellMarkingTypes.None)
                return;
            var sc = cell.Size.Width - padding * 2;
            var sr = cell.Size.Height - padding * 2;
            // Corner arm length is 30% of the inner side with a floor of 2; an inner side of 37.6
            // gives 11.28.
            var sizec = GetSize(sc, 0.3, 2, 0);
            var sizer= GetSize(sr, 0.3, 2, 0);
            if (RenderSettings.ShowCellMark && MarkersGuiState.IsCurveMarkersShown && ((mark & CellMarkingTypes.SquareCorners) != 0))
            {
                var cutPos = cell.Position + new Vector(padding, padding);
                var lenc = new Vector(sizec,0);
                var lenr = new Vector(0, sizer);
                var wc = new Vector(sc, 0);
                var hr = new Vector(0, sr);
                // Each corner gets an inward vector whose signs point toward the cell centre from
                // that corner.
                DrawCurvedCorners(cutPos, lenc + lenr, context);
                DrawCurvedCorners(cutPos + wc, -lenc + lenr, context);
                DrawCurvedCorners(cutPos + wc + hr, -lenc - lenr, context);
                DrawCurvedCorners(cutPos + hr, lenc - lenr, context);
            }

            if ((mark & CellMarkingTypes.TriangleInCorner) != 0)
            {
                // The triangle size is 20% of the inner side with a floor of 4, capped at half the
                // side; an inner side of 37.6 gives 7.52.
                var len1 = GetSize(sc, 0.2, 4, .25);
                var len2 = GetSize(sr, 0.2, 4, .25);
                // The anchor sits near the bottom-right at 90% of the inner size, shifted left by
                // len1; the figure runs up by len2, then to a point len1 right and len2/2 up,
                // giving a right-pointing triangle.
                var a = cell.Position + new Vector(sc * .9 + padding - len1, sr * .9 + padding);
                context.BeginFigure(a, true, true);
                context.LineTo(a - new Vector(0, len2), false, true);
                context.LineTo(a - new Vector(-len1, len2 * .5), false, true);
            }
        }

        /// <summary>
        /// Returns max(min, cell*factor), capped at cell*(1-2*padding), so the floor never pushes
        /// the size past the available space.
        /// </summary>
        private static double GetSize(double cell, double factor, double min, double padding) => Math.Min(cell * (1-padding*2), Math.Max(min, cell * factor));

        /// <summary>
        /// Traces the corner point's two edges with unstroked lines and closes with a Bezier from
        /// the y-end back to the x-end, producing a filled wedge with a curved inner side.
        /// </summary>
        private static void DrawCurvedCorners(Point c, Vector inwards, StreamGeometryContext context)
        {
            var xLen = new Vector(inwards.X, 0);
            var yLen = new Vector(0, inwards.Y);
            context.BeginFigure(c + xLen, true, true);
            context.PolyLineTo(new List<Point>{c, c+yLen}, false, true);
            context.BezierTo(c + yLen * 0.5, c + xLen * 0.5, c + xLen, false, true);
        }

        /// <summary>
        /// Holds an open geometry context from construction until Draw; Draw closes the context and
        /// freezes the geometry, so every figure must be added before Draw is called.
        /// </summary>
        private class HeatMapGeometryStream
        {
            public Brush? Background { get; }
            public Pen? Outline { get;  }
            public StreamGeometryContext Context { get; }
            public StreamGeometry Geom { get; }
            public double HalfOutlineThickness { get; }

            public HeatMapGeometryStream(Brush? b, Pen? p)
            {
                Background = b;
                Outline = p;
                Geom = new StreamGeometry();
                Context = Geom.Open();
                HalfOutlineThickness = Outline?.Thickness ?? 0;
            }

            public void Draw(DrawingContext context)
            {
                Context.Close();
                Geom.Freeze();
                context.DrawGeometry(Background, Outline, Geom);
            }
        }

        /// <summary>
        /// Keeps a cell's screen position and size so text can be drawn after all geometry, on top
        /// of it.
        /// </summary>
        private class Cell
        {
            public Point Position { get; set; }
            public Size Size { get; set; }
            public string Text { get; set; } = null!;
        }

        /// <summary>
        /// Text is skipped when blank or when the cell is under 21 high or 35 wide (14*1.5 and
        /// 14*2.5); otherwise it is centred in the inner 80% box, and a 100x50 cell with 30x16 text
        /// is offset by (35, 17).
        /// </summary>
        private static void DrawCellText(Cell cell, DrawingContext context, ITextFactory textFactory)
        {
            const int fontSize = 14;
            if (string.IsNullOrWhiteSpace(cell.Text) || ((fontSize * 1.5 > cell.Size.Height) || (fontSize * 2.5 > cell.Size.Width)))
                return;

            var width = cell.Size.Width * .8;
            var height = cell.Size.Height * .8;
            var wi = cell.Size.Width * 0.1;
            var hi = cell.Size.Height * .1;
            var text = textFactory.FormattedText(cell.Text, fontSize);
            text.MaxTextWidth = width;
            text.MaxTextHeight = height;
            text.Trimming = TextTrimming.None;
            // Max keeps at least the 10% margin when the text is larger than the inner box.
            var center = new Vector(Math.Max(wi, wi + (width - text.Width) * 0.5), Math.Max(hi, hi + (height - text.Height) * 0.5));
            context.DrawText(text, cell.Position + center);
        }

        /// <summary>
        /// BitmapCache renders the visual to a cached bitmap; DrawGroup replaces the visual's
        /// content with references to the given groups.
        /// </summary>
        private class CanvasVisual : DrawingVisual
        {
            public CanvasVisual()
            {
                CacheMode = new BitmapCache();
            }

            public void DrawGroup(params DrawingGroup[] groups)
            {
                using var context = RenderOpen();
                foreach (var g in groups)
                    context.DrawDrawing(g);
            }

        }
    }
}
