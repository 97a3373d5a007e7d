/*
 * Draws report points, their labels and range brackets, and curve ranges as retained WPF drawing
 * visuals on a two-axis chart. Setting ReportPointMarkers or CurveRanges, or a PropertyChanged
 * from any subscribed report point, rebuilds the whole visual collection from the current data:
 * markers first, then a label and bracket pair for each merged run, then curve ranges. A rebuild
 * draws nothing by itself. Each visual carries a Valid flag, and ArrangeOverride renders only the
 * visuals whose flag is false, so axis changes and resizes just clear flags and request a new
 * arrange. Geometry is given in model coordinates and handed, with the arranged size and both
 * axes, to a LineClipper.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    using Component.Helpers;

    using Api;

    public class ReportPointMarkerLayer : TwoAxisChartLayer
    {
        /// <summary>
        /// Replacing the list, not adding to it, is what triggers a rebuild, since List&lt;T&gt;
        /// raises no change events.
        /// </summary>
        public static readonly DependencyProperty ReportPointMarkersProperty =
            DependencyProperty.Register(
                "ReportPointMarkers",
                typeof(List<IChartReportPoint>),
                typeof(ReportPointMarkerLayer),
                new PropertyMetadata(new List<IChartReportPoint>(), OnReportPointMarkersChanged));

        public static readonly DependencyProperty CurveRangesProperty =
            DependencyProperty.Register(
                "CurveRanges",
                typeof(List<ICurveRange>),
                typeof(ReportPointMarkerLayer),
                new PropertyMetadata(new List<ICurveRange>(), OnCurveRangesChanged));

        public static readonly DependencyProperty SelectionColorProperty =
            DependencyProperty.Register(
                "SelectionColor",
                typeof(Brush),
                typeof(ReportPointMarkerLayer),
                new PropertyMetadata(new SolidColorBrush(SystemColors.ActiveCaptionColor)));

        /// <summary>
        /// Gap in pixels between the layer's bottom edge and the horizontal bar of each label's
        /// range bracket.
        /// </summary>
        private const int ReportPointRangeDistFromAxis = 2;
        private const int ReportPointRangeHeoght = 5;
        /// <summary>
        /// Size from the previous arrange; it starts as 0 by 0, so the first non-empty arrange
        /// counts as a resize.
        /// </summary>
        private Size _oldSize;

        /// <summary>
        /// Owns every drawn child; index order is drawing order, so later children render above
        /// earlier ones.
        /// </summary>
        private readonly VisualCollection _visualChildren;

        /// <summary>
        /// An axis change makes every model-to-screen mapping stale, so every visual is flagged for
        /// redraw rather than rebuilt.
        /// </summary>
        internal override void UpdateAfterAxisChange()
        {
            InvalidateVisualChildren();
        }

        /// <summary>
        /// Keeps the source point for tooltips and change checks, plus copies of its three points
        /// taken when the visual is built, so later point changes show only after a rebuild.
        /// </summary>
        internal class DrawingVisualReportPointMarker : DrawingVisual
        {
            public IChartReportPoint ReportPointMarker { get; set; }

            public Point StartPoint { get; set; }

            public Point CenterPoint { get; set; }

            public Point EndPoint { get; set; }

            public Brush Color { get; set; }

            /// <summary>
            /// Indicate whether geometry must be updated
            /// </summary>
            public bool Valid { get; set; }
        }

        /// <summary>
        /// XPosition is a model X that is converted to a screen X only when the label is drawn.
        /// </summary>
        internal class DrawingVisualReportPointLabel : DrawingVisual
        {
            public string Text { get; set; }

            public double XPosition { get; set; }

            public Brush Color { get; set; }

            /// <summary>
            /// Indicate whether geometry must be updated
            /// </summary>
            public bool Valid { get; set; }
        }

        /// <summary>
        /// Bracket under a label run, spanning model X from XStart to XEnd.
        /// </summary>
        internal class DrawingVisualReportPointRange : DrawingVisual
        {
            public double XStart { get; set; }

            public double XEnd { get; set; }

            public Brush Color { get; set; }

            /// <summary>
            /// Indicate whether geometry must be updated
            /// </summary>
            public bool Valid { get; set; }
        }

        /// <summary>
        /// A polyline through three model points, drawn with short vertical ticks at both ends.
        /// </summary>
        internal class DrawingVisualCurveRange : DrawingVisual
        {
            public Brush Color { get; set; }

            public Point StartPoint { get; set; }

            public Point CenterPoint { get; set; }

            public Point EndPoint { get; set; }

            /// <summary>
            /// Indicate whether geometry must be updated
            /// </summary>
            public bool Valid { get; set; }
        }

        /// <summary>
        /// Together with GetVisualChild this exposes _visualChildren to WPF rendering and hit
        /// testing.
        /// </summary>
        protected override int VisualChildrenCount => _visualChildren.Count;

        public List<IChartReportPoint> ReportPointMarkers
        {
            get
            {
                return (List<IChartReportPoint>)GetValue(ReportPointMarkersProperty);
            }

            set
            {
                SetValue(ReportPointMarkersProperty, value);
            }
        }

        public List<ICurveRange> CurveRanges
        {
            get
            {
                return (List<ICurveRange>)GetValue(CurveRangesProperty);
            }

            set
            {
                SetValue(CurveRangesProperty, value);
            }
        }

        public ReportPointMarkerLayer()
        {
            _visualChildren = new VisualCollection(this);
        }

        /// <summary>
        /// Moves the PropertyChanged subscriptions from the old list's points to the new list's,
        /// treating a null list as empty, so points of a replaced list no longer trigger rebuilds.
        /// </summary>
        private static void OnReportPointMarkersChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ReportPointMarkerLayer reportRegionLayer = (ReportPointMarkerLayer)obj;
            foreach (IChartReportPoint oldMarker in ((List<IChartReportPoint>)args.OldValue) ?? Enumerable.Empty<IChartReportPoint>())
            {
                oldMarker.PropertyChanged -= reportRegionLayer.ReportPointDataChanged;
            }

            foreach (IChartReportPoint newMarker in ((List<IChartReportPoint>)args.NewValue) ?? Enumerable.Empty<IChartReportPoint>())
            {
                newMarker.PropertyChanged += reportRegionLayer.ReportPointDataChanged;
            }

            reportRegionLayer.CreateVisualChildren();
        }

        private void ReportPointDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // All visuals are rebuilt from the current point values, so markers, labels and
            // brackets follow the change.
            CreateVisualChildren();
            InvalidateArrange();
        }

        /// <summary>
        /// Curve ranges get no change subscription; only replacing the list rebuilds them.
        /// </summary>
        private static void OnCurveRangesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ReportPointMarkerLayer reportRegionLayer = (ReportPointMarkerLayer)obj;
            reportRegionLayer.CreateVisualChildren();
        }

        /// <summary>
        /// Every visual built here starts with Valid false, so the InvalidateArrange at the end
        /// makes the next arrange draw all of them.
        /// </summary>
        private void CreateVisualChildren()
        {
            _visualChildren.Clear();

            // The label query dereferences the list directly, so it must be skipped when the list
            // is null.
            if (ReportPointMarkers != null)
            {
                CreateVisualChildrenForReportPointMarkers();
                CreateVisualChildrenForReportPointLabels();
            }

            // Curve ranges are added last, so they render above markers and labels.
            CreateVisuealChildrenForCurveRanges();

            this.InvalidateArrange();
        }

        /// <summary>
        /// One visual per point, in list order, whether or not its label is visible.
        /// </summary>
        private void CreateVisualChildrenForReportPointMarkers()
        {
            IEnumerable<IChartReportPoint> markers = ReportPointMarkers;
            foreach (var marker in markers ?? Enumerable.Empty<IChartReportPoint>())
            {
                _visualChildren.Add(new DrawingVisualReportPointMarker
                {
                    ReportPointMarker = marker,
                    StartPoint = marker.StartPoint,
                    CenterPoint = marker.CenterPoint,
                    EndPoint = marker.EndPoint,
                    Color = marker.Color
                });
            }
        }

        private void CreateVisualChildrenForReportPointLabels()
        {
            // Only points with LabelVisible are labelled. Sorting before grouping keeps each group
            // in StartPoint.X order, because GroupBy preserves source order within a group.
            // Example: A 0-10, A 4-12, A 20-25 gives group A with runs {0-10, 4-12} and {20-25}.
            var labels = ReportPointMarkers.Where(rp => rp.LabelVisible).OrderBy(rp => rp.StartPoint.X).GroupBy(rp => rp.Label);
            foreach (var rpGroupedByLabel in labels)
            {
                IChartReportPoint[] reportPointMarkersWithSameLabel = rpGroupedByLabel.ToArray();
                IChartReportPoint oldMarker = reportPointMarkersWithSameLabel.First();
                IChartReportPoint lastMarker = reportPointMarkersWithSameLabel.First();
                for (int i = 0; i < reportPointMarkersWithSameLabel.Count();)
                {
                    // Markers whose start lies before the end of the group's first marker are
                    // merged into one run. The comparison always uses the first marker of the run,
                    // not the last one merged, so a chain such as 0-10, 8-20, 18-30 stops at the
                    // third marker and yields two runs. The first marker of the run is always
                    // consumed here, so i always moves past it.
                    while (i < reportPointMarkersWithSameLabel.Length && (reportPointMarkersWithSameLabel[i] == oldMarker || reportPointMarkersWithSameLabel[i].StartPoint.X < oldMarker.EndPoint.X))
                    {
                        // overlapping
                        lastMarker = reportPointMarkersWithSameLabel[i];
                        i++;
                    }

                    // The label sits at the first marker's center X. The bracket runs from its
                    // start to the end of the last marker merged, so for 0-10 and 4-12 it spans 0
                    // to 12.
                    CreateReportPointLabelChildren(_visualChildren, oldMarker.Label, oldMarker.StartPoint.X, oldMarker.CenterPoint.X, lastMarker.EndPoint.X, oldMarker.Color);

                    // The next run starts at the first unconsumed marker; when none is left, the
                    // for condition ends the loop.
                    if (i < reportPointMarkersWithSameLabel.Count())
                    {
                        oldMarker = reportPointMarkersWithSameLabel[i];
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is added when CurveRanges is null; otherwise one visual per range, with its
        /// points copied.
        /// </summary>
        private void CreateVisuealChildrenForCurveRanges()
        {
            if (CurveRanges == null)
            {
                return;
            }

            foreach (var curveRange in CurveRanges)
            {
                _visualChildren.Add(new DrawingVisualCurveRange()
                {
                    Color = curveRange.Color,
                    StartPoint = curveRange.StartPoint,
                    CenterPoint = curveRange.CenterPoint,
                    EndPoint = curveRange.EndPoint
                });
            }
        }

        /// <summary>
        /// Adds the label and then its bracket in the same color, so each run yields two adjacent
        /// children.
        /// </summary>
        private static void CreateReportPointLabelChildren(VisualCollection visualChildren, string label, double xStart, double xCenter, double xEnd, Brush color)
        {
            visualChildren.Add(new DrawingVisualReportPointLabel
            {
                Text = label,
                XPosition = xCenter,
                Color = color
            });
            visualChildren.Add(new DrawingVisualReportPointRange
            {
                XStart = xStart,
                XEnd = xEnd,
                Color = color,
            });
        }

        private void InvalidateVisualChildren()
        {
            InvalidateVisualChildren(ReportPointMarkers);
        }

        /// <summary>
        /// Markers are flagged only when their source point is in changed. Labels, brackets and
        /// curve ranges are always flagged, since their screen positions depend on the axes and
        /// size. Both callers pass the full ReportPointMarkers list, so every visual ends up
        /// flagged.
        /// </summary>
        private void InvalidateVisualChildren(ICollection<IChartReportPoint> changed)
        {
            foreach (Visual visual in _visualChildren)
            {
                DrawingVisualReportPointMarker reportPointMarkerVisual = visual as DrawingVisualReportPointMarker;
                if (reportPointMarkerVisual != null)
                {
                    if (changed.Contains(reportPointMarkerVisual.ReportPointMarker))
                    {
                        reportPointMarkerVisual.Valid = false;
                    }
                    continue;
                }

                DrawingVisualReportPointLabel reportPointMarkerLabel = visual as DrawingVisualReportPointLabel;
                if (reportPointMarkerLabel != null)
                {
                    reportPointMarkerLabel.Valid = false;
                    continue;
                }

                DrawingVisualReportPointRange reportPointMarkerRange = visual as DrawingVisualReportPointRange;
                if (reportPointMarkerRange != null)
                {
                    reportPointMarkerRange.Valid = false;
                    continue;
                }

                DrawingVisualCurveRange curveRange = visual as DrawingVisualCurveRange;
                if (curveRange != null)
                {
                    curveRange.Valid = false;
                }
            }

            InvalidateArrange();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The clip is reset to the layer's bounds on each arrange. DrawLine draws nothing
            // while Clip is null, so it has to be set here, before any redraw.
            Clip = new RectangleGeometry(new Rect(new Point(0, 0), new Point(finalSize.Width, finalSize.Height)));

            // A size change moves every screen position, so every visual is flagged; Equals
            // compares width and height.
            if (!Equals(_oldSize, finalSize))
            {
                InvalidateVisualChildren(ReportPointMarkers);
            }
            _oldSize = finalSize;

            // Only visuals with Valid false are redrawn; valid ones keep their last drawing.
            foreach (Visual visual in _visualChildren)
            {
                DrawingVisualReportPointMarker reportPointMarkerVisual = visual as DrawingVisualReportPointMarker;
                if (reportPointMarkerVisual != null && !reportPointMarkerVisual.Valid)
                {
                    UpdateVisualChild(reportPointMarkerVisual, finalSize);
                    continue;
                }

                DrawingVisualReportPointLabel reportPointMarkerLabel = visual as DrawingVisualReportPointLabel;
                if (reportPointMarkerLabel != null && !reportPointMarkerLabel.Valid)
                {
                    UpdateVisualChild(reportPointMarkerLabel, finalSize);
                    continue;
                }

                DrawingVisualReportPointRange reportPointMarkerRange = visual as DrawingVisualReportPointRange;
                if (reportPointMarkerRange != null && !reportPointMarkerRange.Valid)
                {
                    UpdateVisualChild(reportPointMarkerRange, finalSize);
                }

                DrawingVisualCurveRange curveRange = visual as DrawingVisualCurveRange;
                if (curveRange != null && !curveRange.Valid)
                {
                    UpdateVisualChild(curveRange, finalSize);
                }
            }
            return base.ArrangeOverride(finalSize);
        }

        private void UpdateVisualChild(DrawingVisualReportPointMarker reportPointMarker, Size size)
        {
            // RenderOpen replaces the visual's previous content; the marker is a 1.5-pixel
            // polyline from start to center to end.
            var points = new List<Point> { reportPointMarker.StartPoint, reportPointMarker.CenterPoint, reportPointMarker.EndPoint };
            
            using (DrawingContext dc = reportPointMarker.RenderOpen())
            {
                Pen pen = new Pen(reportPointMarker.Color, 1.5) { DashStyle = DashStyles.Solid };
                DrawLine(points, dc, pen, size);
            }

            reportPointMarker.Valid = true;
        }

        private void UpdateVisualChild(DrawingVisualReportPointLabel reportPointLabel, Size size)
        {
            TextMeasure textMeasure = new TextMeasure(this);
            FormattedText text = textMeasure.FormattedText(reportPointLabel.Text);
            // Rotating by -90 degrees about the text origin makes the text read upward and turns
            // its height into horizontal width, so subtracting half the height centers it on the
            // screen X. The origin lies 7 pixels above the bottom, level with the top of the
            // bracket.
            double xPosition = XAxis.ToScreen(reportPointLabel.XPosition, size.Width) - text.Height / 2;
            double yPosition = size.Height - 7;
            reportPointLabel.Transform = new RotateTransform(-90, xPosition, yPosition);
            using (DrawingContext dc = reportPointLabel.RenderOpen())
            {
                dc.DrawText(text, new Point(xPosition, yPosition));
            }

            reportPointLabel.Valid = true;
        }

        private void UpdateVisualChild(DrawingVisualReportPointRange reportPointRange, Size size)
        {
            using (DrawingContext dc = reportPointRange.RenderOpen())
            {
                Pen pen = new Pen(reportPointRange.Color, 1.5) { DashStyle = DashStyles.Solid };
                // Screen offsets are converted to model Y because DrawLine takes model
                // coordinates. With a height of 300, the bar lies at screen Y 298 and the ticks
                // rise to 293, forming an open bracket under the label.
                double y1 = YAxis.ToModel(size.Height - ReportPointRangeDistFromAxis, size.Height);
                double y2 = YAxis.ToModel(size.Height - 7, size.Height);
                List<Point> points = new List<Point>
                                     { 
                                        new Point(reportPointRange.XStart, y2),
                                        new Point(reportPointRange.XStart, y1),
                                        new Point(reportPointRange.XEnd, y1),
                                        new Point(reportPointRange.XEnd, y2) 
                                     };
                DrawLine(points, dc, pen, size);
            }

            reportPointRange.Valid = true;
        }
        private void UpdateVisualChild(DrawingVisualCurveRange curveRange, Size size)
        {
            using (DrawingContext dc = curveRange.RenderOpen())
            {
                Pen pen = new Pen(curveRange.Color, 2) { DashStyle = DashStyles.Solid };

                List<Point> points = new List<Point> { new Point(curveRange.StartPoint.X, curveRange.StartPoint.Y), new Point(curveRange.CenterPoint.X, curveRange.CenterPoint.Y), new Point(curveRange.EndPoint.X, curveRange.EndPoint.Y) };
                DrawLine(points, dc, pen, size);

                // Model span of 4 screen pixels measured from the top edge. Its sign does not
                // matter, because each tick extends that span both ways from the end point, about
                // 8 pixels in total on a linear axis.
                var range = YAxis.ToModel(4, size.Height) - YAxis.ToModel(0, size.Height);
                var startPoints = new List<Point> { new Point(curveRange.StartPoint.X, curveRange.StartPoint.Y - range), new Point(curveRange.StartPoint.X, curveRange.StartPoint.Y + range) };
                DrawLine(startPoints, dc, pen, size);

                var endPoints = new List<Point> { new Point(curveRange.EndPoint.X, curveRange.EndPoint.Y - range), new Point(curveRange.EndPoint.X, curveRange.EndPoint.Y + range) };
                DrawLine(endPoints, dc, pen, size);
            }

            curveRange.Valid = true;
        }

        private void DrawLine(IList<Point> data, DrawingContext dc, Pen pen, Size size)
        {
            // Without a clip nothing is drawn, yet the caller still sets Valid, so the visual
            // stays empty until it is flagged again.
            if (Clip == null)
            {
                return;
            }

            StreamGeometry streamGeometry = new StreamGeometry();
            using (var ctx = streamGeometry.Open())
            {
                // The points go to a LineClipper together with the arranged size and both axes,
                // and it writes the segments into the geometry context.
                var lineClipper = new LineClipper(size, XAxis, YAxis, new GeometryLineDrawer(ctx));
                lineClipper.DrawLine(data);
            }
            // Freezing makes the geometry read-only, so WPF needs no change tracking on it; it is
            // stroked only, with no fill.
            streamGeometry.Freeze();
            dc.DrawGeometry(null, pen, streamGeometry);
        }

        public override string FindToolTip(Point position)
        {
            // HitTest returns the topmost visual under the point. Only a marker yields a tooltip,
            // so a hit on a label, bracket or curve range, which render above markers, returns
            // null.
            HitTestResult result = VisualTreeHelper.HitTest(this, position);
            if (result == null)
            {
                return null;
            }

            var visual = result.VisualHit as DrawingVisualReportPointMarker;
            return visual?.ReportPointMarker.Tooltip;
        }

        protected override Visual GetVisualChild(int index)
        {
            // Any index outside the collection's range throws.
            if (index < 0 || index >= _visualChildren.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _visualChildren[index];
        }
    }
}
