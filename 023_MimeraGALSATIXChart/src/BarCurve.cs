/*
 * Draws a data series as vertical bars in a WPF chart, each centered on a point's screen X and
 * running from its Y to a baseline, with optional markers and labels. A full draw has two passes:
 * the measure pass splits the points into segments through the axes controller and converts them
 * to screen coordinates, and the arrange pass turns them into bar rectangles and visuals, then
 * empties the shared segment list. Points added later go through an incremental path that appends
 * visuals only for points beyond LastMeasurePassCounter. That path hands over to a full redraw
 * when the axis range must change or visuals pile up. Bar width comes from the spacing of
 * neighbouring points, or from a percentage of the axis space for a single point, and is clamped
 * between a minimum and the canvas reference width. Default, selected and highlighted style sets
 * are merged into one active style, which is rebuilt whenever selection, highlight or any style
 * property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Bar series of the chart. Its drawing state is shared by the measure, arrange and
    /// incremental-add paths: localStyle, barWidth, and the base class's DpiConvertedSegments and
    /// LastMeasurePassCounter.
    /// </summary>
    public sealed class BarCurve : CurveBase
    {
        /// <summary>
        /// Width in screen units used for every bar rectangle; it is only written through BarWidth,
        /// so it stays within [minBarWidth, MaxBarWidth].
        /// </summary>
        private double barWidth;

        /// <summary>
        /// Active trio of curve, marker and label styles; GetStyleInitialized replaces it as a
        /// whole when selection, highlight or a style property changes.
        /// </summary>
        private InternalStyle localStyle;

        /// <summary>
        /// Cached upper limit for bar width; it starts at 700 and is refreshed from the canvas
        /// reference width on attach and whenever MaxBarWidth is read while a drawing handler
        /// exists.
        /// </summary>
        private double maxBarWidth;

        private double minBarWidth;

        private int singleBarPercentageWidth;

        public bool EnableIndividualPointStyling = false;

        private BarStyles curveStyles;

        private LabelStyles labelStyles;

        private PointStyles markerStyles;

        /// <summary>
        /// Marker and label visuals added by the latest incremental update, kept so the next update
        /// can remove them before redrawing the point they share.
        /// </summary>
        private Visual lastLabelVisual;

        private Visual lastMarkerVisual;

        /// <summary>
        /// Point count of the latest incremental batch; a value of 1 makes the next batch remove
        /// lastMarkerVisual and lastLabelVisual.
        /// </summary>
        private int lastNewlyAddedCount;

        #region Public / Internal Properties

        /// <summary>
        /// Percentage width of the Individual bar in a bar curve with respect to Reference Width of an Axis.
        /// Valid value range is [1-99]. Default percentage width is 25.
        /// </summary>
        internal int SingleBarPercentageWidth
        {
            get
            {
                return singleBarPercentageWidth;
            }

            set
            {
                if (singleBarPercentageWidth != value)
                {
                    // The raw value is compared first, then clamped: 0 becomes 1, 150 becomes 99,
                    // 40 stays 40.
                    singleBarPercentageWidth = Math.Min(Math.Max(value, 1), 99);
                    // Redraw so UpdateBarWidth uses the new percentage for a single-point curve.
                    Redraw();
                }
            }
        }

        private double BarWidth
        {
            get => barWidth;

            set
            {
                // Clamps into [minBarWidth, MaxBarWidth]: with a reference width of 600, a request
                // of 800 gives 600 and 0.4 gives 1. Reading MaxBarWidth here also refreshes its
                // cache.
                if (value > MaxBarWidth)
                {
                    barWidth = MaxBarWidth;
                }
                else if (value < minBarWidth)
                {
                    barWidth = minBarWidth;
                }
                else
                {
                    barWidth = value;
                }
            }
        }

        internal double MaxBarWidth
        {
            get
            {
                // Without a drawing handler the last cached value is returned, initially 700.
                if (DrawingHandler != null)
                {
                    maxBarWidth = DrawingHandler.FrontCanvasReferenceWidth;
                    return maxBarWidth;
                }

                return maxBarWidth;
            }
        }

        public BarStyles CurveStyles
        {
            get => curveStyles;

            set
            {
                // Setting the same instance again does nothing, so the handler is not subscribed
                // twice.
                if (curveStyles == value)
                {
                    return;
                }

                curveStyles = value;

                // A null value is stored but neither subscribed nor applied.
                if (curveStyles != null)
                {
                    // Subscribe, then apply at once so localStyle picks up the new set's styles.
                    curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        public PointStyles MarkerStyles
        {
            get => markerStyles;

            set
            {
                if (markerStyles == value)
                {
                    return;
                }

                markerStyles = value;

                // Same pattern as CurveStyles: subscribe, then rebuild localStyle immediately.
                if (markerStyles != null)
                {
                    markerStyles.PropertyChanged += CurveVisualPropertyChanged;
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        public LabelStyles LabelStyles
        {
            get => labelStyles;

            set
            {
                if (labelStyles == value)
                {
                    return;
                }

                labelStyles = value;

                if (labelStyles != null)
                {
                    labelStyles.PropertyChanged += CurveVisualPropertyChanged;
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Exposes the curve part of whichever style set is active.
        /// </summary>
        internal override IElementStyle CurrentCurveStyle => localStyle.CurveStyle;

        #endregion Public / Internal Properties

        #region Constructors

        public BarCurve(string unitNameX, string unitNameY) : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        public BarCurve(AxisUnitName unitNameX, AxisUnitName unitNameY) : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Shared by both constructors; localStyle starts from the three default styles so drawing
        /// code can read it before any selection or highlight change.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            singleBarPercentageWidth = 25;

            minBarWidth = 1;
            maxBarWidth = 700;

            curveStyles = new BarStyles();
            markerStyles = new PointStyles();
            labelStyles = new LabelStyles();

            localStyle = new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
            CanUpdateAxisMinMax = true;
            this.CanUpdateAxisMinMax = true;
        }

        /// <summary>
        /// Additions take the incremental path, and the whole chart is redrawn only when that path
        /// reports that the axis range must change; any other collection action redraws this curve
        /// fully.
        /// </summary>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // While updates are suspended or the curve is not in a chart, changes are ignored; a
            // later measure pass reads all points again.
            if (SuspendUpdate || ChartControl == null)
            {
                return;
            }

            if (e.Action == CollectionChangeAction.Add)
            {
                if (UpdateNewlyAddedPoints())
                {
                    DrawingHandler.Redraw();
                }
            }
            else
            {
                Redraw();
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only single clicks raise the curve-click event.
            if (e.ClickCount != 1)
            {
                return;
            }

            if (AxesController != null)
            {
                // The position is taken relative to the front canvas and mapped back to data
                // values before it is reported.
                var clickedPoint = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                var curveClickEventArg = new CurveSelectionChangedEventArgs(this, clickedPoint, true);
                OnCurveClicked(curveClickEventArg);
            }
        }

        protected override void OnCurveAttached()
        {
            // Refresh the width cap from the canvas, then subscribe to style and point changes;
            // OnCurveDetaching drops the same four subscriptions.
            maxBarWidth = DrawingHandler.FrontCanvasReferenceWidth;
            curveStyles.PropertyChanged += CurveVisualPropertyChanged;
            markerStyles.PropertyChanged += CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += CurveVisualPropertyChanged;
            PointCollectionChanged += CurvePointsCollectionChanged;

            // Records whether the curve joined while the chart was zoomed.
            if (Chart != null && Chart.IsChartZoomed)
            {
                IsAddedInZoomState = true;
                return;
            }

            IsAddedInZoomState = false;
        }

        protected override void OnCurveDetaching()
        {
            // Mirror of OnCurveAttached: removes this visual from the front canvas and
            // unsubscribes.
            ChartInternal.ChartFrontCanvas.Children.Remove(this);
            curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
            PointCollectionChanged -= CurvePointsCollectionChanged;
        }

        /// <summary>
        /// First half of a full draw: fills DpiConvertedSegments with screen-coordinate segments
        /// for ArrangePassForCurve.
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            DpiConvertedSegments.Clear();
            // The count is recorded even when nothing is drawn, so UpdateNewlyAddedPoints later
            // treats only points beyond it as new.
            LastMeasurePassCounter = CurvePoints.Count;
            // Stops with an empty segment list when there are no points, the curve is hidden, its
            // min-max is empty, or it lies outside the visible axis ranges.
            if (CurvePoints.Count == 0 || !localStyle.CurveStyle.Visibility
                                             || CurveMinMax == new XYMinMaxValues(null) || !IsCurveInDrawingRegion())
            {
                return;
            }

            IList<IList<Point>> segmentedCurvePoints;
            // Locking CurvePoints, as AddPoint does, guards reading it while segmenting it.
            lock (CurvePoints)
            {
                segmentedCurvePoints = GetLineSegments(CurvePoints);
            }

            // Each segment from the axes controller is converted separately into bar screen
            // points.
            foreach (var listPoints in segmentedCurvePoints)
            {
                DpiConvertedSegments.Add(ConvertToReduceDpiPoints(listPoints));
            }
        }

        /// <summary>
        /// Second half of a full draw: rebuilds all child visuals from DpiConvertedSegments, then
        /// draws any points added since the measure pass.
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            // Every earlier visual, including those added by incremental updates, is discarded
            // here.
            Children.Clear();
            if (localStyle.CurveStyle.Visibility)
            {
                // All segments are flattened into one list because bars are drawn per point, not
                // as connected lines.
                var points = DpiConvertedSegments.Cast<List<Point>>().SelectMany(listPoints => listPoints, (listPoints, pt) => pt).ToList();
                // Width comes from the first two screen points, or from the axis space percentage
                // when there is only one point.
                UpdateBarWidth(points);

                // With a non-solid outline, an extra fill pass with a transparent solid pen is
                // added first, beneath the dashed outline pass.
                if (! Equals(localStyle.CurveStyle.Pen.DashStyle, DashStyles.Solid))
                {
                    var style = new BarStyle() { Brush = localStyle.CurveStyle.Brush, Visibility = localStyle.CurveStyle.Visibility, Pen = new Pen() { Brush = Brushes.Transparent, DashStyle = DashStyles.Solid, Thickness = localStyle.CurveStyle.Pen.Thickness } };
                    Children.Add(BarCurveGeometry.GetBarGeometryVisual(GetRectsForBarPoints(points), style));
                }
                Children.Add(BarCurveGeometry.GetBarGeometryVisual(GetRectsForBarPoints(points), (BarStyle)localStyle.CurveStyle));

                // Markers sit at the point positions, which are the bar tops; they are skipped
                // when hidden or when the style is None.
                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    var markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    Children.Add(markerGeometry.GetGeometryVisual(DpiConvertedSegments, localStyle.MarkerStyle));
                }

                if (localStyle.Label.Visibility)
                {
                    // Label text is built from the screen points converted back to data values.
                    Children.Add(LabelGeometry.GetGeometryVisual(localStyle.Label, DpiConvertedSegments, GetStringForSegmentedList(GetOrignalPointsFromDpiPoints(DpiConvertedSegments))));
                }
            }

            // The shared list is emptied once it has been used.
            DpiConvertedSegments.Clear();

            // Points added between the measure and arrange passes are drawn incrementally; the
            // counter was set at measure time, so only those points count as new.
            UpdateNewlyAddedPoints();
            // Drawing is complete, so point changes are handled again.
            SuspendUpdate = false;
        }

        /// <summary>
        /// An empty min-max never requests an axis update; otherwise the axes controller decides,
        /// using the geometry-aware range.
        /// </summary>
        protected override bool IsUpdateRequiredForCurve()
        {
            if (CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }

            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }

        /// <summary>
        /// Returns the data range the axes should show. When geometry size counts, the x range is
        /// widened so the half bars at the first and last points fit in the view; otherwise the
        /// curve's own min-max is returned.
        /// </summary>
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            var xAxis = GetXAxis();
            var yAxis = GetYAxis();
            // A false IsConsiderCurveSizeForAxisCalculation forces false; otherwise the argument
            // is kept.
            considerGeometrySize = !IsConsiderCurveSizeForAxisCalculation ? IsConsiderCurveSizeForAxisCalculation : considerGeometrySize;
            // Hidden curves, zoomed charts and an x axis without auto scale keep the plain range.
            if (!considerGeometrySize || !localStyle.CurveStyle.Visibility || DrawingHandler.IsChartZoomed() || !xAxis.AutoScale)
            {
                return CurveMinMax;
            }

            var updatedMinMaxAxis = new XYMinMaxValues(null);
            // Same empty-range check as in MeasurePassForCurve; an empty curve gets no widening.
            if (updatedMinMaxAxis == CurveMinMax)
            {
                return CurveMinMax;
            }

            // Start from the current axis ranges; the widening below only moves the x limits
            // outward.
            var horizontalMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            var verticalMinMax = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);
            updatedMinMaxAxis.MinimumXValue = horizontalMinMax.MinimumValue;
            updatedMinMaxAxis.MaximumXValue = horizontalMinMax.MaximumValue;
            updatedMinMaxAxis.MinimumYValue = verticalMinMax.MinimumValue;
            updatedMinMaxAxis.MaximumYValue = verticalMinMax.MaximumValue;

            // Same overlap test as IsCurveInDrawingRegion; a curve fully outside the view keeps
            // its own range.
            var isChartViewInCurveRegion = true;
            if (CurveMinMax.MaximumYValue < verticalMinMax.MinimumValue
                || CurveMinMax.MinimumYValue > verticalMinMax.MaximumValue)
            {
                isChartViewInCurveRegion = false;
            }

            if (CurveMinMax.MaximumXValue < horizontalMinMax.MinimumValue
                || CurveMinMax.MinimumXValue > horizontalMinMax.MaximumValue)
            {
                isChartViewInCurveRegion = false;
            }

            if (!isChartViewInCurveRegion)
            {
                return CurveMinMax;
            }

            // chartViewInDpiMax holds the screen position of the view's x minimum, and
            // chartViewInDpiMin holds that of its maximum.
            double chartViewInDpiMax = xAxis.ConvertToDpiValue(horizontalMinMax.MinimumValue, XAxisUnitName.CategoryName);
            double chartViewInDpiMin = xAxis.ConvertToDpiValue(horizontalMinMax.MaximumValue, XAxisUnitName.CategoryName);

            // At least two points are needed to know the spacing; with one point the plain range
            // is returned.
            if (CurvePoints.Count > 1)
            {
                double firstRealValue = CurvePoints[0].X;
                double secondRealVaue = CurvePoints[1].X;

                double prevToLastRealValue = CurvePoints[CurvePoints.Count - 2].X;
                double lastRealValue = CurvePoints[CurvePoints.Count - 1].X;

                var curveMinInDpi = xAxis.ConvertToDpiValue(firstRealValue, XAxisUnitName.CategoryName);
                var secondMinInDpi = xAxis.ConvertToDpiValue(secondRealVaue, XAxisUnitName.CategoryName);
                // Half the screen gap between the first two points, capped at half the maximum bar
                // width, is how far the first bar reaches left of its point.
                double inDpiDifference = (secondMinInDpi - curveMinInDpi) / 2;
                inDpiDifference = Math.Min(inDpiDifference, MaxBarWidth / 2);

                // Extra screen space needed on the left. Example: first point at 100 and second at
                // 140 give a half gap of 20; with the view edge at 90 the bar starts at 80, so |20
                // - (100 - 90)| = 10 more units are requested. If the bar starts right of the
                // edge, none is needed.
                double geometryRequiredLessWidth = (curveMinInDpi - inDpiDifference) > chartViewInDpiMax ? 0 : Math.Abs(inDpiDifference - (curveMinInDpi - chartViewInDpiMax));

                var curveMaxInDpi = xAxis.ConvertToDpiValue(prevToLastRealValue, XAxisUnitName.CategoryName);
                var secondMaxInDpi = xAxis.ConvertToDpiValue(lastRealValue, XAxisUnitName.CategoryName);
                double inDpiDifferenceMax = (secondMaxInDpi - curveMaxInDpi) / 2;
                inDpiDifferenceMax = Math.Min(inDpiDifferenceMax, MaxBarWidth / 2);

                // Same on the right with the last two points: last at 500 and previous at 460 give
                // 20; with the view edge at 510 the bar ends at 520, so |20 - (510 - 500)| = 10.
                double geometryRequiredMoreWidthSize = (secondMaxInDpi + inDpiDifferenceMax) > chartViewInDpiMin
                                                           ? Math.Abs(inDpiDifferenceMax - (chartViewInDpiMin - secondMaxInDpi)) : 0;

                // The axis turns the extra screen space into data limits; Min and Max make sure
                // the range only grows.
                var axisMinMaxValues = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(geometryRequiredLessWidth, geometryRequiredMoreWidthSize, XAxisUnitName.CategoryName);
                updatedMinMaxAxis.MinimumXValue = Math.Min(axisMinMaxValues.MinimumValue, updatedMinMaxAxis.MinimumXValue);
                updatedMinMaxAxis.MaximumXValue = Math.Max(axisMinMaxValues.MaximumValue, updatedMinMaxAxis.MaximumXValue);

                // Side effect: BarWidth is set from the gap between the last two points and
                // clamped by its setter.
                BarWidth = secondMaxInDpi - curveMaxInDpi;

                return updatedMinMaxAxis;
            }

            return CurveMinMax;
        }

        /// <summary>
        /// True when the curve's data range overlaps both visible axis ranges; touching at an edge
        /// still counts.
        /// </summary>
        protected override bool IsCurveInDrawingRegion()
        {
            var xAxisInformation = GetXAxis();
            var yAxisInformation = GetYAxis();
            bool isChartViewInCurveRegion = true;

            var horizontalMinMax = xAxisInformation.GetAxisMinMax(XAxisUnitName.CategoryName);
            var verticalMinMax = yAxisInformation.GetAxisMinMax(YAxisUnitName.CategoryName);

            if (CurveMinMax.MaximumYValue < verticalMinMax.MinimumValue
                || CurveMinMax.MinimumYValue > verticalMinMax.MaximumValue)
            {
                isChartViewInCurveRegion = false;
            }

            if (CurveMinMax.MaximumXValue < horizontalMinMax.MinimumValue
                || CurveMinMax.MinimumXValue > horizontalMinMax.MaximumValue)
            {
                isChartViewInCurveRegion = false;
            }

            // Out of view, SuspendUpdate is cleared, since it would otherwise make
            // CurvePointsCollectionChanged ignore changes.
            if (!isChartViewInCurveRegion)
            {
                SuspendUpdate = false;
            }

            return isChartViewInCurveRegion;
        }

        /// <summary>
        /// Legend icon: two bars drawn with the style's brush and pen, only when a legend graphic
        /// exists and the curve is visible.
        /// </summary>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            var legendVisuals = new List<DrawingVisual>();
            if (Legend.Graphics != null)
            {
                var Height = LegendGraphicsSize.Height;
                var width = LegendGraphicsSize.Width;
                if (localStyle.CurveStyle.Visibility)
                {
                    var dr = new DrawingVisual();
                    var drawingContext = dr.RenderOpen();
                    // For a 20 by 16 icon, the first bar spans (5,0)-(10,12) and the second,
                    // shorter one spans (10,4)-(15,12); both end at three quarters of the height.
                    drawingContext.DrawRectangle(localStyle.CurveStyle.Brush, localStyle.CurveStyle.Pen,
                                             new Rect(new Point(width / 4, 0), new Point(width / 2, Height * 0.75)));
                    drawingContext.DrawRectangle(localStyle.CurveStyle.Brush, localStyle.CurveStyle.Pen,
                                             new Rect(new Point(width / 2, Height / 4), new Point(width * 0.75, Height * 0.75)));
                    drawingContext.Close();
                    legendVisuals.Add(dr);
                }
            }

            return legendVisuals;
        }

        internal override void ApplySelectionTemplate()
        {
        }

        internal override void ApplyUnselectionTemplate()
        {
        }

        /// <summary>
        /// Highlight outranks selection; when highlight ends, the style falls back to Selected or
        /// Default.
        /// </summary>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            localStyle = isHighlighted ? GetStyleInitialized(ElementStyleState.Highlighted) : GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight still wins while selected; deselecting returns to Default unless
            // highlighted.
            localStyle = isSelected ? GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Selected) : GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Builds the trio for one state from the three style sets; any other state uses the
        /// defaults.
        /// </summary>
        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            switch (styleTypes)
            {
                case ElementStyleState.Default:
                    return new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
                case ElementStyleState.Highlighted:
                    return new InternalStyle(curveStyles.HighlightStyle, markerStyles.HighlightStyle, labelStyles.HighlightStyle);
                case ElementStyleState.Selected:
                    return new InternalStyle(curveStyles.SelectionStyle, markerStyles.SelectionStyle, labelStyles.SelectionStyle);
                default:
                    return new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
            }
        }

        /// <summary>
        /// Hiding writes Visibility into the curve style object held by localStyle and mirrors it
        /// to the legend.
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            localStyle.CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                Legend.Visibility = localStyle.CurveStyle.Visibility;
            }
        }

        /// <summary>
        /// Incremental drawing for added points. Returns true only when the axis range must change,
        /// leaving drawing to a full chart redraw; otherwise it appends visuals itself and returns
        /// false.
        /// </summary>
        private bool UpdateNewlyAddedPoints()
        {
            var chartNeedUpdate = DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
            if (chartNeedUpdate)
            {
                return true;
            }

            IList<Point> newlyAddedPoints = new List<Point>();
            // Starts one point before the new ones, so the last point already drawn is drawn again
            // with them. Example: counter 5 and count 8 give indices 4 to 7, four points.
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                for (var i = LastMeasurePassCounter - 1; i < CurvePoints.Count; i++)
                {
                    newlyAddedPoints.Add(CurvePoints[i]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (var point in CurvePoints)
                {
                    newlyAddedPoints.Add(point);
                }
            }

            if (newlyAddedPoints.Count <= 0)
            {
                return false;
            }

            var segmentedNewlyAddedpoints = GetLineSegments(newlyAddedPoints);
            // The counter advances only after new points are found, so repeated calls with no
            // additions do nothing.
            LastMeasurePassCounter = CurvePoints.Count;

            // Bars here use the stored barWidth; this path does not recompute it.
            var dpiConvertedSegmentedNewlyAddedpoints = segmentedNewlyAddedpoints.Select(ConvertToReduceDpiPoints).ToList();
            if (localStyle.CurveStyle.Visibility)
            {
                var points = dpiConvertedSegmentedNewlyAddedpoints.Cast<List<Point>>().SelectMany(listPoints => listPoints, (listPoints, pt) => pt).ToList();

                Children.Add(BarCurveGeometry.GetBarGeometryVisual(GetRectsForBarPoints(points), (BarStyle)localStyle.CurveStyle));

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    // When the previous batch held a single point, that point opens this batch, so
                    // its old marker is removed to avoid drawing it twice; batches of 1000 or more
                    // skip this.
                    if (newlyAddedPoints.Count < 1000 && lastNewlyAddedCount == 1 && Children.Contains(lastMarkerVisual))
                    {
                        Children.Remove(lastMarkerVisual);
                    }

                    var markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    lastMarkerVisual = markerGeometry.GetGeometryVisual(dpiConvertedSegmentedNewlyAddedpoints, localStyle.MarkerStyle);
                    Children.Add(lastMarkerVisual);
                }

                if (localStyle.Label.Visibility)
                {
                    // Same removal for the previous single point's label.
                    if (newlyAddedPoints.Count < 1000 && lastNewlyAddedCount == 1 && Children.Contains(lastLabelVisual))
                    {
                        Children.Remove(lastLabelVisual);
                    }

                    // Labels here use the real segmented points rather than values converted back
                    // from the screen.
                    lastLabelVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, dpiConvertedSegmentedNewlyAddedpoints, GetStringForSegmentedList(segmentedNewlyAddedpoints));
                    Children.Add(lastLabelVisual);
                }

                // Recorded only while the curve is visible.
                lastNewlyAddedCount = newlyAddedPoints.Count;
            }

            // A pending redraw, or 1000 or more child visuals built up by repeated batches,
            // triggers Redraw.
            if (RedrawPending || VisualChildrenCount >= 1000)
            {
                Redraw();
            }

            return false;
        }

        /// <summary>
        /// Sets BarWidth from screen points; the setter clamps the result to [minBarWidth,
        /// MaxBarWidth].
        /// </summary>
        private void UpdateBarWidth(IList<Point> points)
        {
            if (points.Count > 1)
            {
                // Only the gap between the first two points is used, so every bar shares that
                // width.
                BarWidth = points[1].X - points[0].X;
                if (BarWidth < 0)
                {
                    LoggerProvider.Logger.Error("Bar Width should not negative");
                    throw new ArgumentException("Bar Width should not negative");
                }
            }
            else
            {
                // With a single point the width is a share of the x axis space. Example: 400 units
                // of space at 25 percent gives 100.
                var xAxisInformation = DrawingHandler.ChartAxesController.GetXAxisInformation(XAxisUnitName.UnitName, XAxisUnitName.PlacementPosition);
                BarWidth = (xAxisInformation.GetAvailabelSpace(XAxisUnitName.CategoryName) * singleBarPercentageWidth) / 100;
            }
        }

        /// <summary>
        /// One rectangle per screen point, centered on its X and running from its Y to a baseline.
        /// </summary>
        private IList<Rect> GetRectsForBarPoints(IEnumerable<Point> points)
        {
            IList<Rect> rects = new List<Rect>();
            var yAxisInformation = DrawingHandler.ChartAxesController.GetYAxisInformation(YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);

            var verticalMinMax = yAxisInformation.GetAxisMinMax(YAxisUnitName.CategoryName);
            foreach (var pt in points)
            {
                var topleft = new Point(pt.X - (barWidth / 2), pt.Y);
                Point bottomright;

                // The baseline is the y axis minimum when the visible range lies entirely on one
                // side of zero, else the zero line. Example: a range of 5 to 50 uses 5, a range of
                // -10 to 50 uses 0.
                if (verticalMinMax.MinimumValue >= 0 || verticalMinMax.MaximumValue <= 0)
                {
                    bottomright = new Point(pt.X + (barWidth / 2), yAxisInformation.ConvertToDpiValue(verticalMinMax.MinimumValue, YAxisUnitName.CategoryName));
                }
                else
                {
                    bottomright = new Point(pt.X + (barWidth / 2), yAxisInformation.ConvertToDpiValue(0, YAxisUnitName.CategoryName));
                }

                // A Rect built from two points spans them in any order, so bars below the baseline
                // still get a positive size.
                rects.Add(new Rect(topleft, bottomright));
            }

            return rects;
        }

        /// <summary>
        /// Any change in the three style sets rebuilds localStyle as Selected or Default, then
        /// redraws the curve and legend; nothing happens before the curve is in a chart.
        /// </summary>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (ChartControl == null)
            {
                return;
            }

            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> listPoints)
        {
            // One list of label strings per segment, in point order.
            return listPoints.Cast<List<Point>>().Select(tmpPoints => tmpPoints.Select(GetStringForPoint)
                                       .ToList()).Cast<IList<string>>().ToList();
        }

        /// <summary>
        /// Each coordinate is formatted with the current culture and a format chosen by
        /// CurveUtility, then the two are joined with a spaced comma.
        /// </summary>
        private static string GetStringForPoint(Point pt)
        {
            var format1 = CurveUtility.GetLabelFormat(pt.X, 3);
            var format2 = CurveUtility.GetLabelFormat(pt.Y, 3);
            var val1 = pt.X.ToString(format1, CultureInfo.CurrentCulture);
            var val2 = pt.Y.ToString(format2, CultureInfo.CurrentCulture);

            return val1 + " , " + val2;
        }

        /// <summary>
        /// Segmenting is delegated to the axes controller for this curve's axis pair.
        /// </summary>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }

        /// <summary>
        /// Conversion to screen points uses the controller's bar-specific method.
        /// </summary>
        private IList<Point> ConvertToReduceDpiPoints(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.ConvertToReducedDPIPointsForBar(pts, XAxisUnitName, YAxisUnitName);
        }

        /// <summary>
        /// Maps screen points back to data values per segment, for label text in the arrange pass.
        /// </summary>
        private IEnumerable<IList<Point>> GetOrignalPointsFromDpiPoints(IEnumerable<IList<Point>> listDpiPoints)
        {
            var xAxis = GetXAxis();
            var yAxis = GetYAxis();

            return listDpiPoints.Cast<List<Point>>().Select(tmpPoints => tmpPoints.Select(pt => new { pt, x = xAxis.ConvertDPItoRealValue(pt.X, XAxisUnitName.CategoryName) })
                                                                                    .Select(d => new { d, y = yAxis.ConvertDPItoRealValue(d.pt.Y, YAxisUnitName.CategoryName) })
                                                                                          .Select(d => new Point(d.d.x, d.y)).ToList()).Cast<IList<Point>>().ToList();
        }

        #endregion Private Methods

        /// <summary>
        /// Immutable trio of styles; a new value replaces localStyle instead of editing its fields.
        /// </summary>
        private struct InternalStyle
        {
            private readonly LabelStyle label;

            private readonly PointStyle markerStyle;

            private readonly IElementStyle curveStyle;

            public InternalStyle(IElementStyle curveStyle, PointStyle markerStyle, LabelStyle label) : this()
            {
                this.curveStyle = curveStyle;
                this.markerStyle = markerStyle;
                this.label = label;
            }

            #region Public Properties

            public IElementStyle CurveStyle => curveStyle;

            public PointStyle MarkerStyle => markerStyle;

            public LabelStyle Label => label;

            #endregion Public Properties
        }
    }
}
