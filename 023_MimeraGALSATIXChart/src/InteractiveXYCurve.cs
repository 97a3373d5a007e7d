namespace Mimera.GALSATIX.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Mimera.GALSATIX.Chart.Data;
    using Mimera.GALSATIX.Chart.PointLabels;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    /// Represent a Interactive XY Curve which can render set of 2D points.
    /// </summary>
    public sealed class InteractiveXYCurve : CurveBase
    {
        #region Private Fields

        private DataPointManager dataPointMgr;

        /// <summary>
        /// Stores original Points along with its corresponding updated Points which is used to Draw Markers
        /// </summary>
        private Dictionary<Point, DataPointMarker> dictPointAndMarkers;

        /// <summary>
        /// Stores original Points along with its corresponding updated Points. It is used while dragging or selecting a marker.
        /// </summary>
        private Dictionary<Point, DataPointMarker> dictPointAndMarkersFinal;

        /// <summary>
        /// Used when EnableIndividualStyling is enabled to store corresponding curve points with its DataPointStyle
        /// </summary>
        private Dictionary<Point, InteractiveDataPointStyle> dictPointsAndStyle;
        private bool doCopy = true;

        /// <summary>
        /// Stores last Label Visual
        /// </summary>
        private DrawingVisual lastLabelVisual;

        /// <summary>
        /// Store last line Visual
        /// </summary>
        private DrawingVisual lastLineDrawingVisual;

        /// <summary>
        /// Stores last Marker Visual
        /// </summary>
        private DrawingVisual lastMarkerVisual;

        /// <summary>
        /// Contains all elements in a point with which it collided
        /// </summary>
        private List<object> lstHitTestResult;

        /// <summary>
        /// To handle persistence across time intervals when sliding the time window
        /// </summary>
        private List<Point> lstPointsToSelect;

        /// <summary>
        /// Keeps the style of every data point
        /// </summary>
        private List<InteractiveDataPointStyle> lstStyle;

        /// <summary>
        /// Corelation between actual data point and its converted minimum dpi value point.
        /// </summary>
        private Dictionary<Point, Point> pointsLibrary;

        /// <summary>
        /// This is two way reference of CurveSelectionStyle and CurveStyle. If needed to revert to original style we use this.
        /// </summary>
        private LineStyle unHighlightCurveStyle, unSelectCurveStyle;

        private bool disposed;

        #endregion Private Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the InteractiveXYCurve class.
        /// </summary>
        /// <param name="unitNameX">Sets the unit of x-values for the curve</param>
        /// <param name="unitNameY">Sets the unit of y-values for the curve</param>
        public InteractiveXYCurve(string unitNameX, string unitNameY)
            : base(unitNameX, unitNameY)
        {
            this.CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes a new instance of the InteractiveXYCurve class.
        /// </summary>
        /// <param name="unitNameX">Sets the unit of x-values for the curve</param>
        /// <param name="unitNameY">Sets the unit of y-values for the curve</param>
        public InteractiveXYCurve(AxisUnitName unitNameX, AxisUnitName unitNameY)
            : base(unitNameX, unitNameY)
        {
            this.CommonConstructorIntialization();
        }
        #endregion Constructors and Destructors

        /// <summary>
        /// Gets or sets the default marker style.
        /// </summary>
        private PointStyle DefaultMarkerStyle { get; set; }

        /// <summary>
        /// Gets or sets the default point label style.
        /// </summary>
        private LabelStyle DefaultPointLabelStyle { get; set; }

        InteractiveDataPointStyle dataPointStyle;

        /// <summary>
        /// Gets or sets the data point style.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value specified is null</exception>
        public InteractiveDataPointStyle DataPointStyle
        {
            get
            {
                return this.dataPointStyle;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.dataPointStyle = value;

                this.DefaultPointLabelStyle = this.dataPointStyle.LabelStyle;
                this.DefaultMarkerStyle = this.dataPointStyle.MarkerStyle;
            }
        }

        /// <summary>
        /// Gets or sets the normal state curve style.
        /// </summary>
        public LineStyle CurveStyle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow selection of individual curve points.
        /// Enabling this property when the collection contain large number of points may hamper performance.
        /// </summary>
        public bool EnableIndividualPointStyling { get; set; }

        /// <summary>
        /// Gets the collection of all data point markers that is to be selected
        /// </summary>
        internal ObservableCollection<DataPointMarker> ActivePointsList { get; private set; }

        /// <summary>
        /// Gets or sets a normal selection state of a curve.
        /// Dash style will be overridden by value "Solid"
        /// </summary>
        public LineStyle CurveSelectionStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a curve style of highlighted state.
        /// Dash style will be overridden by value "Solid"
        /// </summary>
        public LineStyle CurveHighlightStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a marker style for highlighted datapoints
        /// </summary>
        public PointStyle MarkerHighlightStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a marker style for selected datapoints
        /// </summary>
        public PointStyle MarkerSelectionStyle
        {
            get;
            set;
        }

        #region Overrides of CurveBase

        /// <summary>
        /// Gets the style to be applied for this curve
        /// </summary>
        internal override IElementStyle CurrentCurveStyle => CurveStyle;

        #region Miscellaneous Methods

        /// <summary>
        /// Common constructors initializations
        /// </summary>
        private void CommonConstructorIntialization()
        {
            this.CanUpdateAxisMinMax = true;

            this.dataPointStyle = new InteractiveDataPointStyle();
            this.dictPointAndMarkers = new Dictionary<Point, DataPointMarker>();
            this.dictPointsAndStyle = new Dictionary<Point, InteractiveDataPointStyle>();
            this.dictPointAndMarkersFinal = new Dictionary<Point, DataPointMarker>();
            this.ActivePointsList = new ObservableCollection<DataPointMarker>();
            this.lstStyle = new List<InteractiveDataPointStyle>();
            this.pointsLibrary = new Dictionary<Point, Point>();
            this.lstHitTestResult = new List<object>();
            this.lstPointsToSelect = new List<Point>();

            this.DefaultPointLabelStyle = this.dataPointStyle.LabelStyle;
            this.DefaultMarkerStyle = this.dataPointStyle.MarkerStyle;
            this.CurveStyle = new LineStyle();
            this.unSelectCurveStyle = new LineStyle();
            this.unHighlightCurveStyle = new LineStyle();
            this.MarkerHighlightStyle = new PointStyle();
            this.MarkerSelectionStyle = new PointStyle();
        }

        /// <summary>
        /// Whenever the point is added or removed it will redraw the curve and update legend if required
        /// </summary>
        /// <param name="sender"> Sender object</param>
        /// <param name="e"> CollectionChanged Event Arguments.</param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Point changes are ignored while updates are suspended or before the curve is placed
            // on a chart. The next full arrange pass picks them up.
            if (this.SuspendUpdate || this.ChartControl == null)
            {
                return;
            }

            // If Points Added and when existing min max of curve points is updated
            if (e.Action == CollectionChangeAction.Add)
            {
                // Additions take the cheaper incremental path. Only when the axis range has to
                // grow is the whole chart redrawn. Removals and refreshes always redraw this
                // curve.
                if (this.UpdateNewlyAddedPoints())
                {
                    this.DrawingHandler.Redraw();
                }
            }
            else
            {
                this.Redraw();
            }
        }

        #endregion Miscellaneous Methods

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (e.ClickCount != 1 && this.AxesController == null)
            {
                return;
            }

            var ptMouseDown = e.GetPosition(this.ChartInternal.ChartFrontCanvas);
            var ptPointValue = this.GetRealPointValueForCurve(ptMouseDown);

            // The list is refilled on every click by the MyHitTestResult callback. It has to be
            // cleared first so hits from an earlier click are not counted.
            this.lstHitTestResult.Clear();
            VisualTreeHelper.HitTest(this, null, this.MyHitTestResult,
                new PointHitTestParameters(ptMouseDown)); // Finding the element in the point to select the individual data point

            // More than one visual under the cursor means a point marker or another child lies on
            // top of the line. The click is then left for that element, and no curve-clicked event
            // is raised.
            if (this.lstHitTestResult.Count > 1)
            {
                return;
            }

            var eventArgs = new CurveSelectionChangedEventArgs(this, ptPointValue, true);
            this.OnCurveClicked(eventArgs);

            e.Handled = true;
        }

        /// <summary>
        /// Callback method that is called when a visual is hit
        /// </summary>
        /// <param name="result">result</param>
        /// <returns></returns>
        private HitTestResultBehavior MyHitTestResult(HitTestResult result)
        {
            // Every visual under the point is collected, and Continue keeps the walk going. The
            // count of hits is what tells a click on bare line from a click on a marker.
            this.lstHitTestResult.Add(result.VisualHit);
            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// When selected points are changed in a collection.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">Event Parameters.</param>
        private void SelectedDataPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var addedObjects = e.NewItems;

            if (e.Action == NotifyCollectionChangedAction.Add && addedObjects != null)
            {
                // Markers already in ActivePointsList are skipped, so the list holds each marker
                // at most once even when the manager adds it again.
                var addedMarkers = addedObjects.Cast<object>().Select(item => item as DataPointMarker).Where(dataItem => !this.ActivePointsList.Contains(dataItem));

                //To prevent adding duplicate entries caused by sliding.
                foreach (var marker in addedMarkers)
                {
                    this.ActivePointsList.Add(marker);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // A Remove notification that carries no items is taken to mean all selected
                // markers are gone. Both the active list and the pending selection list are
                // emptied.
                if (e.OldItems == null)
                {
                    this.ActivePointsList.Clear();
                    this.lstPointsToSelect.Clear();
                    return;
                }

                // Only markers that are actually in the active list are removed. Each marker's
                // point is also dropped from the list of points to reselect on the next arrange
                // pass.
                var removedPoints = e.OldItems.Cast<object>().Select(item => item as DataPointMarker).Where(dataItem => this.ActivePointsList.Contains(dataItem));

                foreach (var marker in removedPoints)
                {
                    this.ActivePointsList.Remove(marker);
                    this.lstPointsToSelect.Remove(marker.TargetPoint);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset deletes the selected points from the curve itself. Each marker's target
                // point, which is in reduced-DPI form, is mapped back through pointsLibrary to its
                // real curve point. Markers with no mapping are skipped.
                var pointsToRemove = this.ActivePointsList.Where(point => this.pointsLibrary.ContainsKey(point.TargetPoint)).Select(point => this.pointsLibrary[point.TargetPoint]);
                // pointsToRemove is a lazy query over ActivePointsList. It is read while
                // CurvePoints and the helper dictionaries change inside the loop, and the query
                // itself does not touch those.
                foreach (var point in pointsToRemove)
                {
                    this.CurvePoints.Remove(point);
                    this.CheckAndRemovePoint(point);
                }

                this.Redraw();
            }
        }

        /// <summary>
        /// Callback Method that is notified when a point is moved.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="e">Event Parameters</param>
        private void DataPointMgrDataPointCollectionChanged(object sender, EventArgs e)
        {
            var draggedMarker = sender as DataPointMarker;
            if (draggedMarker == null)
            {
                return;
            }

            // The marker still carries the position it had before the drag. That position is the
            // key in pointsLibrary that leads back to the real curve point.
            var dragOriginPoint = draggedMarker.TargetPoint;
            if (!this.pointsLibrary.ContainsKey(dragOriginPoint))
            {
                return;
            }

            var temporaryPoint = this.pointsLibrary[dragOriginPoint];
            // IndexOf relies on the real point being present in CurvePoints. AddPoint never adds a
            // point twice, so the first match is the point being dragged.
            var index = this.CurvePoints.IndexOf(temporaryPoint);

            var xAxis = this.DrawingHandler.ChartAxesController.GetXAxisInformation(this.XAxisUnitName.UnitName, this.XAxisUnitName.PlacementPosition);
            var yAxis = this.DrawingHandler.ChartAxesController.GetYAxisInformation(this.YAxisUnitName.UnitName, this.YAxisUnitName.PlacementPosition);

            // The dropped position is in device units. Each axis converts it back to a real value,
            // so the curve stores data values and not pixels.
            var updatedPoint = new Point(xAxis.ConvertDPItoRealValue(draggedMarker.UpdatedTargetPoint.X), yAxis.ConvertDPItoRealValue(draggedMarker.UpdatedTargetPoint.Y));

            this.CurvePoints[index] = updatedPoint;

            // Moves the point's individual style to its new coordinates so the style follows the
            // dragged point. If the target coordinates already have a style, the old entry stays
            // where it is.
            if (this.dictPointsAndStyle.ContainsKey(temporaryPoint))
            {
                if (!this.dictPointsAndStyle.ContainsKey(updatedPoint))
                {
                    this.dictPointsAndStyle.Add(updatedPoint, this.dictPointsAndStyle[temporaryPoint]);
                    this.dictPointsAndStyle.Remove(temporaryPoint);
                }
            }

            // The min/max update runs only when updatedPoint has no style entry. IsSegmentPresent
            // is OR-ed so that a segment found earlier is never cleared here.
            if (!this.dictPointsAndStyle.ContainsKey(updatedPoint))
            {
                this.IsSegmentPresent = this.UpdateCurveMinMax(updatedPoint) || this.IsSegmentPresent;
            }

            // An Add notification is raised for a move, so listeners take the incremental update
            // path instead of a full reset.
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
            this.Redraw();
        }

        /// <summary>
        /// Finds and updates whether the graphical representation is to be re-displayed or not.
        /// </summary>
        /// <returns>
        /// Returns if the Chart Zoom needs to be called or not
        /// </returns>
        private bool UpdateNewlyAddedPoints()
        {
            // If current Drawing region is greater than Collection Min max then it is not required to update visuals separately
            if (this.DrawingHandler.ChartAxesController.IsUpdaeRequired(this.XAxisUnitName, this.YAxisUnitName, this.GetMinMaxForCurve(true)))
            {
                return true;
            }

            List<Point> lst = new List<Point>();
            // Starts one point before the last measured count. The new line piece then joins the
            // previously drawn tail, with no gap. Example: counter 10 and 15 points gives indices
            // 9 to 14.
            if (this.LastMeasurePassCounter > 0 && this.LastMeasurePassCounter < this.CurvePoints.Count)
            {
                for (int i = this.LastMeasurePassCounter - 1; i < this.CurvePoints.Count; i++)
                {
                    lst.Add(this.CurvePoints[i]);
                }
            }
            else if (this.LastMeasurePassCounter == 0)
            {
                foreach (var point in this.CurvePoints)
                {
                    lst.Add(point);
                }
            }

            if (lst.Count <= 0)
            {
                return false;
            }

            var segmentpointslist = this.GetLineSegments(lst);
            // Once a batch reaches 1000 points, the counter moves to the current count. Later
            // batches then start from here instead of re-drawing the same tail again and again.
            if (lst.Count >= 1000)
            {
                this.LastMeasurePassCounter = this.CurvePoints.Count;
            }

            // convert them to cartesian pixel values
            var segmentedList = segmentpointslist.Select(segmentPoints => this.ConvertToReduceDpiPoints(segmentPoints).Keys.ToList()).Cast<IList<Point>>().ToList();

            if (this.CurveStyle.Visibility)
            {
                var markStyle = this.DataPointStyle.MarkerStyle;
                var labelStyle = this.DataPointStyle.LabelStyle;

                // Below 1000 points the previous incremental visuals are replaced. At 1000 or more
                // they are kept and new ones are added next to them. The redraw check below then
                // bounds how many build up.
                if (lst.Count < 1000 && this.Children.Contains(this.lastLineDrawingVisual))
                {
                    this.Children.Remove(this.lastLineDrawingVisual);
                }

                this.lastLineDrawingVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(segmentedList, this.CurveStyle, 0);
                this.Children.Add(this.lastLineDrawingVisual);

                if (markStyle.Visibility && markStyle.Style != MarkerStyle.None)
                {
                    if (lst.Count < 1000 && this.Children.Contains(this.lastMarkerVisual))
                    {
                        this.Children.Remove(this.lastMarkerVisual);
                    }

                    var markInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(markStyle.Style);
                    this.lastMarkerVisual = markInstance.GetGeometryVisual(segmentedList, markStyle);
                    this.Children.Add(this.lastMarkerVisual);
                }

                if (labelStyle.Visibility)
                {
                    if (lst.Count < 1000 && this.Children.Contains(this.lastLabelVisual))
                    {
                        this.Children.Remove(this.lastLabelVisual);
                    }

                    this.lastLabelVisual = LabelGeometry.GetGeometryVisual(labelStyle, segmentedList, GetStringForSegmentedList(segmentpointslist));
                    this.Children.Add(this.lastLabelVisual);
                }

                // The visuals of a batch of 1000 or more are kept, not replaced by the next batch.
                if (lst.Count >= 1000)
                {
                    this.lastLineDrawingVisual = null;
                    this.lastMarkerVisual = null;
                    this.lastLabelVisual = null;
                }
            }

            // A full redraw collapses the incremental visuals into one arrange pass. It runs once
            // a redraw is pending or once 200 child visuals have built up.
            if (this.RedrawPending || this.VisualChildrenCount >= 200)
            {
                this.Redraw();
            }

            // The return is false even after a local redraw, because the axis range did not need
            // to change.
            return false;
        }

        /// <summary>
        /// Called when InteractiveXYCurve is attached to the curve collection of ChartInternal.
        /// </summary>
        protected override void OnCurveAttached()
        {
            // Subscriptions are made here and undone in OnCurveDetaching. The same style instances
            // must stay in place between the two, or the handlers on replaced instances are never
            // removed.
            this.PointCollectionChanged += new EventHandler<CollectionChangeEventArgs>(this.CurvePointsCollectionChanged);
            this.CurveStyle.PropertyChanged += new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
            this.DefaultPointLabelStyle.PropertyChanged += new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
            this.DefaultMarkerStyle.PropertyChanged += new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
            // Records whether the curve joined a zoomed chart. The base class can then treat its
            // range differently from curves that were present before the zoom.
            if ((this.Chart != null) && this.Chart.IsChartZoomed)
            {
                this.IsAddedInZoomState = true;
            }
            else
            {
                this.IsAddedInZoomState = false;
            }
        }

        /// <summary>
        /// Called when unselected point curve is detached from the curve collection of ChartInternal.
        /// </summary>
        protected override void OnCurveDetaching()
        {
            // Removing a new delegate works because delegate equality compares target and method,
            // so it matches the one added in OnCurveAttached.
            this.PointCollectionChanged -= new EventHandler<CollectionChangeEventArgs>(this.CurvePointsCollectionChanged);
            this.CurveStyle.PropertyChanged -= new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
            this.DefaultPointLabelStyle.PropertyChanged -= new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
            this.DefaultMarkerStyle.PropertyChanged -= new EventHandler<StyleChangedEventArgs>(this.CurveVisualPropertyChanged);
        }

        /// <summary>
        /// Whenever a property is changed the curve needs to be redrawn :
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl == null)
            {
                return;
            }

            this.Redraw();
            this.UpdateLegendDrawing();
        }

        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Need all this complexity to process the filtering")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            var xAxis = this.GetXAxis();
            var yAxis = this.GetYAxis();
            // Returns the plain data range when sizes are not wanted, when no marker or label is
            // visible, when the chart is zoomed, or when neither axis autoscales. In all of these
            // the geometry padding would have no effect.
            if (!considerGeometrySize ||
                (!this.DefaultMarkerStyle.Visibility && !this.DefaultPointLabelStyle.Visibility) ||
                (this.DrawingHandler.IsChartZoomed() || (!xAxis.AutoScale && !yAxis.AutoScale)))
            {
                return this.CurveMinMax;
            }

            // Create a New Instance from the curveMinMax everytime for avoiding the curveMinMax being updated which is taking place almost everywhere in the code.
            var filteredCurveMinMax = new XYMinMaxValues(null);

            // Returns early when CurveMinMax still equals the empty-state value, which means no
            // point has been added yet.
            if (filteredCurveMinMax == this.CurveMinMax)
            {
                return this.CurveMinMax;
            }

            // Update the current minmax only if the maximum geometry size is greater than the curve minmax values
            var xMinMaxInDrawingRegion = xAxis.GetAxisMinMax(this.XAxisUnitName.CategoryName);
            var yMinMaxInDrawingRegion = yAxis.GetAxisMinMax(this.YAxisUnitName.CategoryName);

            // Initially, the filtered minmax should be assigned with the Minimum and maximum values of drawing region
            filteredCurveMinMax.MinimumXValue = xMinMaxInDrawingRegion.MinimumValue;
            filteredCurveMinMax.MaximumXValue = xMinMaxInDrawingRegion.MaximumValue;
            filteredCurveMinMax.MinimumYValue = yMinMaxInDrawingRegion.MinimumValue;
            filteredCurveMinMax.MaximumYValue = yMinMaxInDrawingRegion.MaximumValue;

            // When the curve's data lies fully outside the visible range on either axis, padding
            // for its markers is pointless. The plain data range is returned instead.
            var isOverlap = !(this.CurveMinMax.MaximumYValue < yMinMaxInDrawingRegion.MinimumValue
                              || this.CurveMinMax.MinimumYValue > yMinMaxInDrawingRegion.MaximumValue);

            if ((this.CurveMinMax.MaximumXValue < xMinMaxInDrawingRegion.MinimumValue)
                || (this.CurveMinMax.MinimumXValue > xMinMaxInDrawingRegion.MaximumValue))
            {
                isOverlap = false;
            }

            if (!isOverlap)
            {
                return this.CurveMinMax;
            }

            // Get Dpi converted maximum for Marker or Label size
            var minimumXValueDpi = xAxis.ConvertToDpiValue(this.CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
            var maximumXValueDpi = xAxis.ConvertToDpiValue(this.CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);

            var xMinRegionDpi = xAxis.ConvertToDpiValue(xMinMaxInDrawingRegion.MinimumValue, XAxisUnitName.CategoryName);
            var xMaxRegionDpi = xAxis.ConvertToDpiValue(xMinMaxInDrawingRegion.MaximumValue, XAxisUnitName.CategoryName);

            var minimumYValueDpi = yAxis.ConvertToDpiValue(this.CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
            var maximumYValueDpi = yAxis.ConvertToDpiValue(this.CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);

            var yMinRegionDpi = yAxis.ConvertToDpiValue(yMinMaxInDrawingRegion.MinimumValue, YAxisUnitName.CategoryName);
            var yMaxRegionDpi = yAxis.ConvertToDpiValue(yMinMaxInDrawingRegion.MaximumValue, YAxisUnitName.CategoryName);

            // The two opposite corners of the data range in device units. Drawing a marker and a
            // label at each corner gives the furthest extent the geometry can reach.
            var minMaxPointList = new Point(minimumXValueDpi, maximumYValueDpi);

            var maaPointList = new Point(maximumXValueDpi, minimumYValueDpi);

            var listGeometry = new List<Point> { minMaxPointList, maaPointList };

            Rect markerBounds = new Rect(), labelBounds = new Rect(), filteredMarkerBounds = new Rect(), filteredLabelBounds = new Rect();

            // Calculate maximum Marker Size
            if (this.DefaultMarkerStyle.Visibility && this.DefaultMarkerStyle.Style != MarkerStyle.None)
            {
                var markerInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(this.DefaultMarkerStyle.Style);

                var markerGeometryVisual = markerInstance.GetGeometryVisual(listGeometry, this.DefaultMarkerStyle);
                if (markerGeometryVisual.Drawing != null)
                {
                    markerBounds = markerGeometryVisual.Drawing.Bounds;

                    // Checks every individually styled marker, so the largest per-point size is
                    // used to decide whether padding fits at all.
                    foreach (var keyValuePairMarker in this.dictPointAndMarkers)
                    {
                        var markerstyle = new PointStyle
                        {
                            Brush = keyValuePairMarker.Value.PointMarker.Brush,
                            Pen = keyValuePairMarker.Value.PointMarker.Pen,
                            Size = keyValuePairMarker.Value.PointMarker.Size,
                            Style = keyValuePairMarker.Value.PointMarker.Style,
                            Visibility = keyValuePairMarker.Value.PointMarker.Visibility,
                        };
                        var currentPoint = keyValuePairMarker.Key;
                        markerGeometryVisual = markerInstance.GetGeometryVisual(currentPoint, markerstyle);
                        if (markerGeometryVisual.Drawing != null)
                        {
                            filteredMarkerBounds.Width = filteredMarkerBounds.Width < markerGeometryVisual.Drawing.Bounds.Width ? markerGeometryVisual.Drawing.Bounds.Width : filteredMarkerBounds.Width;
                            filteredMarkerBounds.Height = filteredMarkerBounds.Height < markerGeometryVisual.Drawing.Bounds.Height ? markerGeometryVisual.Drawing.Bounds.Height : filteredMarkerBounds.Height;
                        }
                    }
                }
            }

            // Calculate maximum size needed
            if (this.DefaultPointLabelStyle.Visibility)
            {
                var markerGeometryVisual = LabelGeometry.GetGeometryVisual(this.DefaultPointLabelStyle, listGeometry, null);
                if (markerGeometryVisual.Drawing != null)
                {
                    labelBounds = markerGeometryVisual.Drawing.Bounds;

                    foreach (var keyValuePairPLabel in this.dictPointAndMarkers)
                    {
                        var pointLabel = keyValuePairPLabel.Value.PointLabel;
                        var currentPoint = keyValuePairPLabel.Key;
                        markerGeometryVisual = LabelGeometry.GetGeometryVisual(pointLabel, currentPoint);
                        if (markerGeometryVisual.Drawing != null)
                        {
                            filteredLabelBounds.Width = filteredLabelBounds.Width < markerGeometryVisual.Drawing.Bounds.Width ? markerGeometryVisual.Drawing.Bounds.Width : filteredLabelBounds.Width;
                            filteredLabelBounds.Height = filteredLabelBounds.Height < markerGeometryVisual.Drawing.Bounds.Height ? markerGeometryVisual.Drawing.Bounds.Height : filteredLabelBounds.Height;
                        }
                    }
                }
            }

            // The outer left and right edges across marker and label bounds, in device units.
            // These are compared with the visible region.
            var minXValue = Math.Min(markerBounds.Left, labelBounds.Left);
            var maxXValue = Math.Max(markerBounds.Right, labelBounds.Right);

            // Update the min in the DPI which only considers the height of the marker and label and adding it to the current min max on the axis.
            if (xAxis.AutoScale)
            {
                double minOffset = 0;
                double maxOffset = 0;

                // Padding is skipped when the widest marker or label is not smaller than the
                // canvas. Example: a label 600 wide on a canvas 500 wide would leave no room for
                // the axis to show it.
                if (this.DrawingHandler.FrontCanvasReferenceWidth > Math.Max(filteredMarkerBounds.Width, filteredLabelBounds.Width))
                {
                    if (minXValue < xMinRegionDpi)
                    {
                        // Example: a region starting at 40 with geometry reaching 25 gives an
                        // offset of 15, which widens the axis minimum.
                        minOffset = Math.Abs(xMinRegionDpi - minXValue);
                    }

                    if (maxXValue > xMaxRegionDpi)
                    {
                        maxOffset = Math.Abs(maxXValue - xMaxRegionDpi);
                    }
                }

                var xMinMax = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(minOffset, maxOffset, this.XAxisUnitName.CategoryName);

                filteredCurveMinMax.MinimumXValue = Math.Min(xMinMax.MinimumValue, filteredCurveMinMax.MinimumXValue);
                filteredCurveMinMax.MaximumXValue = Math.Max(xMinMax.MaximumValue, filteredCurveMinMax.MaximumXValue);
            }

            if (yAxis.AutoScale)
            {
                double minOffset = 0;
                double maxOffset = 0;
                // On the Y axis, device units grow downwards. The top edge is therefore compared
                // with the region maximum, and the bottom edge with the region minimum.
                var yValue = Math.Min(markerBounds.Top, labelBounds.Top);
                var yValue2 = Math.Max(markerBounds.Bottom, labelBounds.Bottom);

                if (this.DrawingHandler.FrontCanvasReferenceHeight > Math.Max(filteredMarkerBounds.Height, filteredLabelBounds.Height))
                {
                    if (yValue < yMaxRegionDpi)
                    {
                        minOffset = Math.Abs(yMaxRegionDpi - yValue);
                    }

                    if (yValue2 > yMinRegionDpi)
                    {
                        maxOffset = Math.Abs(yValue2 - yMinRegionDpi);
                    }
                }

                // The offsets are passed in swapped order because of the inverted Y direction.
                // maxOffset, from the bottom edge, extends the real minimum.
                var xMinMax = yAxis.GetUpdatedAxisMinMaxForExtraGeometrySize(maxOffset, minOffset, this.YAxisUnitName.CategoryName);

                filteredCurveMinMax.MinimumYValue = Math.Min(xMinMax.MinimumValue, filteredCurveMinMax.MinimumYValue);
                filteredCurveMinMax.MaximumYValue = Math.Max(xMinMax.MaximumValue, filteredCurveMinMax.MaximumYValue);
            }

            return filteredCurveMinMax;
        }

        protected override void MeasurePassForCurve()
        {
            // Records how many points this pass covered. UpdateNewlyAddedPoints then draws only
            // the points added after it.
            this.LastMeasurePassCounter = this.CurvePoints.Count;
            this.DpiConvertedSegments.Clear();
            this.pointsLibrary.Clear();

            // Nothing is measured for an empty, hidden or not yet ranged curve, or for one that
            // lies fully outside the view. ArrangePass then finds no segments and draws only
            // cleared children.
            if ((this.CurvePoints.Count == 0) || !this.CurveStyle.Visibility || (this.CurveMinMax == new XYMinMaxValues(null) || !this.IsCurveInDrawingRegion()))
            {
                return;
            }

            // Labels are pushed out past half the marker size, so they do not sit on top of the
            // marker.
            this.DefaultPointLabelStyle.Margin = this.GetMarginForLabel();
            IList<IList<Point>> segments;
            // The lock matches the one in AddPoint and RemovePoint, so segments are built from a
            // collection that is not being changed at the same time.
            lock (this)
            {
                segments = this.GetLineSegments(this.CurvePoints);
            }

            // convert them to cartesian pixel values
            foreach (var segmentPoints in segments.Select(segmentPoints => this.ConvertToReduceDpiPoints(segmentPoints)))
            {
                this.DpiConvertedSegments.Add(segmentPoints.Keys.ToList());
            }
        }

        protected override void ArrangePassForCurve()
        {
            if (this.Chart == null || this.DrawingHandler == null)
            {
                return;
            }

            // Every child visual is rebuilt on each arrange pass, so old markers and incremental
            // visuals do not pile up.
            this.Children.Clear();
            if (this.DpiConvertedSegments.Count != 0 && this.CurveStyle.Visibility)
            {
                // A dashed line has gaps that cannot be clicked. A transparent solid line of the
                // same thickness is drawn under it, so the whole line can still be hit.
                if (!Equals(this.CurveStyle.Pen.DashStyle, DashStyles.Solid))
                {
                    //To draw a background line
                    var transparentStyle = new LineStyle
                    {
                        Brush = this.CurveStyle.Brush,
                        IsClosed = this.CurveStyle.IsClosed,
                        IsFilled = this.CurveStyle.IsFilled,
                        Visibility = this.CurveStyle.Visibility,
                    };
                    var pen = new System.Windows.Media.Pen
                    {
                        Brush = Brushes.Transparent,
                        DashStyle = DashStyles.Solid,
                        Thickness = this.CurveStyle.Pen.Thickness,
                    };

                    transparentStyle.Pen = pen;
                    var geometryVisualTransparent = LineCurveGeometry.GetLineGeometryVisualWithCovering(this.DpiConvertedSegments, transparentStyle, 0);
                    this.Children.Add(geometryVisualTransparent);
                }

                //For Curve
                var geometryVisual = LineCurveGeometry.GetLineGeometryVisualWithCovering(this.DpiConvertedSegments, this.CurveStyle, 0);
                this.Children.Add(geometryVisual);

                if (this.DefaultMarkerStyle.Visibility && this.DefaultMarkerStyle.Style != MarkerStyle.None)
                {
                    if (this.EnableIndividualPointStyling)
                    {
                        // A new manager is built on every arrange. It gets the shared active and
                        // pending selection lists, so the selection lasts across redraws.
                        this.dataPointMgr = new DataPointManager(
                        this.ActivePointsList,
                        this.lstPointsToSelect,
                        this.MarkerHighlightStyle,
                        this.MarkerSelectionStyle,
                        this.ChartControl,
                        this.XAxisUnitName,
                        this.YAxisUnitName);

                        // Each new manager is subscribed to, and earlier managers are not
                        // unsubscribed here.
                        this.dataPointMgr.SelectedDataPoints.CollectionChanged += new NotifyCollectionChangedEventHandler(this.SelectedDataPointsCollectionChanged);

                        this.dataPointMgr.DataPointCollectionChanged += new EventHandler(this.DataPointMgrDataPointCollectionChanged);

                        // With individual styling on, each marker gets its own style from
                        // lstStyle, taken in the order of pointsLibrary values.
                        foreach (var marker in this.dataPointMgr.AddPoints(this.pointsLibrary, this.lstStyle))
                        {
                            marker.ContextMenu = this.GetContextMenu();
                            this.Children.Add(marker);

                            // Only the first marker for a target point is kept. A repeated key
                            // would otherwise make Add throw.
                            if (!this.dictPointAndMarkersFinal.ContainsKey(marker.TargetPoint))
                            {
                                this.dictPointAndMarkersFinal.Add(marker.TargetPoint, marker);
                            }
                        }
                    }
                    else
                    {
                        this.dataPointMgr = new DataPointManager(
                        this.ActivePointsList,
                        this.lstPointsToSelect,
                        this.MarkerHighlightStyle,
                        this.MarkerSelectionStyle,
                        this.ChartControl,
                        this.XAxisUnitName,
                        this.YAxisUnitName);

                        this.dataPointMgr.SelectedDataPoints.CollectionChanged += new NotifyCollectionChangedEventHandler(this.SelectedDataPointsCollectionChanged);

                        this.dataPointMgr.DataPointCollectionChanged += new EventHandler(this.DataPointMgrDataPointCollectionChanged);

                        foreach (var marker in this.dataPointMgr.AddPoints(this.pointsLibrary, this.DefaultMarkerStyle, this.DefaultPointLabelStyle))
                        {
                            marker.ContextMenu = this.GetContextMenu();
                            this.Children.Add(marker);
                            if (!this.dictPointAndMarkersFinal.ContainsKey(marker.TargetPoint))
                            {
                                this.dictPointAndMarkersFinal.Add(marker.TargetPoint, marker);
                            }
                        }
                    }
                }
            }

            // Segments are cleared after use so that a later incremental draw cannot reuse stale
            // device positions.
            this.DpiConvertedSegments.Clear();
            // Draws points that were added while the arrange was pending, for example during a
            // zoom out.
            this.UpdateNewlyAddedPoints(); // For updating when point is added during ZoomOut State
            this.SuspendUpdate = false;
        }

        /// <summary>
        /// Update rquired if the current view port range is lesser than the curve min max
        /// </summary>
        /// <returns></returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            // An empty range means no points, so there is nothing that could need a rescale.
            if (this.CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }

            return this.DrawingHandler.ChartAxesController.IsUpdaeRequired(this.XAxisUnitName, this.YAxisUnitName, this.GetMinMaxForCurve(true));
        }

        protected override bool IsCurveInDrawingRegion()
        {
            var xAxis = this.GetXAxis();
            var yAxis = this.GetYAxis();
            var xMinMaxInDrawingRegion = xAxis.GetAxisMinMax(this.XAxisUnitName.CategoryName);
            var yMinMaxInDrawingRegion = yAxis.GetAxisMinMax(this.YAxisUnitName.CategoryName);
            var retVal = true;
            if (this.CurveMinMax.MaximumYValue < yMinMaxInDrawingRegion.MinimumValue
                || this.CurveMinMax.MinimumYValue > yMinMaxInDrawingRegion.MaximumValue)
            {
                retVal = false;
            }

            if ((this.CurveMinMax.MaximumXValue < xMinMaxInDrawingRegion.MinimumValue)
                || (this.CurveMinMax.MinimumXValue > xMinMaxInDrawingRegion.MaximumValue))
            {
                retVal = false;
            }

            if (!retVal)
            {
                // A curve outside the view gets no arrange pass. The suspend flag is released here
                // instead, or later point changes would stay ignored.
                this.SuspendUpdate = false;
            }

            return retVal;
        }

        #endregion Overrides of CurveBase

        #region Adding and Removing of Points

        /// <summary>
        /// Add points to the curve.
        /// </summary>
        /// <param name="points">The list of points to be added.</param>
        /// <exception cref="ArgumentNullException">The value specified is null.</exception>
        public override void AddPoint(IList<Point> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            if (points.Count == 0)
            {
                return;
            }

            var lstNewPoints = new List<Point>();

            lock (this)
            {
                // Offsets are applied before the duplicate check. The same input given twice is
                // added once, and a new point gets the current default style.
                foreach (var newPoint in points.Select(point => new Point(point.X + this.XOffSet, point.Y + this.YOffSet)).Where(newPoint => !this.CurvePoints.Contains(newPoint)))
                {
                    this.CurvePoints.Add(newPoint);
                    if (!this.dictPointsAndStyle.ContainsKey(newPoint))
                    {
                        this.dictPointsAndStyle.Add(newPoint, this.DataPointStyle);
                    }

                    lstNewPoints.Add(newPoint);
                }
            }

            // IsSegmentPresent is OR-ed so that a gap or segment found earlier is never reset by a
            // later batch.
            this.IsSegmentPresent = this.UpdateCurveMinMax(lstNewPoints) || this.IsSegmentPresent;

            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        /// <summary>
        /// Add points to the curve.
        /// </summary>
        /// <param name="pt">Point to be added.</param>
        public override void AddPoint(Point pt)
        {
            var finalPoint = new Point(pt.X + this.XOffSet, pt.Y + this.YOffSet);
            lock (this)
            {
                if (this.CurvePoints.Contains(finalPoint))
                {
                    return;
                }

                this.CurvePoints.Add(finalPoint);
            }

            // This overload gives the point no style entry, so GetDataPointStyle returns a fresh
            // default for it.
            this.IsSegmentPresent = this.UpdateCurveMinMax(finalPoint) || this.IsSegmentPresent;
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        /// <summary>
        /// Add points to the curve when EnableIndividualStyling is enabled.
        /// </summary>
        /// <param name="pointsDictionary">Indicates a points collection with its corresponding style.</param>
        /// <exception cref="ArgumentNullException">The value specified is null.</exception>
        public void AddPoint(Dictionary<Point, InteractiveDataPointStyle> pointsDictionary)
        {
            if (pointsDictionary == null)
            {
                throw new ArgumentNullException("pointsDictionary");
            }

            if (pointsDictionary.Count == 0)
            {
                return;
            }

            var lstNewPoints = new List<Point>();

            lock (this)
            {
                foreach (var newPoint in pointsDictionary)
                {
                    var finalPoint = new Point(newPoint.Key.X + this.XOffSet, newPoint.Key.Y + this.YOffSet);
                    if (!this.CurvePoints.Contains(finalPoint))
                    {
                        this.CurvePoints.Add(finalPoint);
                        if (this.dictPointsAndStyle.ContainsKey(finalPoint))
                        {
                            // A new style replaces the old one only when the point itself is new.
                            // Styles for points already present are left as they are.
                            this.dictPointsAndStyle[finalPoint] = newPoint.Value;
                        }
                        else
                        {
                            this.dictPointsAndStyle.Add(finalPoint, newPoint.Value);
                        }

                        lstNewPoints.Add(finalPoint);
                    }
                }
            }

            this.IsSegmentPresent = this.UpdateCurveMinMax(lstNewPoints) || this.IsSegmentPresent;

            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        /// <summary>
        /// Remove a point from the curve.
        /// </summary>
        /// <param name="pt">The point that to be remove</param>
        public override void RemovePoint(Point pt)
        {
            var finalPoint = new Point(pt.X + this.XOffSet, pt.Y + this.YOffSet);

            lock (this)
            {
                this.CurvePoints.Remove(finalPoint);
                this.CheckAndRemovePoint(finalPoint);
                // The redraw runs inside the lock, before the min/max is recomputed. The range
                // used for the redraw is therefore the one from before the removal.
                this.Redraw();
            }

            this.UpdateCurveMinMax();
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        private void CheckAndRemovePoint(Point pt)
        {
            // Only points that had a visible marker have a reverse entry. Others are left with
            // their style entry in place.
            if (!this.pointsLibrary.ContainsValue(pt))
            {
                return;
            }

            // pointsLibrary maps reduced-DPI points to real points. This lookup goes backwards,
            // from value to key, and takes the first match.
            var library = this.pointsLibrary.FirstOrDefault(x => x.Value == pt);

            if (this.dictPointAndMarkers.ContainsKey(library.Key))
            {
                this.dictPointAndMarkers[pt].Dispose();
                this.dictPointAndMarkers.Remove(pt);
            }

            if (this.dictPointsAndStyle.ContainsKey(pt))
            {
                this.dictPointsAndStyle.Remove(pt);
            }

            this.lstPointsToSelect.Remove(library.Key);
        }

        /// <summary>
        /// Remove a point from the curve.
        /// </summary>
        /// <param name="index"> The index of the point to be removed</param>
        /// <exception cref="ArgumentOutOfRangeException">when the value specified is out of range.</exception>
        public override void RemovePointAt(int index)
        {
            // An index equal to Count passes this check, and the indexer below then throws
            // ArgumentOutOfRangeException.
            if (index > this.CurvePoints.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            lock (this)
            {
                var pointToBeRemoved = this.CurvePoints[index];

                this.CurvePoints.RemoveAt(index);

                this.CheckAndRemovePoint(pointToBeRemoved);
            }

            this.UpdateCurveMinMax();
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// Remove points from the curve
        /// </summary>
        /// <param name="points">Specifies the list of points to be removed</param>
        /// <exception cref="ArgumentNullException">The value specified is null</exception>
        public override void RemovePoint(IList<Point> points)
        {
            lock (this)
            {
                if (points == null)
                {
                    throw new ArgumentNullException("points");
                }

                foreach (var projectedPoint in points.Select(point => new Point(point.X + this.XOffSet, point.Y + this.YOffSet)))
                {
                    this.CurvePoints.Remove(projectedPoint);
                    this.CheckAndRemovePoint(projectedPoint);
                }
            }

            this.UpdateCurveMinMax();
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// Remove all the points in the curve
        /// </summary>
        public override void RemoveAllPoints()
        {
            lock (this)
            {
                this.CurvePoints.Clear();
                // Markers are disposed before the dictionary is cleared, so none is left holding
                // resources with no way to reach it.
                foreach (var curveMarkerValue in this.dictPointAndMarkers.Values)
                {
                    curveMarkerValue.Dispose();
                }

                this.dictPointAndMarkers.Clear();
                this.dictPointsAndStyle.Clear();
            }

            this.UpdateCurveMinMax();
            // Refresh rather than Remove, so listeners treat it as a full reset.
            this.RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        #endregion Adding and Removing of Points

        #region Point Styling

        /// <summary>
        /// Gets the data point style corressponding to the specified curve point.
        /// </summary>
        /// <param name="pt">Specifies a point to get the corressponding style.</param>
        /// <returns>Returns the specified curve point's style.</returns>
        public InteractiveDataPointStyle GetDataPointStyle(Point pt)
        {
            var projectedPoint = new Point(pt.X + this.XOffSet, pt.Y + this.YOffSet);

            // Unknown points get a fresh default style, not null. Changing the result does not
            // affect any point.
            return this.dictPointsAndStyle.ContainsKey(projectedPoint) ? this.dictPointsAndStyle[projectedPoint] : new InteractiveDataPointStyle();
        }

        /// <summary>
        /// Sets individual data point Style.
        /// This can take effect when EnableIndividualStyling is set to true.
        /// If EnableIndividualStyling is false then the value will be overridden by  the DataPointStyle.
        /// </summary>
        /// <param name="pt">Specifies the point where the style need to be applied.</param>
        /// <param name="style">Specifies the style to be applied for the point.</param>
        /// <returns>Returns flag indicating whether a style is applied or not.</returns>
        public bool SetDataPointStyle(Point pt, InteractiveDataPointStyle style)
        {
            if (!this.EnableIndividualPointStyling)
            {
                // Per-point styling is rejected outright when the feature is off, so no style is
                // stored and then ignored.
                throw new System.InvalidOperationException("EnableIndividualPointStyling Property must be set to true to use this feature");
            }

            if (style == null)
            {
                return false;
            }

            var projectedPoint = new Point(pt.X + this.XOffSet, pt.Y + this.YOffSet);
            // Only points already on the curve can be styled. Unknown points return false and are
            // not added.
            if (!this.dictPointsAndStyle.ContainsKey(projectedPoint))
            {
                return false;
            }

            this.dictPointsAndStyle[projectedPoint] = style;
            return true;
        }

        #endregion Point Styling

        /// <summary>
        /// Returns a list of graphics that would be used when the curve is displayed when the legend is attached
        /// </summary>
        /// <returns>List of Style.</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            var legendList = new List<DrawingVisual>();
            if (this.Legend.Graphics != null)
            {
                if (this.CurveStyle.Visibility)
                {
                    var pts = new List<Point>
                    {
                        new Point(0, (this.LegendGraphicsSize.Height / 2) - (this.CurveStyle.Pen.Thickness / 2)),
                        new Point(this.LegendGraphicsSize.Width, (this.LegendGraphicsSize.Height / 2) - (this.CurveStyle.Pen.Thickness / 2)),
                    };
                    legendList.Add(LineCurveGeometry.GetLineGeometryVisual(pts, this.CurveStyle, 0));
                }

                if (this.DefaultMarkerStyle.Visibility && this.DefaultMarkerStyle.Style != MarkerStyle.None)
                {
                    var markInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(this.DefaultMarkerStyle.Style);
                    legendList.Add(markInstance.GetGeometryVisual(new Point(this.LegendGraphicsSize.Width / 2, this.LegendGraphicsSize.Height / 2), this.DefaultMarkerStyle));
                }
            }

            return legendList;
        }

        /// <summary>
        /// Applys Selection Changed Template.
        /// </summary>
        internal override void ApplySelectionTemplate()
        {
            this.ApplyCurveStyle();
        }

        /// <summary>
        /// Applies Unselection Style.
        /// </summary>
        internal override void ApplyUnselectionTemplate()
        {
            if (this.IsHiglighted)
            {
                // doCopy is cleared for the duration of HighlightCurveChanged, so the unselected
                // style copied just before is not overwritten with the selection style still
                // shown.
                this.doCopy = false;
                this.CopyCurveStyles(this.unHighlightCurveStyle, this.unSelectCurveStyle);
                this.HighlightCurveChanged(true);
                this.doCopy = true;
            }
            else
            {
                this.ApplyLineSelectionStyle(this.unSelectCurveStyle);
            }
        }

        /// <summary>
        ///  Applies Selection Changed event.
        /// </summary>
        /// <param name="isSelected">Sender</param>
        internal override void SelectionCurveChanged(bool isSelected)
        {
            if (isSelected)
            {
                this.ApplySelectionTemplate();
            }
            else
            {
                this.ApplyUnselectionTemplate();
            }
        }

        /// <summary>
        /// Highlight Curve Change.
        /// </summary>
        /// <param name="isHighlighted">Sender Object.</param>
        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            if (isHighlighted)
            {
                // Saves the current look before the highlight is applied, so un-highlighting can
                // restore it.
                if (this.doCopy)
                {
                    this.CopyCurveStyles(this.unHighlightCurveStyle, this.CurveStyle);
                }

                if (this.CurveHighlightStyle != null)
                {
                    // When the curve is both selected and highlighted, the highlight thickness is
                    // checked against the selection style, so the highlight stays visibly thicker.
                    if (this.IsSelected)
                    {
                        var diffStyle = this.CurveSelectionStyle ?? CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
                        var thickness = ValidateCurveHighlightThickness(this.CurveHighlightStyle, diffStyle);
                        this.ApplyLineSelectionStyle(this.CurveHighlightStyle);
                        var pen = new System.Windows.Media.Pen(this.CurveHighlightStyle.Pen.Brush, thickness) { DashStyle = this.CurveHighlightStyle.Pen.DashStyle };
                        // A new Pen is assigned instead of changing the existing one, which may be
                        // shared or frozen.
                        this.CurveHighlightStyle.Pen = pen;
                    }
                    else
                    {
                        var thickness = ValidateCurveHighlightThickness(this.CurveHighlightStyle, this.CurveStyle);
                        this.ApplyLineSelectionStyle(this.CurveHighlightStyle);
                        var pen = new System.Windows.Media.Pen(this.CurveHighlightStyle.Pen.Brush, thickness) { DashStyle = this.CurveHighlightStyle.Pen.DashStyle };
                        this.CurveHighlightStyle.Pen = pen;
                    }
                }
                else
                {
                    this.ApplyDefaultLineHighlightStyle();
                }
            }
            else
            {
                this.ApplyLineSelectionStyle(this.unHighlightCurveStyle);
            }
        }

        /// <summary>
        /// Hidden Line Template.
        /// </summary>
        internal override void ApplyHiddenTemplate()
        {
            this.CurveStyle.Visibility = !this.IsHidden;

            if (this.Legend != null)
            {
                this.Legend.Visibility = this.CurveStyle.Visibility;
            }
        }

        #region Dispose

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                lock (this)
                {
                    // Checked under the lock, so two Dispose calls clear the collections only
                    // once. The base Dispose still runs each time because it is in finally.
                    if (this.disposed)
                    {
                        return;
                    }

                    if (disposing)
                    {
                        this.dictPointAndMarkers.Clear();
                        this.dictPointAndMarkersFinal.Clear();
                        this.dictPointsAndStyle.Clear();
                        this.pointsLibrary.Clear();
                    }

                    this.disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion Dispose

        #region Point Selection

        /// <summary>
        /// Delete all the selected data points.
        /// </summary>
        public void DeleteSelectedDataPoints()
        {
            this.dataPointMgr?.DeleteSelectedPoints();
        }

        /// <summary>
        /// Select the specified data point.
        /// </summary>
        /// <param name="targetPoint">Specifies a point to be selected.</param>
        public void SelectDataPoint(Point targetPoint)
        {
            // A point that is not on the curve, or any point before markers exist, is ignored. A
            // point on the curve but not in the marker map throws.
            if (!this.CurvePoints.Contains(targetPoint) || this.pointsLibrary.Count == 0)
            {
                return;
            }

            if (!this.pointsLibrary.ContainsValue(targetPoint))
            {
                throw new InvalidDataException("Point Does not exist in the CurvePoint Collection");
            }

            this.lstPointsToSelect.Add(this.pointsLibrary.FirstOrDefault(x => x.Value == targetPoint).Key);

            // Selection takes effect through a full measure and arrange. The new manager reads
            // lstPointsToSelect while it builds the markers.
            this.MeasurePassForCurve();
            this.ArrangePassForCurve();
        }

        /// <summary>
        /// Select the data point that is found in the specified index.
        /// </summary>
        /// <param name="index">Specifies a point's index that need to be selected.</param>
        public void SelectDataPointAt(int index)
        {
            // An index equal to Count passes this check and throws in the indexer below.
            if (index > this.CurvePoints.Count)
            {
                return;
            }

            if (this.pointsLibrary.Count == 0)
            {
                return;
            }

            var pnt = this.CurvePoints[index];
            if (!this.pointsLibrary.ContainsValue(pnt))
            {
                throw new InvalidDataException("Point Does not exist in the CurvePoint Collection");
            }

            this.lstPointsToSelect.Add(this.pointsLibrary.FirstOrDefault(x => x.Value == pnt).Key);

            this.MeasurePassForCurve();
            this.ArrangePassForCurve();
        }

        /// <summary>
        /// Return a selected data points
        /// </summary>
        /// <returns></returns>
        public IList<Point> GetAllSelectedDataPoints()
        {
            return this.ActivePointsList.Select(point => point.ActualPoint).ToList();
        }

        #endregion Point Selection

        #region Private Member Functions

        private ContextMenu GetContextMenu()
        {
            var contextMenu = new ContextMenu();
            var deleteItem = new MenuItem
            {
                Header = "Delete Selected Points",
            };
            deleteItem.Click += MenuItemClicked;
            contextMenu.Items.Add(deleteItem);

            return contextMenu;
        }

        private void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            this.dataPointMgr.DeleteSelectedPoints();
        }

        private Thickness GetMarginForLabel()
        {
            var marginshift = new Thickness
            {
                Left = this.DefaultMarkerStyle.Size.Width / 2 + 10,
            };

            marginshift.Right = marginshift.Left;

            marginshift.Top = this.DefaultMarkerStyle.Size.Height / 2 + 10;

            marginshift.Bottom = marginshift.Top;
            return marginshift;
        }
        #endregion Private Member Functions

        #region Curve Selection or UnSelection

        private IList<IList<Point>> GetLineSegments(IList<Point> curvePoints)
        {
            IList<IList<Point>> pointLists = new List<IList<Point>>();
            var xaxis = this.GetXAxis() as LogAxis;
            var yaxis = this.GetYAxis() as LogAxis;
            // Segmenting is done by the axes controller when gaps are present or when either axis
            // is logarithmic. Otherwise all points form one segment.
            if (this.IsSegmentPresent || (xaxis != null) || (yaxis != null))
            {
                pointLists = this.DrawingHandler.ChartAxesController.GetLineSegments(this.XAxisUnitName, this.YAxisUnitName, curvePoints);
            }
            else
            {
                var pts = new List<Point>(curvePoints);
                pointLists.Add(pts);
            }

            return pointLists;
        }

        private Dictionary<Point, Point> ConvertToReduceDpiPoints(IList<Point> segmentPoints)
        {
            var pts = this.DrawingHandler.ChartAxesController.ConvertToReducedDPIPointsDict(segmentPoints, this.CurveMinMax, this.XAxisUnitName, this.YAxisUnitName, true);
            // The mapping of each call is merged into the library, so callers that convert
            // several segments keep all of them.
            foreach (var pair in pts)
            {
                this.pointsLibrary[pair.Key] = pair.Value;
            }

            this.lstStyle.Clear();
            // lstStyle follows the order of the dictionary values. Points with no style entry get
            // the curve's DataPointStyle, so its positions match the marker order.
            foreach (var point in this.pointsLibrary.Values)
            {
                this.lstStyle.Add(this.dictPointsAndStyle.ContainsKey(point) ? this.dictPointsAndStyle[point] : this.DataPointStyle);
            }

            return pts;
        }

        private static IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> getOrignalPointsFromDpiPoints)
        {
            return getOrignalPointsFromDpiPoints.Select(tmpPoints => tmpPoints.Select(GetStringForPoint).ToList()).Cast<IList<string>>().ToList();
        }

        private static string GetStringForPoint(Point pt)
        {
            var xFormat = CurveUtility.GetLabelFormat(pt.X, 3);
            var yFormat = CurveUtility.GetLabelFormat(pt.Y, 3);
            var tmpPointX = pt.X.ToString(xFormat, CultureInfo.CurrentCulture);
            var tmpPointY = pt.Y.ToString(yFormat, CultureInfo.CurrentCulture);
            return tmpPointX + " , " + tmpPointY;
        }

        /// <summary>
        /// Updates the style for this Curve
        /// </summary>
        private void ApplyCurveStyle()
        {
            // Saves what is on screen now, the pre-highlight look if highlighted, so un-selection
            // restores it and not a highlight colour.
            this.CopyCurveStyles(this.unSelectCurveStyle, this.IsHiglighted ? this.unHighlightCurveStyle : this.CurveStyle);
            if (this.CurveSelectionStyle != null)
            {
                this.ApplyLineSelectionStyle(this.CurveSelectionStyle);
            }
            else
            {
                this.ApplyDefaultLineSelectionStyle();
            }

            // A highlighted curve records the selection look as its un-highlight state. Leaving
            // the highlight then shows the selection style.
            if (this.IsHiglighted)
            {
                this.CopyCurveStyles(this.unHighlightCurveStyle, this.CurveStyle);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "Required to be type safe for various style types")]
        private void CopyCurveStyles(LineStyle lineStyle, LineStyle sourceLineStyle)
        {
            // References are copied, not cloned, so both styles share the same Pen and Brush
            // objects.
            lineStyle.Pen = sourceLineStyle.Pen;
            lineStyle.Brush = sourceLineStyle.Brush;
        }

        private void ApplyLineSelectionStyle(LineStyle lineStyle)
        {
            // Null parts are skipped so that a partial style keeps the curve's current pen or
            // brush.
            if (lineStyle.Pen != null)
            {
                this.CurveStyle.Pen = lineStyle.Pen;
            }

            if (lineStyle.Brush != null)
            {
                this.CurveStyle.Brush = lineStyle.Brush;
            }
        }

        private void ApplyDefaultLineHighlightStyle()

        {
            var lstyle = CurveSelectionAndHighlightHelper.GetDefaultLineHighlightStyle();
            if (this.IsSelected)
            {
                var diffStyle = this.CurveSelectionStyle ?? CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
                var thickness = ValidateCurveHighlightThickness(lstyle, diffStyle);
                var pen = new System.Windows.Media.Pen(lstyle.Pen.Brush, thickness) { DashStyle = lstyle.Pen.DashStyle };
                this.CurveStyle.Pen = pen;
                this.CurveStyle.Brush = lstyle.Brush;
            }
            else
            {
                var thickness = ValidateCurveHighlightThickness(lstyle, this.CurveStyle);
                var pen = new System.Windows.Media.Pen(lstyle.Pen.Brush, thickness) { DashStyle = lstyle.Pen.DashStyle };
                this.CurveStyle.Pen = pen;
                this.CurveStyle.Brush = lstyle.Brush;
            }
        }

        private void ApplyDefaultLineSelectionStyle()
        {
            var lstyle = CurveSelectionAndHighlightHelper.GetDefaultLineSelectionStyle();
            this.CurveStyle.Pen = lstyle.Pen;
            this.CurveStyle.Brush = lstyle.Brush;
        }

        /// <summary>
        /// If the highlight style thickness is LE to the curve style then changes it for more thickness
        /// </summary>
        /// <param name="lineStyle">The curve selection/highlight style</param>
        /// <param name="sourceLinestyle">The curve normal style</param>
        /// <returns>This will have the highlight/selecion thickness</returns>
        private static double ValidateCurveHighlightThickness(LineStyle lineStyle, LineStyle sourceLinestyle)
        {
            // Example: highlight thickness 2 and normal thickness 3 gives 4. Highlight 5 and
            // normal 3 stays at 5.
            if (lineStyle.Pen.Thickness <= sourceLinestyle.Pen.Thickness)
            {
                return sourceLinestyle.Pen.Thickness + 1;
            }

            return lineStyle.Pen.Thickness;
        }
        #endregion Curve Selection or UnSelection
    }
}
