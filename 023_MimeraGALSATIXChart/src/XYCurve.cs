/*
 * XYCurve draws a data series on the chart's front canvas as a line, point markers and point
 * labels. The chart drives it in two steps: MeasurePassForCurve splits the points into segments,
 * converts them to device units, thins them, clips them to the canvas and stores them in
 * DpiConvertedSegments, and ArrangePassForCurve then rebuilds the child visuals from those
 * segments and clears them. When points are added, CurvePointsCollectionChanged takes a shorter
 * path through UpdateNewlyAddedPoints, which draws only the tail added since the last measure pass
 * unless the axes need rescaling. The three style collections raise PropertyChanged, and each
 * change builds a new InternalStyle snapshot for the current state and redraws. For auto-scaled
 * axes, GetMinMaxForCurve can widen the reported range so that markers and labels at the curve's
 * extremes still fit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    using Mimera.GALSATIX.Chart.PointLabels;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    ///  Represents a curve resulting from plotting of data.
    /// </summary>
    public sealed class XYCurve : CurveBase
    {
        /// <summary>
        /// These are the visuals drawn by the latest incremental update. A later batch of under
        /// 1000 points removes and replaces them. A batch of 1000 or more leaves them in Children
        /// and sets these references to null.
        /// </summary>
        private DrawingVisual lastLabelVisual;
        private DrawingVisual lastLineDrawingVisual;
        private DrawingVisual lastMarkerVisual;

        /// <summary>
        /// Snapshot of the line, marker and label styles for the current state (default, selected
        /// or highlighted). Every drawing path reads styles through it. The snapshot itself is
        /// replaced rather than edited, but the label margin and the curve visibility are written
        /// into the style objects it refers to.
        /// </summary>
        private InternalStyle localStyle;

        /// <summary>
        ///  lineStyle
        /// </summary>
        private LineStyles curveStyles;

        /// <summary>
        /// Label styles for each state; its PropertyChanged triggers a restyle and redraw.
        /// </summary>
        private LabelStyles labelStyles;

        /// <summary>
        /// Marker styles for each state; its PropertyChanged triggers a restyle and redraw.
        /// </summary>
        private PointStyles markerStyles;

        /// <summary>
        /// Setting a different collection moves the PropertyChanged subscription from the old
        /// collection to the new one and applies the new styles at once. Setting null only
        /// unsubscribes, with no restyle.
        /// </summary>
        public LineStyles CurveStyles
        {
            get
            {
                return curveStyles;
            }

            set
            {
                // Setting the same instance again returns here, so the handler is not subscribed
                // twice and no redraw is done.
                if (ReferenceEquals(curveStyles, value))
                {
                    return;
                }

                if (curveStyles != null)
                {
                    curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
                }

                curveStyles = value;

                if (curveStyles != null)
                {
                    curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                    // Applies the new styles right away; CurveVisualPropertyChanged does nothing
                    // until a ChartControl is present.
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Works like CurveStyles, but for the marker styles of each state.
        /// </summary>
        public PointStyles MarkerStyles
        {
            get
            {
                return markerStyles;
            }

            set
            {
                if (ReferenceEquals(markerStyles, value))
                {
                    return;
                }

                if (markerStyles != null)
                {
                    markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
                }

                markerStyles = value;
                if (markerStyles != null)
                {
                    markerStyles.PropertyChanged += CurveVisualPropertyChanged;
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Works like CurveStyles, but for the label styles of each state.
        /// </summary>
        public LabelStyles LabelStyles
        {
            get
            {
                return labelStyles;
            }

            set
            {
                if (ReferenceEquals(labelStyles, value))
                {
                    return;
                }

                if (labelStyles != null)
                {
                    labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
                }

                labelStyles = value;

                if (labelStyles != null)
                {
                    labelStyles.PropertyChanged += CurveVisualPropertyChanged;
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets the curve style currently in use.</summary>
        internal override IElementStyle CurrentCurveStyle
        {
            get
            {
                // Reads through the snapshot, so the result follows the current selection or
                // highlight state.
                return localStyle.CurveStyle;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XYCurve"/> class.
        /// </summary>
        /// <param name="unitNameX">x axis name</param>
        /// <param name="unitNameY">y axis name</param>
        public XYCurve(string unitNameX, string unitNameY) : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Overload taking AxisUnitName values instead of plain strings; it shares the same
        /// initialization.
        /// </summary>
        public XYCurve(AxisUnitName unitNameX, AxisUnitName unitNameY)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Provides the common initialization among various constructors.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            CanUpdateAxisMinMax = true;

            // to initialize CurveStyleS_DefaultStyle
            curveStyles = new LineStyles();
            // The fields are assigned directly instead of through the properties, so nothing is
            // subscribed and nothing is redrawn during construction; OnCurveAttached adds the
            // subscriptions.
            markerStyles = new PointStyles();
            labelStyles = new LabelStyles();

            // A new curve starts with the default-state styles.
            localStyle = new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);

            // This flag is passed to the axes controller's DPI conversion and also gates the extra
            // thinning in ConvertToReduceDpiPoints.
            IsPointReductionEnabled = true;
        }

        /// <summary>
        ///  When curve points item is added removed updates visual.
        /// </summary>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Point changes are ignored while updates are suspended or before the curve is hosted.
            // ArrangePassForCurve and IsCurveInDrawingRegion clear SuspendUpdate.
            if (SuspendUpdate || ChartControl == null)
            {
                return;
            }

            // Additions take the incremental path. When that path reports that the axes must
            // change, the redraw is requested through DrawingHandler rather than for this curve
            // alone. Any other kind of change redraws this curve in full.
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

        /// <summary>
        /// This liner line clipping algorithm. (Used as LLCD line clipping algo is time consuming)
        /// </summary>
        private List<Point> LineClipping(Point startPoint, Point endPoint, Point canvasTopLeft, Point canvasBottomRight)
        {
            // edge order = LEFT, RIGHT, BOTTOM, TOP
            double x1 = startPoint.X;
            double y1 = startPoint.Y;

            double x2 = endPoint.X;
            double y2 = endPoint.Y;

            double xmin = canvasTopLeft.X;
            double ymin = canvasTopLeft.Y;

            double xmax = canvasBottomRight.X;
            double ymax = canvasBottomRight.Y;

            // tmax holds the largest entering parameter and starts at 0, the start point. tmin
            // holds the smallest leaving parameter and starts at 1, the end point. Along the line,
            // P(t) = start + t·(end − start).
            double pLine = 0;
            double qLine = 0;
            double tmax = 0;
            double tmin = 1;

            double t = 0;

            // Each pass tests one canvas edge. pLine is the signed change of the coordinate in the
            // direction that leads out across that edge. qLine is the distance from the start
            // point to the edge, and it is negative when the start lies outside that edge.
            for (int index = 0; index < 4; index++)
            {
                if (index.Equals(0))
                {
                    pLine = -(x2 - x1);
                    qLine = x1 - xmin;
                }

                if (index.Equals(1))
                {
                    pLine = x2 - x1;
                    qLine = xmax - x1;
                }

                if (index.Equals(2))
                {
                    pLine = -(y2 - y1);
                    qLine = y1 - ymin;
                }

                if (index.Equals(3))
                {
                    pLine = y2 - y1;
                    qLine = ymax - y1;
                }

                // A line parallel to this edge (pLine is 0) that starts outside it can never cross
                // into the canvas, so there is nothing to draw.
                if (pLine == 0 && qLine < 0)
                {
                    return null;
                }

                if (pLine != 0)
                {
                    // t is where the line crosses this edge, as a fraction of the way from start
                    // to end. The division is done on qLine narrowed to float. A negative pLine
                    // means the line enters across the edge, which raises the entering bound. A
                    // positive pLine means it leaves, which lowers the leaving bound.
                    t = (float)qLine / pLine;

                    if (pLine < 0)
                    {
                        tmax = Math.Max(t, tmax);
                    }
                    else
                    {
                        tmin = Math.Min(t, tmin);
                    }
                }
            }

            // If the entering bound passes the leaving bound, the segment misses the canvas.
            // Example with canvas 0..100 in both axes, from (-10,50) to (90,50): the left edge
            // gives t = -10/-100 = 0.1, the right edge gives 1.1 (capped at 1), and the Y edges
            // have pLine 0. The result is (0,50) and (90,50).
            if (tmax > tmin)
            {
                return null;
            }
            else
            {
                return new List<Point>() { new Point(x1 + tmax * (x2 - x1), y1 + tmax * (y2 - y1)), new Point(x1 + tmin * (x2 - x1), y1 + tmin * (y2 - y1)) };
            }
        }

        /// <summary>
        /// Trims a device-unit polyline to the rectangle from (0,0) to the front canvas reference
        /// width and height. The list passed in is changed in place and returned. Null is returned
        /// as null, and lists of 0 or 1 points are returned unchanged.
        /// </summary>
        private IList<Point> GetClippedLineSegment(List<Point> lineSegment)
        {
            if (lineSegment != null)
            {
                Point pt1 = new Point();
                Point pt2 = new Point();
                Point topLeft = new Point(0, 0);
                Point bottomRight = new Point(DrawingHandler.FrontCanvasReferenceWidth, DrawingHandler.FrontCanvasReferenceHeight);

                // With three or more points, clipping runs only when the first point lies left of
                // or above the canvas, or the last point lies right of or below it. Each end edge
                // is then clipped going from its inner neighbour outward.
                if (lineSegment.Count >= 3)
                {
                    var firstPoint = lineSegment.FirstOrDefault();
                    var lastPoint = lineSegment.LastOrDefault();

                    // Convert.ToInt32 turns each test into 1 or 0.
                    var isOutsideX = Convert.ToInt32(firstPoint.X < 0 || lastPoint.X > DrawingHandler.FrontCanvasReferenceWidth);
                    var isOutsideY = Convert.ToInt32(firstPoint.Y < 0 || lastPoint.Y > DrawingHandler.FrontCanvasReferenceHeight);
                    if (isOutsideX > 0 || isOutsideY > 0)
                    {
                        // clip starting
                        pt1.X = lineSegment[1].X;
                        pt1.Y = lineSegment[1].Y;
                        pt2.X = lineSegment[0].X;
                        pt2.Y = lineSegment[0].Y;
                        var start = LineClipping(pt1, pt2, topLeft, bottomRight);

                        pt1.X = lineSegment[lineSegment.Count - 1].X;
                        pt1.Y = lineSegment[lineSegment.Count - 1].Y;
                        pt2.X = lineSegment[lineSegment.Count - 2].X;
                        pt2.Y = lineSegment[lineSegment.Count - 2].Y;
                        var end = LineClipping(pt1, pt2, topLeft, bottomRight);
                        // When the first edge reaches the canvas, the list is rebuilt as that
                        // edge's two clipped points followed by the original points from the
                        // second through the second-to-last.
                        if (start != null)
                        {
                            var temp = new List<Point>();
                            for (int i = 1; i < lineSegment.Count - 1; i++)
                            {
                                temp.Add(lineSegment[i]);
                            }

                            lineSegment.Clear();
                            lineSegment.Add(start[0]);
                            lineSegment.Add(start[1]);
                            lineSegment.AddRange(temp);
                            temp = null;
                        }

                        // When the last edge reaches the canvas, its two clipped points (inner end
                        // first) are appended after the rest.
                        if (end != null)
                        {
                            // clip end
                            lineSegment.Add(end[0]);
                            lineSegment.Add(end[1]);
                        }
                    }
                }
                else if (lineSegment.Count == 2)
                {
                    ////clip complete line segment
                    pt1.X = lineSegment[1].X;
                    pt1.Y = lineSegment[1].Y;
                    pt2.X = lineSegment[0].X;
                    pt2.Y = lineSegment[0].Y;
                    var val = LineClipping(pt1, pt2, topLeft, bottomRight);
                    if (val != null)
                    {
                        lineSegment.Clear();
                        lineSegment.Add(val[0]);
                        lineSegment.Add(val[1]);
                    }
                }
            }

            return lineSegment;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Null arguments are ignored, including by the base handler.
            if (e != null)
            {
                base.OnMouseLeftButtonDown(e);

                // Only single clicks count. The click position on the front canvas is converted to
                // data values for the CurveClicked event.
                if (e.ClickCount == 1)
                {
                    if (AxesController != null)
                    {
                        var clickedPoint = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                        var eventArgs = new CurveSelectionChangedEventArgs(this, clickedPoint, true);
                        OnCurveClicked(eventArgs);
                    }

                    // The click is marked handled only when selection or highlighting is on.
                    // Otherwise the routed event keeps travelling to the elements beneath.
                    if ((IsSelectionEnabled || IsHighlightingEnabled || IsHighlightedEnabled))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>Executes when curve is attached to chart.</summary>
        protected override void OnCurveAttached()
        {
            // Subscribes to point changes and to the three style collections; OnCurveDetaching
            // removes these same four handlers.
            PointCollectionChanged += CurvePointsCollectionChanged;
            markerStyles.PropertyChanged += CurveVisualPropertyChanged;
            curveStyles.PropertyChanged += CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += CurveVisualPropertyChanged;
            // Records whether the curve joined a chart that was already zoomed. In that case
            // UpdateNewAxisZoomStack is also called.
            if (Chart != null && Chart.IsChartZoomed)
            {
                IsAddedInZoomState = true;
                UpdateNewAxisZoomStack();
            }
            else
            {
                IsAddedInZoomState = false;
            }
        }

        /// <summary>Executes when curve is detached from chart.</summary>
        protected override void OnCurveDetaching()
        {
            PointCollectionChanged -= CurvePointsCollectionChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
        }

        /// <summary>
        /// Gets minimum maximum geometry considering curve geometry offset.
        /// </summary>
        /// <param name="considerGeometrySize">considerGeometrySize</param>
        /// <returns> returns XYMinMaxValues object for given curve</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            // Returns the data range the axes should cover. It is CurveMinMax unless geometry
            // sizing applies: the flag must be on, markers or labels must be visible, the chart
            // must not be zoomed and at least one axis must auto-scale. In that case the marker
            // and label drawings at the curve's extreme corners are measured in device units, and
            // each auto-scaled axis is widened by however far they overhang its visible range.
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();

            XYMinMaxValues pointMinMax = CurveMinMax;

            GetValidCurveMinMaxValue();
            // IsConsiderCurveSizeForAxisCalculation acts as a master switch. When it is false, the
            // argument is forced to false; otherwise the argument stands.
            considerGeometrySize = !IsConsiderCurveSizeForAxisCalculation ? IsConsiderCurveSizeForAxisCalculation : considerGeometrySize;
            if (considerGeometrySize && (localStyle.MarkerStyle.Visibility || localStyle.Label.Visibility) && !DrawingHandler.IsChartZoomed() && (xAxis.AutoScale || yAxis.AutoScale))
            {
                var xyMinMax = new XYMinMaxValues(null);

                // A range built from null is the value compared against here, in
                // MeasurePassForCurve and in IsUpdateRequiredForCurve. A curve whose range equals
                // it is returned without sizing.
                if (xyMinMax == CurveMinMax)
                {
                    return CurveMinMax;
                }

                PointMinMax visibleMinMaxForAxisX = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
                PointMinMax visibleMinMaxForAxisY = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);

                // The result starts as the visible axis range. A non-auto-scaled axis keeps it. An
                // auto-scaled axis replaces it with the curve's own range, or with a widened range
                // when extra room is needed.
                xyMinMax.MinimumXValue = visibleMinMaxForAxisX.MinimumValue;
                xyMinMax.MaximumXValue = visibleMinMaxForAxisX.MaximumValue;
                xyMinMax.MinimumYValue = visibleMinMaxForAxisY.MinimumValue;
                xyMinMax.MaximumYValue = visibleMinMaxForAxisY.MaximumValue;

                bool inRange = true;

                // if curve is out of axes min max
                if (CurveMinMax.MaximumYValue < visibleMinMaxForAxisY.MinimumValue || CurveMinMax.MinimumYValue > visibleMinMaxForAxisY.MaximumValue)
                {
                    inRange = false;
                }

                if (CurveMinMax.MaximumXValue < visibleMinMaxForAxisX.MinimumValue || CurveMinMax.MinimumXValue > visibleMinMaxForAxisX.MaximumValue)
                {
                    inRange = false;
                }

                if (!inRange)
                {
                    return CurveMinMax;
                }

                // GetMin and Max of Visible Axis In DPi
                double pointXMinInDpi = xAxis.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
                double pointXMaxInDpi = xAxis.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);

                // GetMin and Max of Visible Axis In DPi
                double axisXMinInDpi = xAxis.ConvertToDpiValue(visibleMinMaxForAxisX.MinimumValue, XAxisUnitName.CategoryName);
                double axisXMaxInDpi = xAxis.ConvertToDpiValue(visibleMinMaxForAxisX.MaximumValue, XAxisUnitName.CategoryName);

                // Y axis is down to up, comparing with Graphics Device Co-ordinates, so min max values will be reverse
                // GetMin and Max of Visible Axis In DPi
                double pointYMinInDpi = yAxis.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
                double pointYMaxInDpi = yAxis.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);

                // GetMin and Max of Visible Axis In DPi
                double axisYMinInDpi = yAxis.ConvertToDpiValue(visibleMinMaxForAxisY.MinimumValue, YAxisUnitName.CategoryName);
                double axisYMaxInDpi = yAxis.ConvertToDpiValue(visibleMinMaxForAxisY.MaximumValue, YAxisUnitName.CategoryName);

                // With the reversed Y direction noted above, pointMin pairs the smallest X with
                // the device value of the largest Y, and pointMax does the opposite. In device
                // coordinates they are the top-left and bottom-right corners of the curve's box.
                var pointMin = new Point(pointXMinInDpi, pointYMaxInDpi);
                var pointMax = new Point(pointXMaxInDpi, pointYMinInDpi);
                var pointMinMaxList = new List<Point>() { pointMin, pointMax };

                // The two plain rects receive the combined bounds of the drawings at both corners.
                // The two Max rects keep the largest width and height of a single corner's
                // drawing. A default Rect sits at (0,0) with zero size.
                Rect markerRect = new Rect();
                Rect labelRect = new Rect();

                Rect markerMaxRect = new Rect();
                Rect labelMaxRect = new Rect();

                double minValue = 0;
                double maxValue = 0;

                DrawingVisual visual;
                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    MarkerGeometry markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    // One visual covering both corners gives the combined bounds. Each corner is
                    // then drawn alone to find the largest single marker size.
                    visual = markerGeometry.GetGeometryVisual(pointMinMaxList, localStyle.MarkerStyle);

                    if (visual.Drawing != null)
                    {
                        markerRect = visual.Drawing.Bounds;
                    }

                    foreach (Point point in pointMinMaxList)
                    {
                        visual = markerGeometry.GetGeometryVisual(point, localStyle.MarkerStyle);

                        if (visual.Drawing != null)
                        {
                            markerMaxRect.Width = markerMaxRect.Width < visual.Drawing.Bounds.Width ? visual.Drawing.Bounds.Width : markerMaxRect.Width;
                            markerMaxRect.Height = markerMaxRect.Height < visual.Drawing.Bounds.Height ? visual.Drawing.Bounds.Height : markerMaxRect.Height;
                        }
                    }
                }

                if (localStyle.Label.Visibility)
                {
                    // The two corners are labelled as a single segment. The label text comes from
                    // GetStringForPoint applied to these corner points.
                    var segmentedPoints = new List<IList<Point>>() { pointMinMaxList };
                    IList<IList<string>> labelData = GetStringForSegmentedList(segmentedPoints);
                    visual = PointLabels.LabelGeometry.GetGeometryVisual(localStyle.Label, segmentedPoints, labelData);
                    if (visual.Drawing != null)
                    {
                        labelRect = visual.Drawing.Bounds;
                        foreach (Point point in pointMinMaxList)
                        {
                            visual = PointLabels.LabelGeometry.GetGeometryVisual(localStyle.Label, point, GetStringForPoint(point));
                            if (visual.Drawing != null)
                            {
                                labelMaxRect.Width = labelMaxRect.Width < visual.Drawing.Bounds.Width ? visual.Drawing.Bounds.Width : labelMaxRect.Width;
                                labelMaxRect.Height = labelMaxRect.Height < visual.Drawing.Bounds.Height ? visual.Drawing.Bounds.Height : labelMaxRect.Height;
                            }
                        }
                    }
                }

                // This is the horizontal extent of the marker and label drawings together, in
                // device units.
                minValue = Math.Min(markerRect.Left, labelRect.Left);
                maxValue = Math.Max(markerRect.Right, labelRect.Right);

                // Works out the room needed beyond the axis minimum on the left and beyond the
                // axis maximum on the right. It is skipped when a single drawing is at least as
                // wide as the canvas. Example: the axis spans 0..500 device units and the drawings
                // span -8..505, giving 8 at the minimum end and 5 at the maximum end.
                if (xAxis.AutoScale)
                {
                    double markerLabelYMinNeed = 0;
                    double markerLabelYMaxNeed = 0;

                    if (DrawingHandler.FrontCanvasReferenceWidth > Math.Max(markerMaxRect.Width, labelMaxRect.Width))
                    {
                        if (minValue < axisXMinInDpi)
                        {
                            markerLabelYMinNeed = Math.Abs(axisXMinInDpi - minValue);
                        }

                        if (maxValue > axisXMaxInDpi)
                        {
                            markerLabelYMaxNeed = Math.Abs(maxValue - axisXMaxInDpi);
                        }
                    }

                    if (markerLabelYMinNeed == 0 && markerLabelYMaxNeed == 0)
                    {
                        xyMinMax.MinimumXValue = CurveMinMax.MinimumXValue;
                        xyMinMax.MaximumXValue = CurveMinMax.MaximumXValue;
                    }
                    else
                    {
                        // The axis turns the extra device sizes into a data range. Min and Max
                        // with the visible range mean the result never shrinks below what is
                        // already shown.
                        PointMinMax visibleMinMaxForAxisXGeometrySized = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(markerLabelYMinNeed, markerLabelYMaxNeed, XAxisUnitName.CategoryName);
                        xyMinMax.MinimumXValue = Math.Min(visibleMinMaxForAxisXGeometrySized.MinimumValue, xyMinMax.MinimumXValue);
                        xyMinMax.MaximumXValue = Math.Max(visibleMinMaxForAxisXGeometrySized.MaximumValue, xyMinMax.MaximumXValue);
                    }
                }

                // Because Y device values grow downward, top edges are compared with the device
                // position of the axis maximum and bottom edges with that of the axis minimum. In
                // both calls to GetUpdatedAxisMinMaxForExtraGeometrySize, the first argument is
                // the room needed at the data-minimum end.
                if (yAxis.AutoScale)
                {
                    double markerLabelXMinNeed = 0;
                    double markerLabelXMaxNeed = 0;

                    minValue = Math.Min(markerRect.Top, labelRect.Top);
                    maxValue = Math.Max(markerRect.Bottom, labelRect.Bottom);

                    if (DrawingHandler.FrontCanvasReferenceHeight > Math.Max(markerMaxRect.Height, labelMaxRect.Height))
                    {
                        if (minValue < axisYMaxInDpi)
                        {
                            markerLabelXMinNeed = Math.Abs(axisYMaxInDpi - minValue);
                        }

                        if (maxValue > axisYMinInDpi)
                        {
                            markerLabelXMaxNeed = Math.Abs(maxValue - axisYMinInDpi);
                        }
                    }

                    if (markerLabelXMaxNeed == 0 && markerLabelXMinNeed == 0)
                    {
                        xyMinMax.MinimumYValue = CurveMinMax.MinimumYValue;
                        xyMinMax.MaximumYValue = CurveMinMax.MaximumYValue;
                    }
                    else
                    {
                        PointMinMax visibleMinMaxForAxisYGeometrySized = yAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(markerLabelXMaxNeed, markerLabelXMinNeed, YAxisUnitName.CategoryName);
                        xyMinMax.MinimumYValue = Math.Min(visibleMinMaxForAxisYGeometrySized.MinimumValue, xyMinMax.MinimumYValue);
                        xyMinMax.MaximumYValue = Math.Max(visibleMinMaxForAxisYGeometrySized.MaximumValue, xyMinMax.MaximumYValue);
                    }
                }

                return xyMinMax;
            }

            return CurveMinMax;
        }

        /// <summary>Executes Measure pass.</summary>
        protected override void MeasurePassForCurve()
        {
            // Records how many points this full pass covered. UpdateNewlyAddedPoints later draws
            // from this index onward.
            LastMeasurePassCounter = CurvePoints.Count;
            // Cleared first, so an early return leaves no stale segments for ArrangePassForCurve.
            // When the line is hidden, markers and labels are skipped as well.
            DpiConvertedSegments.Clear();
            if (CurvePoints.Count == 0 ||
                !localStyle.CurveStyle.Visibility ||
                CurveMinMax == new XYMinMaxValues(null) ||
                !IsCurveInDrawingRegion())
            {
                return;
            }

            // The margin is written into the current label style object before the segments are
            // built.
            localStyle.Label.Margin = GetMarginForLabel();

            IList<IList<Point>> listPointsAsSegments;

            // CurvePoints is read under its own lock, the one AddPoint takes, while it is being
            // split into segments.
            lock (CurvePoints)
            {
                listPointsAsSegments = GetLineSegments(CurvePoints);
            }

            foreach (var segmentPoints in listPointsAsSegments)
            {
                // Each segment is converted to device units and thinned, then clipped. ToList
                // gives GetClippedLineSegment its own list to rewrite, separate from the converted
                // points.
                IList<Point> n_reducedDashPoints = ConvertToReduceDpiPoints(segmentPoints);

                var items = GetClippedLineSegment(n_reducedDashPoints.ToList());
                DpiConvertedSegments.Add(items);
            }
        }

        /// <summary>Executes Arrange pass.</summary>
        protected override void ArrangePassForCurve()
        {
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }

            // Every arrange pass rebuilds the children from scratch, which also drops the visuals
            // left by incremental updates.
            Children.Clear();

            // This is a direct cast, so a curve style that is not a LineStyle throws here, while a
            // null style ends the pass.
            var lineStyle = (LineStyle)localStyle.CurveStyle;

            if (lineStyle == null)
            {
                return;
            }

            if (DpiConvertedSegments.Count != 0 && localStyle.CurveStyle.Visibility)
            {
                // For dashed lines, a solid transparent stroke of the same thickness is drawn
                // first, using the line's fill settings. A transparent stroke still takes part in
                // WPF hit testing, so the gaps between dashes register mouse hits.
                if (!Equals(localStyle.CurveStyle.Pen.DashStyle, DashStyles.Solid))
                {
                    var backgroundStyle = new LineStyle()
                    {
                        Brush = lineStyle.Brush,
                        IsClosed = lineStyle.IsClosed,
                        IsFilled = lineStyle.IsFilled,
                        Visibility = lineStyle.Visibility,
                    };
                    var pen = new Pen()
                    {
                        Brush = Brushes.Transparent,
                        DashStyle = DashStyles.Solid,
                        Thickness = localStyle.CurveStyle.Pen.Thickness,
                    };
                    backgroundStyle.Pen = pen;

                    var backGroundVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(DpiConvertedSegments, backgroundStyle, 0);
                    Children.Add(backGroundVisual);
                }

                DrawingVisual lineGeometryVisual;
                if (HitArea == 0)
                {
                    lineGeometryVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(DpiConvertedSegments, lineStyle, 0);
                }
                else
                {
                    lineGeometryVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(DpiConvertedSegments, lineStyle, HitArea);
                }

                Children.Add(lineGeometryVisual);

                if (localStyle.Label.Visibility)
                {
                    // Label text uses data values recovered from the clipped device points, so
                    // points created by clipping get their interpolated values.
                    Children.Add(PointLabels.LabelGeometry.GetGeometryVisual(localStyle.Label, DpiConvertedSegments, GetStringForSegmentedList(GetOrignalPointsFromDpiPoints(DpiConvertedSegments))));
                }

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    MarkerGeometry markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    Children.Add(markerGeometry.GetGeometryVisual(DpiConvertedSegments, localStyle.MarkerStyle));
                }
            }

            // The segments have been used up. UpdateNewlyAddedPoints then catches up on points
            // added since the measure pass, and releasing SuspendUpdate lets
            // CurvePointsCollectionChanged react again.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            SuspendUpdate = false;
        }

        /// <summary>Calculates whether forced redraw is necessary.</summary>
        /// <returns>true if update required; false otherwise</returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            // A curve with no range never forces an update. Otherwise the geometry-sized range is
            // handed to the axes controller to decide.
            if (CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }

            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }

        /// <summary>Check If Curve is possible to show in current axes window</summary>
        /// <returns>true if the curve lies within the visible axes range; false otherwise</returns>
        protected override bool IsCurveInDrawingRegion()
        {
            var xAxis = GetXAxis();
            var yAxis = GetYAxis();

            // Returns false when the curve's box lies entirely beyond one side of the visible
            // window on either axis; touching an edge still counts as inside. Example: visible X
            // is 0..10 and the curve's X is 12..20, giving false.
            bool status = true;
            var visibleMinMaxForAxisX = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            var visibleMinMaxForAxisY = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);

            if (CurveMinMax.MaximumYValue < visibleMinMaxForAxisY.MinimumValue || CurveMinMax.MinimumYValue > visibleMinMaxForAxisY.MaximumValue)
            {
                status = false;
            }

            if (CurveMinMax.MaximumXValue < visibleMinMaxForAxisX.MinimumValue || CurveMinMax.MinimumXValue > visibleMinMaxForAxisX.MaximumValue)
            {
                status = false;
            }

            // SuspendUpdate is released here too, so point changes are handled again even though
            // nothing is drawn.
            if (!status)
            {
                SuspendUpdate = false;
            }

            return status;
        }

        /// <summary>
        /// Gets the graphics for legend.
        /// </summary>
        /// <returns>The graphics for legend.</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            var drawings = new List<DrawingVisual>();

            // When the legend has no Graphics, an empty list is returned.
            if (Legend.Graphics != null)
            {
                if (localStyle.CurveStyle.Visibility)
                {
                    List<Point> pointList;
                    // Draws a horizontal line across the legend box, raised by half the pen
                    // thickness. Example: height 20 and thickness 2 give y = 10 − 1 = 9.
                    pointList = new List<Point>()
                    {
                        new Point(0, LegendGraphicsSize.Height / 2 - localStyle.CurveStyle.Pen.Thickness / 2),
                        new Point(LegendGraphicsSize.Width, LegendGraphicsSize.Height / 2 - localStyle.CurveStyle.Pen.Thickness / 2),
                    };

                    drawings.Add(LineCurveGeometry.GetLineGeometryVisual(pointList, (LineStyle)localStyle.CurveStyle, 0));
                }

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    // for legend graphics single symbol would be visible, hence passing only single point.
                    MarkerGeometry markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    drawings.Add(markerGeometry.GetGeometryVisual(
                        new Point(LegendGraphicsSize.Width / 2, LegendGraphicsSize.Height / 2), localStyle.MarkerStyle));
                }
            }

            return drawings;
        }

        /// <summary>Applies the re selection template.</summary>
        internal override void ApplySelectionTemplate()
        {
        }

        /// <summary>Applies the unselection template.</summary>
        internal override void ApplyUnselectionTemplate()
        {
        }

        /// <summary>Handles visibility of curve.</summary>
        /// <param name="isSelected">The is selected.</param>
        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight wins over selection: a selected and highlighted curve uses the highlight
            // styles, and an unselected one falls back to highlight or default.
            localStyle = isSelected ? GetStyleInitialized(!IsHiglighted ? ElementStyleState.Selected : ElementStyleState.Highlighted) : GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>Customization on highlight.</summary>
        /// <param name="isHighlighted">The is highlighted.</param>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            // Applies the same precedence from the highlight side: leaving highlight returns to
            // selected or default.
            localStyle = isHighlighted ? GetStyleInitialized(ElementStyleState.Highlighted) : GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Method to change the curve visibility based on IsHidden.
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            // The flag is written into the style object that the current snapshot points at, which
            // is the one CurveStyles holds for the active state. No redraw is started here.
            localStyle.CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                Legend.Visibility = localStyle.CurveStyle.Visibility;
            }
        }

        /// <summary>
        /// This method responsible to update only the newly added points.
        /// </summary>
        /// <returns>returns boolean to tell that other curves need to be updated or not</returns>
        private bool UpdateNewlyAddedPoints()
        {
            // If the new range forces the axes to change, nothing is drawn here. Returning true
            // tells the caller to redraw the chart.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }

            IList<Point> updatedPoints = new List<Point>();
            // Collects the points since the last measure pass, starting one earlier so the new
            // line joins the part already drawn. Example: counter 50 and 53 points give indices
            // 49..52. A counter of 0 takes all the points; a counter equal to or above Count takes
            // none.
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                for (int counter = LastMeasurePassCounter - 1; counter < CurvePoints.Count; counter++)
                {
                    updatedPoints.Add(CurvePoints[counter]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (var item in CurvePoints)
                {
                    updatedPoints.Add(item);
                }
            }

            if (updatedPoints.Count <= 0)
            {
                return false;
            }

            IList<IList<Point>> segmentsOfPoints;

            segmentsOfPoints = GetLineSegments(updatedPoints);

            // A batch of 1000 or more points is frozen. The counter moves to the end, so later
            // batches start after it, and its visuals stay in Children.
            if (updatedPoints.Count >= 1000)
            {
                LastMeasurePassCounter = CurvePoints.Count;
            }

            // Unlike the measure pass, these segments are converted and thinned but not clipped to
            // the canvas.
            var listPointsAsSegments = segmentsOfPoints.Cast<List<Point>>().Select(segmentPoints => { return ConvertToReduceDpiPoints(segmentPoints); }).ToList();

            // Markers and labels sit inside this check, so they are drawn incrementally only while
            // the line is visible.
            if (localStyle.CurveStyle.Visibility)
            {
                // For smaller batches the counter did not move, so this batch redraws the earlier
                // tail plus the new points and replaces the previous piece.
                if (updatedPoints.Count < 1000 && Children.Contains(lastLineDrawingVisual))
                {
                    Children.Remove(lastLineDrawingVisual);
                }

                lastLineDrawingVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(listPointsAsSegments, (LineStyle)localStyle.CurveStyle, 0);

                Children.Add(lastLineDrawingVisual);

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    if (updatedPoints.Count < 1000 && Children.Contains(lastMarkerVisual))
                    {
                        Children.Remove(lastMarkerVisual);
                    }

                    MarkerGeometry markerGeometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    lastMarkerVisual = markerGeometry.GetGeometryVisual(listPointsAsSegments, localStyle.MarkerStyle);

                    Children.Add(lastMarkerVisual);
                }

                if (localStyle.Label.Visibility)
                {
                    if (updatedPoints.Count < 1000 && Children.Contains(lastLabelVisual))
                    {
                        Children.Remove(lastLabelVisual);
                    }

                    lastLabelVisual = PointLabels.LabelGeometry.GetGeometryVisual(localStyle.Label, listPointsAsSegments, GetStringForSegmentedList(segmentsOfPoints));

                    Children.Add(lastLabelVisual);
                }

                // A frozen piece's visuals are not replaced by the next batch.
                if (updatedPoints.Count >= 1000)
                {
                    lastLineDrawingVisual = null;
                    lastMarkerVisual = null;
                    lastLabelVisual = null;
                }
            }

            // A full Redraw is requested when one is already pending or when 200 or more child
            // visuals have built up.
            if (RedrawPending || VisualChildrenCount >= 200)
            {
                Redraw();
            }

            return false; // no need to update other curves
        }

        /// <summary>
        /// Gets the margin for label.
        /// </summary>
        /// <returns>margin for label.</returns>
        private Thickness GetMarginForLabel()
        {
            // The margin is half the marker size plus 10 on each side. Example: an 8×6 marker
            // gives 14 left and right, and 13 top and bottom.
            var uniformMargin = new Thickness()
            {
                Left = (localStyle.MarkerStyle.Size.Width / 2) + 10,
            };
            uniformMargin.Right = uniformMargin.Left;

            uniformMargin.Top = (localStyle.MarkerStyle.Size.Height / 2) + 10;
            uniformMargin.Bottom = uniformMargin.Top;
            return uniformMargin;
        }

        /// <summary>
        /// Gets the orignal points from dpi points.
        /// Clipping is done on Dpi converted method.
        /// </summary>
        /// <param name="listDpiPoints">The list dpi points.</param>
        /// <returns>returns orignal segmented points.</returns>
        private IEnumerable<IList<Point>> GetOrignalPointsFromDpiPoints(IEnumerable<IList<Point>> listDpiPoints)
        {
            // Each device point is mapped back to data values through the axes, keeping the
            // segment nesting. The Cast expects each inner list to be a List<Point>.
            var xAxis = GetXAxis();
            var yAxis = GetYAxis();

            return listDpiPoints.Cast<List<Point>>().Select(tmpPoints => tmpPoints.Select(pt => new { pt, x = xAxis.ConvertDPItoRealValue(pt.X, XAxisUnitName.CategoryName) })
                                                    .Select(d => new { d, y = yAxis.ConvertDPItoRealValue(d.pt.Y, YAxisUnitName.CategoryName) })
                                                    .Select(d => new Point(d.d.x, d.y)).ToList()).Cast<IList<Point>>().ToList();
        }

        /// <summary>
        /// This method takes the points collection of an segmented curve and converts it to a collection of collection of strings for labelling.
        /// </summary>
        /// <param name="listPoints">List of lists of points</param>
        /// <returns>List of lists of strings</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> listPoints)
        {
            // Produces one label per point, nested like the input. Inner lists must be List<Point>
            // for the Cast to succeed.
            return listPoints.Cast<List<Point>>().Select(tmpPoints => tmpPoints.Select(GetStringForPoint).ToList()).Cast<IList<string>>().ToList();
        }

        /// <summary>
        /// Get string value for given point. Used during labelling
        /// </summary>
        /// <param name="pt">point data</param>
        /// <returns>normalised string value</returns>
        private static string GetStringForPoint(Point pt)
        {
            // A format is chosen for each coordinate separately. The numbers are written in the
            // current culture, so separators follow the user's locale, and joined as "x , y".
            string xFormat = CurveUtility.GetLabelFormat(pt.X, 3);
            string yFormat = CurveUtility.GetLabelFormat(pt.Y, 3);

            var xStr = pt.X.ToString(xFormat, CultureInfo.CurrentCulture);
            var yStr = pt.Y.ToString(yFormat, CultureInfo.CurrentCulture);
            var labelStr = xStr + " , " + yStr;
            return labelStr;
        }

        /// <summary>the Visual Property Changed</summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">event arguments</param>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            // Style changes are ignored until the curve has a ChartControl.
            if (ChartControl == null)
            {
                return;
            }

            // The snapshot is rebuilt from the collections, choosing Selected or Default from
            // IsSelected.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>Method responsible to split line to segments</summary>
        /// <param name="pts">point data</param>
        /// <returns>List of class of type List of List of Points</returns>
        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            IList<IList<Point>> listPointsAsSegments = new List<IList<Point>>();

            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();

            // Splitting is delegated to the axes controller when the curve has segments or either
            // axis is logarithmic. Otherwise a single segment holds a copy of the points, so later
            // changes to the source list do not alter it.
            if (IsSegmentPresent || xAxis is LogAxis || yAxis is LogAxis)
            {
                listPointsAsSegments = DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
            }
            else
            {
                var listPts = new List<Point>(pts);
                listPointsAsSegments.Add(listPts);
            }

            return listPointsAsSegments;
        }

        private bool IsAttachedToLogAxis()
        {
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();

            // Uses the same condition as GetLineSegments, including IsSegmentPresent.
            if (IsSegmentPresent || xAxis is LogAxis || yAxis is LogAxis)
            {
                return true;
            }

            return false;
        }

        /// <summary>Reduces the Curve Point to DPI.</summary>
        /// <param name="pts">The points.</param>
        /// <returns>List of reduced dpi points</returns>
        private IList<Point> ConvertToReduceDpiPoints(IList<Point> pts)
        {
            // The axes controller converts the points to device units, with reduction if enabled.
            // A second pass through CurveUtility.ReducePoints runs only when neither markers nor
            // labels are shown and more than 100 points remain, because both of those are drawn
            // per point.
            IList<Point> listDpiPoints = DrawingHandler.ChartAxesController.ConvertToReducedDPIPoints(pts, CurveMinMax, XAxisUnitName, YAxisUnitName, IsPointReductionEnabled);

            if (IsPointReductionEnabled && !localStyle.MarkerStyle.Visibility && !localStyle.Label.Visibility && listDpiPoints.Count > 100)
            {
                listDpiPoints = CurveUtility.ReducePoints(listDpiPoints);
            }

            return listDpiPoints;
        }

        /// <summary>Gets the style initialized.</summary>
        /// <param name="styleTypes">The style types.</param>
        /// <returns>returns style type</returns>
        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            // Each state takes its matching style from all three collections; any unlisted state
            // falls back to the default styles.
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
        /// Read-only snapshot of the three styles for one state. Changing state replaces it whole,
        /// though the style objects it refers to can still be changed.
        /// </summary>
        private struct InternalStyle
        {
            private readonly IElementStyle curveStyle;
            private readonly LabelStyle label;
            private readonly PointStyle markerStyle;

            /// <summary>
            /// initialization
            /// </summary>
            /// <param name="curveStyle">line style for caruve</param>
            /// <param name="markerStyle">marker style for curve</param>
            /// <param name="label">label style for curve</param>
            public InternalStyle(IElementStyle curveStyle, PointStyle markerStyle, LabelStyle label)
            {
                this.curveStyle = curveStyle;
                this.markerStyle = markerStyle;
                this.label = label;
            }

            /// <summary>Gets the curve style.</summary>
            /// <value>curve style.</value>
            public IElementStyle CurveStyle
            {
                get
                {
                    return curveStyle;
                }
            }

            /// <summary>Gets the marker style.</summary>
            /// <value>marker style.</value>
            public PointStyle MarkerStyle
            {
                get
                {
                    return markerStyle;
                }
            }

            /// <summary>Gets the label.</summary>
            /// <value>label.</value>
            public LabelStyle Label
            {
                get
                {
                    return label;
                }
            }
        }
    }
}
