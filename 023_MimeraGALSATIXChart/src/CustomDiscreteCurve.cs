/*
 * Draws a discrete curve in which each data point becomes a short bar of CurveHeight placed above,
 * below or centred on the point, with optional markers and per-point text labels. Points arrive
 * through the AddPoint overloads. These store offset-shifted coordinates in CurvePoints and a
 * point-to-label dictionary, update the min/max and raise a collection change.
 * CurvePointsCollectionChanged then either draws only the new points or asks for a full redraw. A
 * full redraw runs MeasurePassForCurve, which converts points to screen positions and fills a
 * screen-position-to-label dictionary, and then ArrangePassForCurve, which rebuilds Children from
 * that dictionary. The active style triple in localStyle is rebuilt from the default, selected or
 * highlighted styles whenever state or a style collection changes.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class is responsible for drawing Discrete curves
    /// e.g. Vertical/Horizontal bar
    /// </summary>
    public sealed class CustomDiscreteCurve : CurveBase 
    {
        #region privateVariable
        /// <summary>
        /// Visual added by the most recent incremental draw in UpdateNewlyAddedPoints; it is kept
        /// so it can be removed and replaced when the previous batch held a single point.
        /// </summary>
        private DrawingVisual lastLabelVisual;
        private DrawingVisual lastMarkerVisual;
        /// <summary>
        /// Size of the previous incremental batch; a value of 1 makes the next batch replace the
        /// last marker and label visuals instead of stacking new ones on top.
        /// </summary>
        private int lastNewlyAddedCount;
        /// <summary>
        /// The curve, marker and label styles currently in effect, picked from the three style
        /// collections by selection and highlight state; every drawing method reads its styles from
        /// here, not from the collections.
        /// </summary>
        private InternalStyle localStyle;
        /// <summary>
        /// Pixels added to half the marker size to form the label margin; a 10x10 marker gives 5 +
        /// 10 = 15 on each side.
        /// </summary>
        const int LABELINTERNALMARGIN = 10;
        private LineStyles curveStyles;
        /// <summary>
        /// Label text keyed by the offset-shifted data point as stored in CurvePoints; a label is
        /// only found when the key matches the stored point exactly, so offsets are applied before
        /// insertion.
        /// </summary>
        private Dictionary<Point, string> pointLableDict;
        /// <summary>
        /// Label text keyed by screen position, refilled on every measure pass from pointLableDict;
        /// its keys are the bar positions the arrange pass draws.
        /// </summary>
        private Dictionary<Point, string> dpiConvertedPointLableDict;
        #endregion

        #region Public Properties
        /// <summary>
        /// This class define the curve style for different curve state
        /// </summary>
        public LineStyles CurveStyles
        {
            get
            {
                return curveStyles;
            }
            set
            {
                // Assigning the same instance again is ignored, so the handler is not subscribed
                // twice and no needless redraw runs.
                if (ReferenceEquals(curveStyles, value))
                {
                    return;
                }
                // Unhooking the old collection stops edits to a replaced style set from redrawing
                // this curve.
                if (curveStyles != null)
                {
                    curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
                }

                curveStyles = value;

                if (curveStyles != null)
                {
                    curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                    // Applies the new styles at once by rebuilding localStyle and redrawing;
                    // assigning null only unhooks, and localStyle keeps the previous styles.
                    CurveVisualPropertyChanged(this, EventArgs.Empty);
                }
            }
        }

        private PointStyles markerStyles;
        /// <summary>
        /// Marker styles for different curve states
        /// </summary>
        public PointStyles MarkerStyles
        {
            get
            {
                return markerStyles;
            }
            set
            {
                // Same subscribe, unsubscribe and immediate-apply pattern as CurveStyles.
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

        private LabelStyles labelStyles;
        /// <summary>
        /// Label styles for different curve states
        /// </summary>
        public LabelStyles LabelStyles
        {
            get { return labelStyles; }
            set 
            {
                // Same subscribe, unsubscribe and immediate-apply pattern as CurveStyles.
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

        /// <summary>
        /// Gets or set Label Attach options
        /// </summary>
        public LabelAttachOptions AttachOptions { get; set; }

        /// <summary>
        /// Gets or sets height of curve
        /// </summary>
        public double CurveHeight { get; set; }

        /// <summary>
        /// Flow of curve whether its above/below or center.
        /// </summary>
        public Direction CurveFlowDirection { get; set; }

        internal override IElementStyle CurrentCurveStyle
        {
            // Follows selection and highlight state, because localStyle is rebuilt on each of
            // those changes.
            get { return localStyle.CurveStyle; }
        }

        #endregion

        #region CTOR
        /// <summary>
        /// Constructor of DiscreteCurve class
        /// </summary>
        public CustomDiscreteCurve(string unitNameX, string unitNameY)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

    /// <summary>
        /// Constructor of DiscreteCurve class
        /// </summary>
        public CustomDiscreteCurve(AxisUnitName unitNameX, AxisUnitName unitNameY)
            : base(unitNameX, unitNameY)
        {
          CommonConstructorIntialization();
        }

        /// <summary>
        /// Creates a fresh instance of each style collection and starts from their default styles,
        /// bars above the point, labels attached at the top, and empty label dictionaries; the
        /// point and style handlers are hooked up later in OnCurveAttached.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            markerStyles = new PointStyles();
            curveStyles = new LineStyles();
            labelStyles = new LabelStyles();
            localStyle = new InternalStyle(curveStyles.DefaultStyle, markerStyles.DefaultStyle, labelStyles.DefaultStyle);
            CurveFlowDirection = Direction.Above;
            CanUpdateAxisMinMax = true;
            AttachOptions = LabelAttachOptions.Top;
            pointLableDict = new Dictionary<Point, string>();
            dpiConvertedPointLableDict = new Dictionary<Point, string>();
        }
        #endregion

        #region private Functions
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Nothing happens while updates are suspended or before the curve has a chart control.
            if (SuspendUpdate || ChartControl == null)
            {
                return;
            }
            // Additions try the cheaper incremental path; any other action, such as the Refresh
            // raised by RemoveAllPoints, goes through a full Redraw.
            if (e.Action == CollectionChangeAction.Add)
            {

                // UpdateNewlyAddedPoints returns true only when the axes need a new range; the
                // whole chart is then redrawn, because incremental drawing would use the old
                // scale.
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
        /// Overriden from <see cref="UIElement"/>
        /// Responsible for selection and unselection action of curve
        /// </summary>
        /// <param name="e">Contains the event data for mouse button pressed</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Only single clicks raise the click event, with the position converted from
            // front-canvas pixels to data values; double clicks are not marked handled.
            if (e.ClickCount == 1)
            {
                if (AxesController != null)
                {
                    Point pt = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                    CurveSelectionChangedEventArgs args = new CurveSelectionChangedEventArgs(this, pt, true);
                    OnCurveClicked(args);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// This Function will be responsible for allocating memory and state
        /// </summary>
        protected override void OnCurveAttached()
        {
            // Subscribes to point changes and to all three style collections; OnCurveDetaching
            // removes exactly these four handlers, so the two methods must stay paired.
            PointCollectionChanged += CurvePointsCollectionChanged;
            ////styles needs to be deattached/attached respectively
            curveStyles.PropertyChanged += CurveVisualPropertyChanged;
            markerStyles.PropertyChanged += CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += CurveVisualPropertyChanged;

            // Records whether the curve joined while the chart was zoomed.
            if (Chart!=null && Chart.IsChartZoomed )
            {
                IsAddedInZoomState = true;
            }
            else
            {
                IsAddedInZoomState = false;
            }
        }

        /// <summary>
        /// This function will be responsible for de-allocation of memory and state
        /// </summary>
        protected override void OnCurveDetaching()
        {
            // Mirrors the four subscriptions made in OnCurveAttached.
            PointCollectionChanged -= CurvePointsCollectionChanged;

            //styles needs to be deattached/attached respectively
            curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
        }

        /// <summary>
        /// Retrieving the minMaxValue for the Points inside CurvePoints List
        /// </summary>
        /// <returns>Minimum and Maximum x and y axis value</returns>
        /// 
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            // Returns the data range, enlarged when markers or labels at the range edges would
            // stick out of the visible area. It builds throwaway marker and label visuals at the
            // two extreme corners in screen space, measures in pixels how far their bounds pass
            // the visible axis range, and asks each auto-scaled axis to turn that overshoot into
            // extra range.
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();
            // considerGeometrySize only counts when IsConsiderCurveSizeForAxisCalculation is on;
            // otherwise it is forced to false.
            considerGeometrySize = !IsConsiderCurveSizeForAxisCalculation ? IsConsiderCurveSizeForAxisCalculation : considerGeometrySize;
            // The plain data range is returned when geometry size is not wanted, the curve is
            // hidden, the chart is zoomed, or the x axis is not auto-scaling.
            if (!considerGeometrySize || !localStyle.CurveStyle.Visibility || DrawingHandler.IsChartZoomed() || !xAxis.AutoScale)
            {
                return CurveMinMax;
            }
            // Starts from the empty min/max value; if the curve's own range still equals it, there
            // are no points to measure and the data range is returned unchanged.
            XYMinMaxValues xyMinMaxValue = new XYMinMaxValues(null);
            if (xyMinMaxValue == CurveMinMax)
            {
                return CurveMinMax;
            }
            // The result starts as the current visible axis range and can only grow from there
            // through the Min and Max merges below.
            PointMinMax xAxisMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);
            xyMinMaxValue.MinimumXValue = xAxisMinMax.MinimumValue;
            xyMinMaxValue.MaximumXValue = xAxisMinMax.MaximumValue;
            xyMinMaxValue.MinimumYValue = yAxisMinMax.MinimumValue;
            xyMinMaxValue.MaximumYValue = yAxisMinMax.MaximumValue;
            bool curveInRange = true;
            // A curve wholly outside the visible range on either axis gets no geometry padding.
            if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
            {
                curveInRange = false;
            }
            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue || CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                curveInRange = false;
            }
            if (!curveInRange)
            {
                return CurveMinMax;
            }
            
            // Converts the curve extremes and the visible extremes to screen pixels so they can be
            // compared with drawing bounds.
            double minXPoint = xAxis.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
            double maxXPoint = xAxis.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);
            double minVisibleXPoint = xAxis.ConvertToDpiValue(xAxisMinMax.MinimumValue, XAxisUnitName.CategoryName);
            double maxVisibleXPoint = xAxis.ConvertToDpiValue(xAxisMinMax.MaximumValue, XAxisUnitName.CategoryName);
            double minYPoint = yAxis.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
            double maxYPoint = yAxis.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);
            double minVisibleYPoint = yAxis.ConvertToDpiValue(yAxisMinMax.MinimumValue, YAxisUnitName.CategoryName);
            double maxVisibleYPoint = yAxis.ConvertToDpiValue(yAxisMinMax.MaximumValue, YAxisUnitName.CategoryName);

            // The two corners pair the smallest x with the largest y value, and the largest x with
            // the smallest y; their marker and label bounds are what gets measured.
            Point minPoint = new Point(minXPoint, maxYPoint);
            Point maxPoint = new Point(maxXPoint, minYPoint);

            List<Point> points = new List<Point>()
            {
                 minPoint,
                 maxPoint
            };
            DrawingVisual geometryVisual;
            // The first two rects hold the union bounds over both corners; the MaxSame rects hold
            // the largest single marker or label size, used below to decide whether padding makes
            // sense.
            Rect markerVisualBounds = new Rect();
            Rect labelVisualBounds = new Rect();
            Rect markerBoundsMaxSame = new Rect();
            
            Rect labelBoundsMaxSame = new Rect();
            //marker Bounds
            if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                // Markers are drawn for both corners together to get the combined bounds, then one
                // at a time to find the widest and tallest single marker.
                MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                geometryVisual = geometry.GetGeometryVisual(points, localStyle.MarkerStyle);
                if (geometryVisual.Drawing != null)
                {
                    markerVisualBounds = geometryVisual.Drawing.Bounds;
                }
                foreach (Point point in points)
                {
                    geometryVisual = geometry.GetGeometryVisual(point, localStyle.MarkerStyle);
                    if (geometryVisual.Drawing != null)
                    {
                        markerBoundsMaxSame.Width = markerBoundsMaxSame.Width < geometryVisual.Drawing.Bounds.Width ? 
                            geometryVisual.Drawing.Bounds.Width : markerBoundsMaxSame.Width;
                        markerBoundsMaxSame.Height = markerBoundsMaxSame.Height < geometryVisual.Drawing.Bounds.Height ? 
                            geometryVisual.Drawing.Bounds.Height : markerBoundsMaxSame.Height;
                    }
                }
            }
            //// Label Bounds
            if(localStyle.Label.Visibility)
            {
                // Labels are measured the same way, with each corner's formatted coordinates as
                // its text.
                List<IList<Point>> listOfPoints = new List<IList<Point>> { points };
                IList<IList<string>> labelsString = GetStringForSegmentedList(listOfPoints);
                geometryVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, listOfPoints, labelsString);
                if (geometryVisual.Drawing != null)
                {
                    labelVisualBounds = geometryVisual.Drawing.Bounds;
                    foreach (Point point in points)
                    {
                        geometryVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, point, GetStringForPoint(point));
                        if (geometryVisual.Drawing != null)
                        {
                            labelBoundsMaxSame.Width = labelBoundsMaxSame.Width < geometryVisual.Drawing.Bounds.Width ? 
                                geometryVisual.Drawing.Bounds.Width : labelBoundsMaxSame.Width;
                            labelBoundsMaxSame.Height = labelBoundsMaxSame.Height < geometryVisual.Drawing.Bounds.Height ? 
                                geometryVisual.Drawing.Bounds.Height : labelBoundsMaxSame.Height;
                        }
                    }
                }
            }
          
          // An unset Rect sits at the origin with zero size, so a hidden marker or label still
          // takes part in these Min and Max calls with 0.
          double maxLeftXPoint = Math.Min(markerVisualBounds.Left, labelVisualBounds.Left);
          double maxRightXPoint = Math.Max(markerVisualBounds.Right, labelVisualBounds.Right);
          if (xAxis.AutoScale)
          {
            double xMin = 0;
            double xMax = 0;
            // Padding is only computed when the largest marker or label is narrower than the
            // canvas; otherwise xMin and xMax stay 0. Example: visible left edge at 50 px and
            // geometry left at 42 px give xMin = 8 px of extra room on the left.
            if (DrawingHandler.FrontCanvasReferenceWidth  > Math.Max(markerBoundsMaxSame.Width, labelBoundsMaxSame.Width))
            {
                if (maxLeftXPoint < minVisibleXPoint)
                {
                    xMin = Math.Abs(minVisibleXPoint - maxLeftXPoint);
                }
                if (maxRightXPoint > maxVisibleXPoint)
                {
                    xMax = Math.Abs(maxRightXPoint - maxVisibleXPoint);
                }
            }
          
             // The axis turns the pixel overshoot back into an enlarged data range, and merging
             // with Min and Max keeps the result from shrinking below the visible range.
             PointMinMax upadatedMinMax = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(xMin, xMax, XAxisUnitName.CategoryName);
            xyMinMaxValue.MinimumXValue = Math.Min(upadatedMinMax.MinimumValue, xyMinMaxValue.MinimumXValue);
            xyMinMaxValue.MaximumXValue = Math.Max(upadatedMinMax.MaximumValue, xyMinMaxValue.MaximumXValue);
          }
          if (yAxis.AutoScale) 
          {
             double yMin = 0;
            double yMax = 0;
            // In screen space a smaller y is higher up, so Top is compared with the position of
            // the visible maximum and Bottom with the position of the visible minimum.
            double maxTopYPoint = Math.Min(markerVisualBounds.Top, labelVisualBounds.Top);
            double maxBottomYPoint = Math.Max(markerVisualBounds.Bottom, labelVisualBounds.Bottom);
                    if (DrawingHandler.FrontCanvasReferenceHeight > Math.Max(markerBoundsMaxSame.Height, labelBoundsMaxSame.Height))
                    {
                        // Example: visible top at 20 px and geometry top at 12 px give yMin = 8.
                        if (maxTopYPoint < maxVisibleYPoint)
                        {
                            yMin = Math.Abs(maxVisibleYPoint - maxTopYPoint);
                        }
                        if (maxBottomYPoint > minVisibleYPoint)
                        {
                            yMax = Math.Abs(maxBottomYPoint - minVisibleYPoint);
                        }
                    }
            // The bottom overshoot (yMax) is passed as the first amount and the top overshoot
            // (yMin) as the second, the reverse of the order in the x call.
            PointMinMax upadatedMinMax = yAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(yMax, yMin, YAxisUnitName.CategoryName);
            xyMinMaxValue.MinimumYValue = Math.Min(upadatedMinMax.MinimumValue, xyMinMaxValue.MinimumYValue);
            xyMinMaxValue.MaximumYValue = Math.Max(upadatedMinMax.MaximumValue, xyMinMaxValue.MaximumYValue);
          }
          return xyMinMaxValue;
        }
        

        /// <summary>
        /// Converts the data points linear data space positions to screen space positions for drawing. 
        /// </summary>
        protected override void MeasurePassForCurve()
        {
            // Clears the previous screen positions and records the point count, so
            // UpdateNewlyAddedPoints later knows which points are new; the counter is set even
            // when drawing is skipped.
            DpiConvertedSegments.Clear();
            dpiConvertedPointLableDict.Clear();
            LastMeasurePassCounter = CurvePoints.Count; 
            // Nothing is measured for an empty, hidden, empty-range or off-screen curve; the
            // screen label dictionary then stays empty and the arrange pass draws no bars.
            if (CurvePoints.Count == 0 || !localStyle.CurveStyle.Visibility || 
                CurveMinMax == new XYMinMaxValues(null) ||
                !IsCurveInDrawingRegion())
            {
                return;
            }
            // The label margin is refreshed from the current marker size before conversion.
            localStyle.Label.Margin = GetMarginForLabel();
            IList<IList<Point>> lstLineSegments;
            // CurvePoints is locked because the AddPoint overloads write to it under the same
            // lock; ConvertToReduceDpiPoints fills dpiConvertedPointLableDict as a side effect,
            // and that dictionary is the real output of this pass.
            lock (CurvePoints)
            {
                lstLineSegments = GetLineSegments(CurvePoints);
                foreach (List<Point> item in lstLineSegments)
                {
                    ConvertToReduceDpiPoints(item);
                }
            }
        }

        /// <summary>
        /// To discrete line curve geometry and marker geometry
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            // Rebuilds every child visual from the screen positions found by the measure pass,
            // adding bars first, then labels, then markers.
            if (Chart == null || DrawingHandler == null)
            {
                return;
            }
            
            Children.Clear();
            if (localStyle.CurveStyle.Visibility)
            {
                if (dpiConvertedPointLableDict == null)
                {
                    return;
                }
                // Bar positions come from the keys of the screen label dictionary, so a screen
                // position shared by several data points is drawn once.
                var tmpPoints = dpiConvertedPointLableDict.Keys.ToList();
                List<PointHolder> lstSpecsCollection = GetSpecsForDrawing(tmpPoints);
                Children.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(lstSpecsCollection, (LineStyle)localStyle.CurveStyle));

                if (localStyle.Label.Visibility)
                {
                    // Labels are anchored at the bar end or centre (see GetDictForPointLabels) and
                    // limited to the room left before the axis edge; removedPoints is passed by
                    // reference and not read afterwards.
                    var dictPointLabels = GetDictForPointLabels(lstSpecsCollection);
                    Dictionary<Point, PointMinMax> availableSize = GetAvailableSize(dictPointLabels);
                    List<int> removedPoints = new List<int>();
                    IEnumerable<DrawingVisual> collectionDVisuals = LabelGeometry.GetGeometryVisual(localStyle.Label,dictPointLabels, availableSize,ref removedPoints);
                    foreach (DrawingVisual item in collectionDVisuals)
                    {
                        Children.Add(item);
                    }
                }

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                    Children.Add(geometry.GetGeometryVisual(tmpPoints, localStyle.MarkerStyle));
                }
            }
            // After a full arrange, UpdateNewlyAddedPoints draws points that arrived after the
            // measure pass recorded its counter, unless the axes need a new range, and then
            // updates resume.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            SuspendUpdate = false;
        }

        private Dictionary<Point, PointMinMax> GetAvailableSize(Dictionary<Point, string> dictPoints)
        {
            // For each label anchor, gives the pixels before it as MinimumValue and the pixels
            // after it up to the available axis space as MaximumValue, measured along x for
            // horizontal labels and along y otherwise. Example: a horizontal label at x = 120 with
            // 500 px available yields 120 and 380.
            Dictionary<Point, PointMinMax> availableSize = new Dictionary<Point, PointMinMax>();
            AxisInformation xAxis = DrawingHandler.ChartAxesController.GetXAxisInformation(XUnit, XAxisPosition);
            AxisInformation yAxis = DrawingHandler.ChartAxesController.GetYAxisInformation(YUnit, YAxisPosition);
            var availableXSpace = xAxis.GetAvailabelSpace();
            var availableYSpace = yAxis.GetAvailabelSpace();
            foreach (var point in dictPoints)
            {
                AxisInformation tempXAxis =  xAxis;
                Point tempDPIValue = new Point(point.Key.X, point.Key.Y);
                PointMinMax pointMinMax;
                if (localStyle.Label.LabelOrientation == LabelOrientationAngle.Horizontal)
                {
                    pointMinMax = new PointMinMax()
                    {
                        MinimumValue = tempDPIValue.X,
                        MaximumValue = availableXSpace - tempDPIValue.X
                    };
                }
                else
                {
                    pointMinMax= new PointMinMax()
                    {
                        MinimumValue = tempDPIValue.Y,
                        MaximumValue  = availableYSpace - tempDPIValue.Y
                    };
                }
               
                availableSize.Add(point.Key, pointMinMax);
            }
            return availableSize;
        }

        private Dictionary<Point, string> GetDictForPointLabels(IEnumerable<PointHolder> lstSpecsCollection)
        {
            // With Center attachment, each label is anchored at its bar's CenterPoint; otherwise
            // it is anchored at the EndPoint of the bar whose ActualPoint equals the screen key.
            if (AttachOptions == LabelAttachOptions.Center)
            {
                return lstSpecsCollection
                    .Where(pointHolderItem => AttachOptions == LabelAttachOptions.Center)
                    .ToDictionary(pointHolderItem => pointHolderItem.CenterPoint,
                        pointHolderItem => dpiConvertedPointLableDict[pointHolderItem.ActualPoint]);
            }
            Point[] key = new Point[dpiConvertedPointLableDict.Count];
            dpiConvertedPointLableDict.Keys.CopyTo(key, 0);
            Dictionary<Point, string> dictPointLabels = new Dictionary<Point, string>();
            for (int index = 0; index < dpiConvertedPointLableDict.Count; index++)
            {
                // Specs are built from the keys of the same dictionary, so each screen key finds
                // its matching PointHolder here.
                var specs = lstSpecsCollection.FirstOrDefault(spec => spec.ActualPoint == key[index]);
                if (!dictPointLabels.Keys.Contains(specs.EndPoint))
                {
                    dictPointLabels.Add(specs.EndPoint, dpiConvertedPointLableDict[key[index]]);
                }
            }
            return dictPointLabels;
        }

        private List<PointHolder> GetSpecsForDrawing(IEnumerable<Point> tmpPoints)
        {
            // Turns each screen point into a PointHolder of actual, end and centre point according
            // to CurveFlowDirection. Example with CurveHeight 20 at (100, 200): Above gives end
            // (100, 200) and centre (100, 180); Below gives end (100, 220) and centre (100, 200);
            // Center gives end (100, 210) and centre (100, 190). Null input or an unlisted
            // direction yields an empty list.
            List<PointHolder> lstPointHolder = new List<PointHolder>();
            if (tmpPoints != null)
            {
                switch (CurveFlowDirection)
                {
                    case Direction.Above:
                        lstPointHolder.AddRange(tmpPoints.Select(pt =>
                            new PointHolder(new Point(pt.X, pt.Y),          //Actual Point
                                new Point(pt.X, pt.Y),                      //End Point
                                 new Point(pt.X, pt.Y - CurveHeight))));    //Center Point
                        break;
                    case Direction.Below:
                        lstPointHolder.AddRange(tmpPoints.Select(pt =>
                            new PointHolder(new Point(pt.X, pt.Y),          //Actual Point
                                new Point(pt.X, pt.Y + CurveHeight),        //End Point
                                 new Point(pt.X, pt.Y))));                  //Center Point
                        break;
                    case Direction.Center:
                        lstPointHolder.AddRange(tmpPoints.Select(pt =>
                              new PointHolder(new Point(pt.X, pt.Y),        //Actual Point
                                  new Point(pt.X, pt.Y + CurveHeight / 2),  //End Point
                                   new Point(pt.X, pt.Y - CurveHeight / 2)))); //Center Point
                        break;
                    default:
                        break;
                }
            }
            return lstPointHolder;
        }

        /// <summary>
        /// This function will return true if its required to update axis else reurn false
        /// </summary>
        /// <returns>True if update is required else False</returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            // An empty curve never asks for an axis update; otherwise the padded range from
            // GetMinMaxForCurve(true) is checked against the axes.
            if (CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }
            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }


        /// <summary>
        /// This function will return true if curve is in range of canvas or axis
        /// </summary>
        /// <returns>True if curve is in range else False</returns>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation xAxis = GetXAxis();
            AxisInformation yAxis = GetYAxis();
            // The curve counts as visible when its range overlaps the visible range on both axes;
            // because the comparisons are strict, touching an edge counts as overlap. Example:
            // curve x 5..8 against axis x 8..20 is in range.
            bool isInDrawingRegion = true;
            PointMinMax xAxisMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = yAxis.GetAxisMinMax(YAxisUnitName.CategoryName);

            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue || CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                isInDrawingRegion = false;
            }
            if (CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue)
            {
                isInDrawingRegion = false;
            }
            if (!isInDrawingRegion)
            {
               // An off-screen curve also clears SuspendUpdate here.
               SuspendUpdate = false;
            }
            return isInDrawingRegion;
        }
        #endregion


        #region for internal

        /// <summary>
        /// Legend Graphics Point Data
        /// </summary>
        /// <returns>Drawing Visual To draw as legend</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> geometryVisual = new List<DrawingVisual>();
            if (localStyle.CurveStyle.Visibility)
            {
                // One legend bar at mid-height, raised by half the pen thickness. Example: a 40x20
                // legend with a 2 px pen gives end point (0, 9) and centre point (40, 9).
                PointHolder spec = new PointHolder(new Point(0, 0), new Point(0, LegendGraphicsSize.Height / 2 - localStyle.CurveStyle.Pen.Thickness / 2), new Point(LegendGraphicsSize.Width, LegendGraphicsSize.Height / 2 - localStyle.CurveStyle.Pen.Thickness / 2));
                geometryVisual.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(new List<PointHolder> { spec }, (LineStyle)localStyle.CurveStyle));
            }

            if (localStyle.MarkerStyle.Visibility &&
                localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                // The marker sits at the middle of the legend area.
                geometryVisual.Add(geometry.GetGeometryVisual(new Point(LegendGraphicsSize.Width / 2, LegendGraphicsSize.Height / 2), localStyle.MarkerStyle));
            }
            return geometryVisual;
        }
        /// <summary>
        /// Used for updating list of points
        /// </summary>
        /// <param name="pointDictionary"> new points with their labels</param>
        public bool AddPoints(Dictionary<Point, string> pointDictionary)
        {
            // Null or empty input returns false with nothing changed.
            if (pointDictionary == null)
            {
                return false;
            }
            if (pointDictionary.Count < 1)
            {
                return false;
            }
            bool pointAdded = false;
            // An empty store is replaced by an offset-shifted copy of the input; otherwise only
            // keys not already present are added, so existing labels keep their text.
            if (pointLableDict.Count == 0)
            {
                pointLableDict = pointDictionary.ToDictionary(item => new Point(item.Key.X + XOffSet, item.Key.Y + YOffSet), item => item.Value);
                pointAdded = true;
            }
            else
            {
                foreach (var item in pointDictionary)
                {
                    Point key = new Point(item.Key.X + XOffSet, item.Key.Y + YOffSet);
                    if (!pointLableDict.ContainsKey(key))
                    {
                        pointLableDict.Add(key, item.Value);
                        pointAdded = true;
                    }
                }
            }
            if (pointAdded)
            {
                // CurvePoints is rebuilt from every stored key with the offsets removed again,
                // because AddPoint(IList) reapplies them; one Add change is raised for the whole
                // set.
                this.CurvePoints.Clear();
                this.AddPoint(pointLableDict.Keys.Select(storedPoint => new Point(storedPoint.X - XOffSet, storedPoint.Y - YOffSet)).ToList());
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Used for adding a point with its label.
        /// </summary>
        public bool AddPoint(Point point, string labelText)
        {
            // The label key here is the point as given, with no offset applied, and
            // AddPoint(Point) stores it unshifted too. A point that already has a label returns
            // false without touching CurvePoints.
            if (pointLableDict.Count > 0)
            {
                if (pointLableDict.ContainsKey(point))
                {
                    return false;
                }
                pointLableDict.Add(point, labelText);
            }
            else
            {
                pointLableDict = new Dictionary<Point, string>() { { point, labelText } };
            }
            AddPoint(point);
            return true;
        }

        /// <summary>
        /// Used for updating list of points
        /// </summary>
        /// <param name="point"> new point data</param>
        public bool AddPoint(Point point)
        {
            // Duplicates are rejected by exact Point equality under the lock; on success the
            // min/max is updated and an Add change is raised, which drives incremental drawing.
            lock (CurvePoints)
            {
                if (CurvePoints.Contains(point))
                {
                    return false;
                }
                CurvePoints.Add(point);
            }

            // UpdateCurveMinMax is evaluated first, so it always runs; the OR then keeps
            // IsSegmentPresent true once it has been set.
            IsSegmentPresent = UpdateCurveMinMax(point) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
            return true;
        }

        #region AddPoints

        /// <summary>
        /// Used for updating list of points emitted by the Acq/simulation
        /// </summary>
        /// <param name="points"> new points list</param>
        public override void AddPoint(IList<Point> points)
        {
            // Null input is logged and throws; an empty list returns with no change event.
            if (points == null)
            {
                LoggerProvider.Logger.Error("Point should not be null");
                throw new ArgumentNullException("points");
            }

            if (points.Count == 0)
            {
                return;
            }
            lock (CurvePoints)
            {
                // Points are shifted by the current offsets and added without a duplicate check on
                // CurvePoints; only the label store skips repeats, and new points get the label
                // text of the active label style.
                foreach (Point p in points)
                {
                    Point pt = new Point(p.X + XOffSet, p.Y + YOffSet);
                    CurvePoints.Add(pt);//////dont delete it
                    if (!pointLableDict.ContainsKey(pt))
                    {
                        pointLableDict.Add(pt, localStyle.Label.Text);
                    }
                }
            }

            IsSegmentPresent = UpdateCurveMinMax(points) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }


        #endregion
        /// <summary>
        /// Removes all the point in the curve
        /// </summary>
        public override void RemoveAllPoints()
        {
            if (CurvePoints != null)
            {
                // Points and both label stores are cleared under one lock, so no measure pass sees
                // points without labels.
                lock (CurvePoints)
                {
                    CurvePoints.Clear();
                    pointLableDict.Clear();
                    dpiConvertedPointLableDict.Clear();
                }

                //Commit changes to axis information.
                UpdateCurveMinMax();

                // Refresh rather than Add makes the change handler do a full Redraw instead of the
                // incremental path.
                RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        /// <summary>
        /// x-offset has been changed on this curve.  
        /// </summary>
        /// <param name="changedValue">It has the value of offset</param> 
        protected override void XOffsetChanged(double changedValue)
        {
            // Shifts every stored point by the offset change and rebuilds the label store by
            // position: the i-th point gets the i-th label in dictionary enumeration order, and a
            // point beyond the label count or repeating an earlier position gets no entry.
            // Example: changedValue 2 moves (3, 5) to (5, 5).
            Dictionary<Point, string> templblDict = new Dictionary<Point, string>();
            List<string> values = pointLableDict.Values.ToList();
            lock (CurvePoints)
            {
                for (int index = 0; index < CurvePoints.Count; index++)
                {
                    Point pt = new Point(CurvePoints[index].X + changedValue, CurvePoints[index].Y);
                    CurvePoints[index] = pt;
                    if (index < values.Count && !templblDict.ContainsKey(pt))
                    {
                        templblDict.Add(pt, values[index]);
                    }
                }
            }
            pointLableDict.Clear();
            pointLableDict = templblDict;
            UpdateCurveMinMax();
            // When x-offset changes without updation, no other events should hinder the redraw.
            if (Chart != null && DrawingHandler != null)
            {
                // With auto-scaling the global axis range update runs; otherwise measure and
                // arrange run directly. The chart is redrawn in both cases.
                if (AxesController != null && GetXAxis().AutoScale)
                {
                    AxesController.UpdateAllAxisGlobalMinMax(true);
                }
                else
                {
                    MeasurePassForCurve();
                    ArrangePassForCurve();
                }
                DrawingHandler.Redraw();
            }
           
        }

        /// <summary>
        /// Y-offset has been changed on this curve.  
        /// </summary>
        /// <param name="changedValue">It has the value of offset</param> 
        protected override void YOffsetChanged(double changedValue)
        {
            // Same rebuild as XOffsetChanged, moving y instead of x.
            Dictionary<Point, string> templblDict = new Dictionary<Point, string>();
            List<string> values = pointLableDict.Values.ToList();
            lock (CurvePoints)
            {
                for (int index = 0; index < CurvePoints.Count; index++)
                {
                    Point pt = new Point(CurvePoints[index].X, CurvePoints[index].Y + changedValue);
                    CurvePoints[index] = pt;
                    if (index < values.Count && !templblDict.ContainsKey(pt))
                    {
                        templblDict.Add(pt, values[index]);
                    }
                }
            }
            pointLableDict.Clear();
            pointLableDict = templblDict;
            UpdateCurveMinMax();
            // When y-offset changes without updation, no other events should hinder the redraw.
            if (Chart != null && DrawingHandler != null)
            {
                // Same choice as for the x offset, but based on the y axis auto-scale setting.
                if (AxesController != null && GetYAxis().AutoScale)
                {
                    AxesController.UpdateAllAxisGlobalMinMax(true);
                }
                else
                {
                    MeasurePassForCurve();
                    ArrangePassForCurve();
                }
                DrawingHandler.Redraw();
            }

        }

        /// <summary>
        /// Applys the style related to selection state
        /// </summary>
        internal override void ApplySelectionTemplate()
        {
          
        }

        /// <summary>
        /// Applys the style related to un-selection state
        /// </summary>
        internal override void ApplyUnselectionTemplate()
        {
            
        }

        /// <summary>
        /// Applys the style related to selection state
        /// </summary>
        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight wins over selection: a highlighted curve keeps its highlight style whether
            // it is selected or not.
            if (isSelected)
            {
                localStyle = GetStyleInitialized(IsHiglighted 
                    ? ElementStyleState.Highlighted : ElementStyleState.Selected);
            }
            else
            {
                localStyle = GetStyleInitialized(IsHiglighted
                       ? ElementStyleState.Highlighted : ElementStyleState.Default);
            }
            Redraw();
        }

     
        /// <summary>
        /// Applys the style related to highlight state
        /// </summary>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            if (isHighlighted)
            {
                localStyle = GetStyleInitialized(ElementStyleState.Highlighted);
            }
            else
            {
                // When the highlight is removed, the style falls back to selected or default; the
                // legend is refreshed as well because it draws with the same styles.
                localStyle = GetStyleInitialized(IsSelected
                    ? ElementStyleState.Selected : ElementStyleState.Default);
            }
            Redraw();
            UpdateLegendDrawing();
        }

        /// <summary>
        /// Applys the style related to hidden state
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            // Hiding sets Visibility on the active curve style, which every drawing method checks;
            // the legend follows, and no redraw is started here.
            localStyle.CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                Legend.Visibility = localStyle.CurveStyle.Visibility;
            }
        }


        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> listPoints)
        {
            // Builds one label string per point in the same nested shape as the input, so the
            // labels line up with the points segment by segment; the query casts each inner list
            // to List<Point>.
            return (from List<Point> tmpPoints in listPoints
                    select tmpPoints.Select(GetStringForPoint).ToList())
                        .Cast<IList<string>>().ToList();
        }

        private static string GetStringForPoint(Point pt)
        {
            // Produces "x , y", each coordinate formatted with the format CurveUtility picks for
            // its value, in the current culture.
            string strLblXFormat = CurveUtility.GetLabelFormat(pt.X, 3);
            string strLblYFormat = CurveUtility.GetLabelFormat(pt.Y, 3);

            string strxVal = pt.X.ToString(strLblXFormat, CultureInfo.CurrentCulture);
            string stryVal = pt.Y.ToString(strLblYFormat, CultureInfo.CurrentCulture);
            return strxVal + " , " + stryVal;
        }


        private bool UpdateNewlyAddedPoints()
        {
            // Returns true without drawing when the axes need a new range, so the caller redraws
            // everything; otherwise it appends visuals for the new points to Children and returns
            // false.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }

            IList<Point> pointsAdded = new List<Point>();
            // When some points were already measured, the range restarts one before the counter so
            // the last drawn point is included again. Example: a counter of 5 with 8 points draws
            // indices 4 to 7. A counter of 0 takes every point; a counter at or above the count
            // adds nothing and returns false.
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                for (int index = LastMeasurePassCounter - 1; index < CurvePoints.Count; index++)
                {
                    if (CurvePoints.Count < index)
                    {
                        LoggerProvider.Logger.Error("Array index out of range, CurvePoints");
                        throw new ArgumentOutOfRangeException("Array index out of range, CurvePoints");
                    }
                    pointsAdded.Add(CurvePoints[index]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (Point pt in CurvePoints)
                {
                    pointsAdded.Add(pt);
                }
            }
            if (pointsAdded.Count <= 0)
            {
                return false;
            }
            IList<IList<Point>> lstLineSegments = GetLineSegments(pointsAdded);
            // The counter is advanced before drawing, so the next call starts after these points.
            LastMeasurePassCounter = CurvePoints.Count;
            IList<IList<Point>> dpiLstLineSegments = lstLineSegments.Select(ConvertToReduceDpiPoints).ToList();

            if (localStyle.CurveStyle.Visibility)
            {
                List<Point> lstActualPoints = new List<Point>();
                foreach (List<Point> item in dpiLstLineSegments)
                {
                    lstActualPoints.AddRange(item);
                }
                var lstSpecs = GetSpecsForDrawing(lstActualPoints);
                Children.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(lstSpecs, (LineStyle)localStyle.CurveStyle));
            }

            if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                // When the previous batch held one point and this one has fewer than 1000, the
                // previous marker visual is removed first; because the range restarts one point
                // back, the new visual covers that point again.
                if (pointsAdded.Count < 1000 && lastNewlyAddedCount == 1)
                {
                    if (Children.Contains(lastMarkerVisual))
                    {
                        Children.Remove(lastMarkerVisual);
                    }
                }

                MarkerGeometry geometry = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                lastMarkerVisual = geometry.GetGeometryVisual(dpiLstLineSegments, localStyle.MarkerStyle);
                Children.Add(lastMarkerVisual);
            }

            if (localStyle.Label.Visibility)
            {
                // Same replacement rule as for the marker visual.
                if (pointsAdded.Count < 1000 && lastNewlyAddedCount == 1)
                {
                    if (Children.Contains(lastLabelVisual))
                    {
                        Children.Remove(lastLabelVisual);
                    }
                }
                IList<IList<string>> labelsString = GetStringForSegmentedList(dpiLstLineSegments);
                lastLabelVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, dpiLstLineSegments, labelsString);
                Children.Add(lastLabelVisual);
            }
            lastNewlyAddedCount = pointsAdded.Count;
            // A pending redraw, or 1000 or more child visuals, ends in a full Redraw, which
            // replaces the many small incremental visuals.
            if (RedrawPending || VisualChildrenCount >= 1000)
            {
                Redraw();
            }
            return false;
        }


        /// <summary>
        /// Redraw the curve to draw all the points
        /// </summary>
        public override void RedrawCurves()
        {
            if (ChartControl == null)
            {
                return;
            }
            // localStyle is rebuilt from the selection state alone before the base redraw, so
            // highlight styling is not applied on this path; the legend follows.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            base.RedrawCurves();
            UpdateLegendDrawing();
        }


        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            // Fires for edits in any of the three style collections; it does nothing until the
            // curve has a chart control.
            if (ChartControl == null)
            {
                return;
            }
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }

        private IList<Point> ConvertToReduceDpiPoints(IList<Point> pts)
        {
            // The axes controller returns a map from screen position to data point. Each new
            // screen position takes the label of its data point, or the active label text when
            // that point has none; the first data point to reach a position keeps it. The screen
            // positions are returned.
            Dictionary<Point, Point> dPconverted = DrawingHandler.ChartAxesController.
                ConvertToReducedDPIPointsForBarDict(pts, XAxisUnitName, YAxisUnitName);
            var keys = dPconverted.Keys.ToList();
            var values = dPconverted.Values.ToList();
            for (int index = 0; index < keys.Count; index++)
            {
                if (!dpiConvertedPointLableDict.ContainsKey(keys[index]))
                {
                    dpiConvertedPointLableDict.Add(keys[index], !pointLableDict.ContainsKey(values[index]) ?
                        localStyle.Label.Text : pointLableDict[values[index]]);
                }
            }
            return dPconverted.Keys.ToList();
        }

        private Thickness GetMarginForLabel()
        {
            // Example: a 12x8 marker gives 16 on the left and right and 14 on the top and bottom.
            Thickness margin = new Thickness()
            {
                Left = localStyle.MarkerStyle.Size.Width / 2 + LABELINTERNALMARGIN,
            };
            margin.Right = margin.Left;
            margin.Top = localStyle.MarkerStyle.Size.Height / 2 + LABELINTERNALMARGIN;
            margin.Bottom = margin.Top;
            return margin;
        }

        #endregion
        #region internalStyle

        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            // Picks the matching style from all three collections; an unlisted state falls back to
            // the default styles.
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
        /// Read-only triple of the active styles; as a struct it is replaced whole each time
        /// localStyle is assigned.
        /// </summary>
        private struct InternalStyle
        {
            private readonly IElementStyle curveStyle;
            private readonly LabelStyle label;
            private readonly PointStyle markerStyle;
            public InternalStyle(IElementStyle curveStyle, PointStyle markerStyle, LabelStyle label)
            {
                this.curveStyle = curveStyle;
                this.markerStyle = markerStyle;
                this.label = label;
            }

            public IElementStyle CurveStyle
            {
                get { return curveStyle; }
            }
            public PointStyle MarkerStyle
            {
                get { return markerStyle; }
            }
            public LabelStyle Label
            {
                get { return label; }
            }

        }
        #endregion   
    }
}
