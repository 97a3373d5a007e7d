#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Utility;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents a collection of plotted data points. 
    /// </summary>
    /// <remarks>
    /// <para>This element is a collection of <see cref="T:System.Windows.Point" />, representing the points being compared.</para>
    /// <para>Instance of <see cref="InteractivePointCurve" /> element is instantiated standalone or through Chart UI library.</para>
    /// <para>Plotted Points are collection of <see cref="T:System.Windows.Point" />.</para>
    /// <para>
    /// <strong>Note:</strong> Plotted Point selection feature is applicable only if the plotted points are present in the curve.It is not applicable for the points which are attached outside the curve.
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>The following example illustrates how to add and display <see cref="InteractivePointCurve"/> element to the <see cref="Mimera.GALSATIX.Chart.ChartControl"/> instance.</para>
    /// <code>
    /// // A List of points that needs to be charted.
    /// List<![CDATA[<Point>]]> points = new List<![CDATA[<Point>]]>();
    /// points.Add(new Point(50, 129146));
    /// points.Add(new Point(60, 199103));
    /// points.Add(new Point(70, 220318));
    /// points.Add(new Point(80, 367092));
    /// points.Add(new Point(90, 323597));
    /// points.Add(new Point(100, 281203));
    /// points.Add(new Point(110, 333116));
    /// points.Add(new Point(120, 319986));
    /// points.Add(new Point(130, 435358));
    /// points.Add(new Point(140, 419355));
    /// points.Add(new Point(150, 412790));
    /// 
    /// // Instantiating InteractivePointCurve element.
    /// InteractivePointCurve pointCurve = new InteractivePointCurve("Coulomb", "RFU");
    /// 
    /// // Plots list of data points.
    /// pointCurve.AddPoint(points);
    /// 
    /// this.Chart.AttachCurveOnLeftAxis(pointCurve, true);
    ///</code>
    /// </example>
    public sealed class InteractivePointCurve : CurveBase
    {

        #region --- Private Member Variables ---

        private bool allowRedraw;
        private Dictionary<Point, DataPointElement> dictPointsAndStyle;
        private bool isFromOpeation;
        private Dictionary<Point, Point> pointsLibrary;
        #endregion

        #region --- Properties ---

        ///<summary>
        /// Represents the style that needs to be applied
        /// for the points on the curve, when curve is selected.
        ///</summary>
        public LineStyles CurveStyles { get; private set; }

        ///<summary>
        /// Represents the style that needs to be applied
        /// for the point Geometry on the curve.
        ///</summary>
        public PointStyles MarkerStyles { get; private set; }

        /// <summary>
        /// Gets or sets the style which decorates the label for points on the curve.
        /// </summary>
        public LabelStyle Label { get; set; }

        /// <summary>
        /// Represents how individual point styling needs to be considered.
        /// </summary>
        public Boolean IsIndividualPointStylingEnabled { get; set; }

        /// <summary>
        /// Enables the end user to delete the element using UI.
        /// This can be performed using "Delete" key or another provided UI mechanism.
        /// </summary>
        public Boolean IsDeletingElementUsingUIEnabled { get; set; }

        /// <summary>
        /// Enables the end user to multiselect elements using UI.
        /// This can be performed using "CTRL" key or "SHIFT" key or other provided UI mechanism.
        /// </summary>
        public Boolean IsMultiselectEnabled { get; set; }

        /// <summary>
        /// This property represents the collection of selected points.
        /// </summary>
        public List<DataPointElement> SelectedPoints { get; private set; }

        /// <summary>
        /// This property represents the collection of hidden points.
        /// </summary>
        private List<DataPointElement> HiddenPoints { get; set; }

        ///<summary>
        /// Represents whether the curve is selected.
        ///</summary>
        public override bool IsSelected
        {
            get
            {
                return IsCurveSelected;
            }
            set
            {
                // This only acts on a real change and when curve selection is enabled. Selecting
                // the curve selects all its points, and deselecting clears SelectedPoints.
                if (IsCurveSelected != value && IsCurveSelectedEnabled)
                {
                    IsCurveSelected = value;
                    if (IsCurveSelected)
                    {
                        SelectAllPoints();
                    }
                    else
                    {
                        UnSelectAllPoints();
                    }
                }

            }
        }

        ///<summary>
        /// Represents whether the curve is highlighted.
        ///</summary>
        public override bool IsHiglighted
        {
            get
            {
                return IsHighlighted;
            }
            set
            {
                // This only acts on a real change and when curve highlighting is enabled. The
                // state is passed to every point.
                if (IsHighlighted != value && IsHighlightedEnabled)
                {
                    IsHighlighted = value;
                    if (IsHighlighted)
                    {
                        HighlightAllPoints();
                    }
                    else
                    {
                        UnHighlightAllPoints();
                    }
                }
            }
        }
        /// <summary>
        /// This property controles whether chart needs to be redrawn
        /// and also to prevent measure and arrage pass during the time
        /// of curve creation itself.
        /// </summary>
        internal Boolean AllowRedraw
        {
            get { return allowRedraw; }
            set
            {
                // Setting the same value again is ignored. Only a change to true starts a redraw.
                if (allowRedraw == value)
                {
                    return;
                }
                allowRedraw = value;
                if (allowRedraw)
                {
                    RedrawCurve();
                }
            }
        }
        internal override IElementStyle CurrentCurveStyle
        {
            get { return CurveStyles.DefaultStyle; }
        }
        #endregion

        #region --- Constructor ---
        /// <summary>
        /// Constructxor for the InteractivePointCurve.
        /// </summary>
        /// <param name="unitNameX">A string represents the name of the unit in  X-axis</param>
        /// <param name="unitNameY">A string represents the name of the unit in  Y-axis</param>
        public InteractivePointCurve(string unitNameX, string unitNameY)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Constructxor for the InteractivePointCurve.
        /// </summary>
        /// <param name="unitNameX">Unit name in x-axis</param>
        /// <param name="unitNameY">Unit name in y-axis</param>
        public InteractivePointCurve(AxisUnitName unitNameX, AxisUnitName unitNameY)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        private void CommonConstructorIntialization()
        {
            CurveStyles = CurveSelectionAndHighlightHelper.GetLineStyle();
            MarkerStyles = new PointStyles(true);
            Label = new LabelStyle();
            this.CanUpdateAxisMinMax = true;
            dictPointsAndStyle = new Dictionary<Point, DataPointElement>();
            SelectedPoints = new List<DataPointElement>();
            HiddenPoints = new List<DataPointElement>();
            IsIndividualPointStylingEnabled = false;
            Focusable = true;
            isFromOpeation = false;
        }

        #endregion

        #region --- New operation performed on flat curve ---

        /// <summary>
        /// Event handler method to get callback on 
        /// any operation performed on collection of points.
        /// </summary>
        /// <param name="sender">collection of points</param>
        /// <param name="e">Details of object added/removed</param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Events are ignored while updates are suspended or while the curve is not on a chart.
            // The next full measure and arrange pass picks up the points.
            if (this.SuspendUpdate || this.ChartControl == null)
            {
                return;
            }
            // An add is drawn incrementally when the axes can stay as they are. Any other change
            // rebuilds the whole curve.
            if (e.Action == CollectionChangeAction.Add)
            {
                if (UpdateNewlyAddedPoints())
                {
                    this.DrawingHandler.Redraw();
                }
            }
            else //Other actions like Remove, Move, refresh, etc
            {
                Redraw();
            }
        }


        #endregion --- New operation performed on flat curve ---

        #region -- On Point Status Changed (Operation performed on Points) --
        private void OnPointStatusChanged(object sender, PointStatusChangedEventArgs e)
        {
            if (e.OperationType == OperationTypes.Selection)
            {
                PerformOperationOnSelection(e);
            }

            if (e.OperationType == OperationTypes.Deletion)
            {
                PerformOperationOnDeletion();
            }
        }


        private void PerformOperationOnDeletion()
        {
            // Deletion removes every selected point, not just the one that raised the event.
            RemovePoint(SelectedPoints.Select(selctedPoint => selctedPoint.Point).ToList());
        }

        private void PerformOperationOnSelection(PointStatusChangedEventArgs e)
        {
            // When multiselect is off, selecting a new point deselects the others. The loop runs
            // over a copy because each IsSelected = false raises the event again and removes that
            // point from SelectedPoints.
            if (e.Element.IsSelected && !SelectedPoints.Contains(e.Element))
            {
                if (!IsMultiselectEnabled)
                {
                    List<DataPointElement> tempSelectedPoints = new List<DataPointElement>();
                    tempSelectedPoints.AddRange(SelectedPoints);
                    foreach (var selcetedPoint in tempSelectedPoints)
                    {
                        selcetedPoint.IsSelected = false;
                    }
                }
                SelectedPoints.Add(e.Element);
            }
            // A deselected point is taken out of the list. This path also runs when the loop above
            // clears other points.
            if (!e.Element.IsSelected && SelectedPoints.Contains(e.Element))
            {
                SelectedPoints.Remove(e.Element);
            }
        }
        #endregion

        #region OnKeyDown

        /// <summary>
        /// To support user interaction, when pressing a key on the keyboard.
        /// </summary>
        /// <param name="e">A KeyEventArgs that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // base.OnKeyDown runs before the null check, so a null argument reaches the base class
            // first.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Delete only acts when UI deletion is enabled. It removes the current selection.
            if (e.Key == Key.Delete && IsDeletingElementUsingUIEnabled)
            {
                PerformOperationOnDeletion();
            }
        }

        #endregion OnKeyDown

        #region --- Legend Related ---

        /// <summary>
        /// When overridden in a derived class, used to obtain the graphical representation associated with the legend item(s).
        /// </summary>
        /// <returns>A collection of drawing visuals to use as the legend symbol.</returns>
        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> drawingVisualList = new List<DrawingVisual>();
            // A legend symbol is drawn only when the default marker is visible and has a shape.
            // Otherwise the list is empty.
            if ((this.Legend.Graphics != null) && MarkerStyles.DefaultStyle.Visibility
                    && MarkerStyles.DefaultStyle.Style != MarkerStyle.None)
            {
                MarkerGeometry geometryInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(MarkerStyles.DefaultStyle.Style);
                // The marker sits in the centre of the legend symbol area.
                drawingVisualList.Add(geometryInstance.GetGeometryVisual(new Point(0.5 * this.LegendGraphicsSize.Width, 0.5 * this.LegendGraphicsSize.Height), MarkerStyles.DefaultStyle));
            }
            return drawingVisualList;
        }

        internal override void ApplySelectionTemplate()
        {
        }

        internal override void ApplyUnselectionTemplate()
        {
        }

        internal override void SelectionCurveChanged(bool isSelected)
        {

        }
        internal override void HighlightCurveChanged(bool isHighlighted)
        {

        }
        internal override void ApplyHiddenTemplate()
        {
            // Hiding turns off all three marker states, so a selected or highlighted point cannot
            // show again. The legend follows the default visibility.
            if (this.IsHidden)
            {
                MarkerStyles.DefaultStyle.Visibility = false;
                MarkerStyles.SelectionStyle.Visibility = false;
                MarkerStyles.HighlightStyle.Visibility = false;
            }
            else
            {
                MarkerStyles.DefaultStyle.Visibility = true;
                MarkerStyles.SelectionStyle.Visibility = true;
                MarkerStyles.HighlightStyle.Visibility = true;
            }
            if (this.Legend != null)
            {
                this.Legend.Visibility = MarkerStyles.DefaultStyle.Visibility;
            }
        }

        #endregion

        #region --- Plotted Point Addition ---

        ///<summary>
        /// Add a point on curve.
        ///</summary>
        ///<param name="points">Point to add</param>
        public override void AddPoint(IList<Point> points)
        {
            // An empty list throws ArgumentNullException just as null does.
            if (points == null || points.Count == 0)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture,
                                                              "Input argument should not be null"));
            }

            var newlyAddedPoints = new List<Point>();
            lock (this)
            {
                // Offsets are applied first, and duplicates are judged on the offset point, so a
                // point already on the curve is skipped quietly. Duplicates inside the input list
                // are also dropped, because each accepted point goes into CurvePoints before the
                // next one is tested.
                foreach (Point tempPoint in points.Select(point => new Point(point.X + XOffSet, point.Y + YOffSet)).Where(newPoint => !CurvePoints.Contains(newPoint)))
                {
                    CurvePoints.Add(tempPoint);
                    // A style entry may already exist for this point. In that case it is kept.
                    if (!dictPointsAndStyle.ContainsKey(tempPoint))
                    {
                        // Each point gets its own copies of the curve's marker and label styles,
                        // so later per-point changes do not reach the curve defaults.
                        dictPointsAndStyle.Add(tempPoint, new DataPointElement
                        {
                            Point = tempPoint,
                            MarkerStyles = new PointStyles(MarkerStyles),
                            LabelStyle = new LabelStyle(Label)
                        });
                    }
                    newlyAddedPoints.Add(tempPoint);
                }
            }


            //To support the initial respone for Plotted Point addition.
            IsSegmentPresent = UpdateCurveMinMax(newlyAddedPoints) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        ///<summary>
        /// Add a point on curve.
        ///</summary>
        ///<param name="pt">Point to add</param>
        public override void AddPoint(Point pt)
        {
            Point offSetBasedPoint = new Point(pt.X + XOffSet, pt.Y + YOffSet);
            lock (this)
            {
                // Adding a point that is already on the curve returns before the bounds update and
                // before the change event.
                if (CurvePoints.Contains(offSetBasedPoint))
                {
                    return;
                }
                if (!dictPointsAndStyle.ContainsKey(offSetBasedPoint))
                {
                    dictPointsAndStyle.Add(offSetBasedPoint, new DataPointElement
                    {
                        Point = offSetBasedPoint,
                        MarkerStyles = new PointStyles(MarkerStyles),
                        LabelStyle = new LabelStyle(Label)
                    });
                }
                CurvePoints.Add(offSetBasedPoint);
            }

            IsSegmentPresent = UpdateCurveMinMax(offSetBasedPoint) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        ///<summary>
        /// Add multiple points with different visual attributes.
        ///</summary>
        ///<param name="dataPointElements">Collection of DataPointElements to add.</param>
        public void AddPoints(List<DataPointElement> dataPointElements)
        {
            if (dataPointElements == null || dataPointElements.Count == 0)
            {
                throw new ArgumentNullException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Input list is null or empty, expected a collection of DataPointElements"));
            }

            // Styled elements are only accepted once individual styling is enabled. Otherwise the
            // next arrange pass would overwrite their styles.
            if (!IsIndividualPointStylingEnabled)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "'EnableIndividualPointStyling' property must be set to 'true', in order to use this feature."));
            }
            var newlyAddedPoints = new List<Point>();
            lock (this)
            {
                foreach (DataPointElement tempDataPointElement in dataPointElements)
                {

                    // The element keeps its own, un-offset Point. Only the dictionary key and the
                    // curve point carry the offset.
                    var tempPoint = new Point(tempDataPointElement.Point.X + XOffSet, tempDataPointElement.Point.Y + YOffSet);
                    if (!CurvePoints.Contains(tempPoint))
                    {
                        CurvePoints.Add(tempPoint);
                        if (dictPointsAndStyle.ContainsKey(tempPoint))
                        {
                            // The element is stored as given, without copying, so later changes by
                            // the caller show up on the chart.
                            dictPointsAndStyle[tempPoint] = tempDataPointElement;
                        }
                        else
                        {
                            dictPointsAndStyle.Add(tempPoint, tempDataPointElement);
                        }
                        newlyAddedPoints.Add(tempPoint);
                    }

                }
            }


            //To support the initial respone for Plotted Point addition.
            IsSegmentPresent = UpdateCurveMinMax(newlyAddedPoints) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        /// <summary>
        /// Adds a single point element with defined visual attributes.
        /// </summary>
        /// <param name="dataPointElement">DataPointElement to add.</param>
        public void AddPoint(DataPointElement dataPointElement)
        {
            if (dataPointElement == null)
            {
                throw new ArgumentNullException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Input variable is null, expected a fully instantiated DataPointElement"));

            }
            if (!IsIndividualPointStylingEnabled)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "'EnableIndividualPointStyling' property must be set to 'true', in order to use this feature."));
            }
            var offSetBasedPoint = new Point(dataPointElement.Point.X + XOffSet, dataPointElement.Point.Y + YOffSet);
            lock (this)
            {
                // Unlike the list overload, this one replaces the style of a point that already
                // exists instead of skipping it.
                if (!CurvePoints.Contains(offSetBasedPoint))
                {
                    CurvePoints.Add(offSetBasedPoint);
                }
                if (dictPointsAndStyle.ContainsKey(offSetBasedPoint))
                {
                    dictPointsAndStyle[offSetBasedPoint] = dataPointElement;
                }
                else
                {
                    dictPointsAndStyle.Add(offSetBasedPoint, dataPointElement);
                }
            }

            IsSegmentPresent = UpdateCurveMinMax(offSetBasedPoint) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        #endregion --- Plotted Point Addition ---

        #region --- Plotted Point Removal ---

        /// <summary>
        /// Removes a point from the curve.
        /// </summary>
        /// <param name="pt">Point to remove</param>
        public override void RemovePoint(Point pt)
        {
            // Points are matched exactly, including any offset. Removing a missing point changes
            // nothing but still recomputes the bounds and raises Remove.
            lock (this)
            {
                CurvePoints.Remove(pt);
                dictPointsAndStyle.Remove(pt);
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// Removes the point at the starting from zeroth position index.
        /// </summary>
        /// <param name="index">Index from which the point lies</param>
        public override void RemovePointAt(int index)
        {
            // Only the upper bound is checked. A negative index fails in the CurvePoints indexer.
            if (index >= CurvePoints.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Point curvePoint = CurvePoints[index];
            lock (this)
            {
                // This removes the first point equal to the one at the index. Since adds keep
                // CurvePoints free of duplicates, that is the same point.
                CurvePoints.Remove(curvePoint);
                dictPointsAndStyle.Remove(curvePoint);
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// Removes a collection of points.
        /// </summary>
        /// <param name="points">points to be removed</param>
        public override void RemovePoint(IList<Point> points)
        {
            // Null or empty input is ignored without raising an event.
            if (points == null || points.Count == 0)
            {
                return;
            }
            lock (this)
            {
                foreach (Point point in points)
                {
                    CurvePoints.Remove(point);
                    dictPointsAndStyle.Remove(point);
                }
            }
            UpdateCurveMinMax();
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, null));
        }

        /// <summary>
        /// Removes all points present in flat-curve.
        /// </summary>
        public override void RemoveAllPoints()
        {
            lock (this)
            {
                CurvePoints.Clear();
                dictPointsAndStyle.Clear();
            }
            UpdateCurveMinMax();
            // Refresh makes CurvePointsCollectionChanged do a full redraw.
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        #endregion

        #region --- Measure Pass and Arrange Pass ---

        /// <summary>
        /// This function performs measuring of the points.
        /// </summary>
        protected override void MeasurePassForCurve()
        {

            DpiConvertedSegments.Clear();

            // The point count is recorded before the early return. UpdateNewlyAddedPoints can then
            // tell which points were added after this pass.
            LastMeasurePassCounter = CurvePoints.Count;

            // Below conditions are matched when Axis just configured and plotted point is added
            // to the Curve. No need to proceed further.
            if ((CurvePoints.Count == 0) || (CurveMinMax == new XYMinMaxValues(null)) || (IsCurveInDrawingRegion() == false))
            {
                return;
            }

            // The label margin is worked out again on each measure pass from its own current
            // value. Each pass copies Left to Right and halves Bottom into both Top and Bottom, so
            // repeated passes keep shrinking the vertical margin.
            Label.Margin = GetMarginForLabel();

            IList<IList<Point>> lstSegments;

            lock (this)
            {
                //Get the Points.
                lstSegments = GetLineSegments(CurvePoints);
            }
            //Convert Dip points, in the case of lengthy curves, into dictionary.
            pointsLibrary = new Dictionary<Point, Point>();
            foreach (List<Point> lstConverted in lstSegments.Select(points => ConvertToReduceDpiPoints(points).Keys.ToList()))
            {
                DpiConvertedSegments.Add(lstConverted);
            }
        }

        /// <summary>
        /// This function performs arranging of the points.
        /// </summary>
        protected override void ArrangePassForCurve()
        {
            if (this.Chart == null || this.DrawingHandler == null)
            {
                return;
            }
            // Children are cleared before the empty check, so a pass that measured nothing also
            // clears the old markers.
            Children.Clear();

            if (DpiConvertedSegments.Count == 0)
            {
                return;
            }
            if (MarkerStyles.DefaultStyle.Visibility)
            {
                var lstPointsToPlot = DpiConvertedSegments.Cast<List<Point>>().SelectMany(
                    listPoints => listPoints, (listPoints, pt) => pt).ToList();


                var curveVisualCollection = UpdateCurveVisualCollection(lstPointsToPlot);

                foreach (DataPointElement visual in curveVisualCollection)
                {
                    Children.Add(visual);
                }
            }
            // After a full arrange the segments are dropped, and UpdateNewlyAddedPoints catches
            // points added during the pass. SuspendUpdate is then released so collection change
            // events are handled again.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            this.SuspendUpdate = false;
        }

        private IEnumerable<DataPointElement> UpdateCurveVisualCollection(IEnumerable<Point> lstPointsToPlot)
        {
            List<DataPointElement> visualCollection = new List<DataPointElement>();
            // One shared copy of Label is built per call. Under individual styling it is only
            // applied while isFromOpeation is set, so after a curve-wide label change every point
            // shares that same LabelStyle instance.
            LabelStyle labelStyle = new LabelStyle(Label);
            // Each plotted point reuses the stored DataPointElement and sets its TargetPoint to
            // the reduced position.
            foreach (Point point in lstPointsToPlot)
            {
                // pointsLibrary maps each plotted point back to its curve point, which is the key
                // of dictPointsAndStyle. A plotted point that is missing from either map throws
                // KeyNotFoundException.
                DataPointElement dataPointElement = dictPointsAndStyle[pointsLibrary[point]];

                dataPointElement.TargetPoint = point;
                if (IsIndividualPointStylingEnabled)
                {
                    dataPointElement.ParentHighlightState = IsHighlightingEnabled;
                    dataPointElement.ParentSelectionState = IsSelectionEnabled;
                    // isFromOpeation is only true during PointCurveVisualPropertyChanged. At that
                    // point a change to the curve's Label has to override the per-point labels.
                    if (isFromOpeation)
                    {
                        dataPointElement.LabelStyle = labelStyle;
                    }
                }
                else
                {
                    // Without individual styling, every pass overwrites each point's styles and
                    // enable flags with fresh copies of the curve-wide ones. Any per-point styling
                    // is lost here.
                    dataPointElement.MarkerStyles = new PointStyles(MarkerStyles);
                    dataPointElement.LabelStyle = new LabelStyle(Label);
                    dataPointElement.ParentHighlightState = IsHighlightingEnabled;
                    dataPointElement.ParentSelectionState = IsSelectionEnabled;

                    dataPointElement.IsSelectionEnabled = IsSelectionEnabled;
                    dataPointElement.IsHighlightingEnabled = IsHighlightingEnabled;
                }
                dataPointElement.ArrangePass();
                // Any earlier subscription is removed first, so an element arranged again keeps a
                // single handler.
                dataPointElement.PointStatusChanged -= OnPointStatusChanged;
                dataPointElement.PointStatusChanged += OnPointStatusChanged;
                visualCollection.Add(dataPointElement);
            }
            return visualCollection;
        }
        /// <summary>
        /// Creates the margin for the points label.
        /// </summary>
        /// <returns>computed margin</returns>
        private Thickness GetMarginForLabel()
        {
            // Left and Right Margin.
            var totalMargin = new Thickness { Left = this.Label.Margin.Left };
            totalMargin.Right = totalMargin.Left;
            // Top and Bottom.
            Thickness tempMargin = this.Label.Margin;
            totalMargin.Top = tempMargin.Bottom / 2;
            totalMargin.Bottom = totalMargin.Top;
            return totalMargin;
        }


        /// <summary>
        /// Tells whether curve is require update.
        /// </summary>
        /// <returns>true, if curve requires update</returns>
        protected override bool IsUpdateRequiredForCurve()
        {
            if (CurveMinMax == new XYMinMaxValues(null))
            {
                return false;
            }
            // The geometry-padded range is used, so markers and labels near the edges can also
            // start an axis update.
            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }

        /// <summary>
        /// Tells the curve min-max values.
        /// </summary>
        /// <param name="considerGeometrySize">flag to include extra geometry while calculation min-max values</param>
        /// <returns>min-max values</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            AxisInformation XAxisInfo = GetXAxis();
            AxisInformation YAxisInfo = GetYAxis();
            // Extra room for markers and labels is only worked out when they are visible, the
            // chart is not zoomed and at least one axis auto-scales. Otherwise the raw data range
            // is returned.
            bool considerExtraGeometryAdjustment = considerGeometrySize && (MarkerStyles.DefaultStyle.Visibility || Label.Visibility)
                                                     && DrawingHandler.IsChartZoomed() == false && (XAxisInfo.AutoScale || YAxisInfo.AutoScale);
            if (!considerExtraGeometryAdjustment)
            {
                return CurveMinMax;
            }
            // Starts with the null-initialised range. Comparing it with CurveMinMax tells whether
            // any point has been added yet.
            var xyMinMaxExtraVal = new XYMinMaxValues(null);

            // If Plotted point is not added yet
            if (xyMinMaxExtraVal == CurveMinMax)
            {
                return CurveMinMax;
            }

            PointMinMax xAxisMinMax = XAxisInfo.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yAxisMinMax = YAxisInfo.GetAxisMinMax(YAxisUnitName.CategoryName);
            // The result starts from the current axis range. The Min and Max calls further down
            // can then only widen it, never shrink it.
            xyMinMaxExtraVal.MinimumXValue = xAxisMinMax.MinimumValue;
            xyMinMaxExtraVal.MaximumXValue = xAxisMinMax.MaximumValue;
            xyMinMaxExtraVal.MinimumYValue = yAxisMinMax.MinimumValue;
            xyMinMaxExtraVal.MaximumYValue = yAxisMinMax.MaximumValue;

            // When the curve lies wholly outside the axis range in X or Y, no padding is added and
            // the raw range is returned.
            bool isCurveInRange = !(CurveMinMax.MaximumYValue < yAxisMinMax.MinimumValue || CurveMinMax.MinimumYValue > yAxisMinMax.MaximumValue);
            //check whether Curve is within the range or not by comparing with axis min  x value
            if (CurveMinMax.MaximumXValue < xAxisMinMax.MinimumValue || CurveMinMax.MinimumXValue > xAxisMinMax.MaximumValue)
            {
                isCurveInRange = false;
            }
            if (!isCurveInRange)
            {
                return CurveMinMax;
            }

            double xAxisMinValueInDPI = XAxisInfo.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
            double xAxisMaxValueInDPI = XAxisInfo.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);
            double xAxisOldMinMaxInDPIMin = XAxisInfo.ConvertToDpiValue(xAxisMinMax.MinimumValue, XAxisUnitName.CategoryName);
            double xAxisOldMinMaxInDPIMax = XAxisInfo.ConvertToDpiValue(xAxisMinMax.MaximumValue, XAxisUnitName.CategoryName);
            double yAxisMinValueInDPI = YAxisInfo.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
            double yAxisMaxValueInDPI = YAxisInfo.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);
            double yAxisOldMinMaxInDPIMax = YAxisInfo.ConvertToDpiValue(yAxisMinMax.MinimumValue, YAxisUnitName.CategoryName);
            double yAxisOldMinMaxInDPIMin = YAxisInfo.ConvertToDpiValue(yAxisMinMax.MaximumValue, YAxisUnitName.CategoryName);

            // Pixel Y grows downward, so the top-left pixel corner pairs the minimum X with the
            // maximum Y value.
            Point minDPI = new Point(xAxisMinValueInDPI, yAxisMaxValueInDPI);
            Point maxDPI = new Point(xAxisMaxValueInDPI, yAxisMinValueInDPI);

            List<Point> curveDPiMinMax = new List<Point> { minDPI, maxDPI };

            DrawingVisual tempVisual;
            Rect markerDPIBound = new Rect();
            Rect labelDPIBound = new Rect();
            Rect markerDPIBoundUnion = new Rect();
            Rect labelDPIBoundUnion = new Rect();
            //Get the union of bounds of max and min using drwaing visuals (markers and labels)
            if (MarkerStyles.DefaultStyle.Visibility && MarkerStyles.DefaultStyle.Style != MarkerStyle.None)
            {
                var geometryInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(MarkerStyles.DefaultStyle.Style);
                // The marker bounds are measured by drawing the default marker at the two corner
                // points. The Drawing bounds then span the data extent plus half a marker on each
                // side.
                tempVisual = geometryInstance.GetGeometryVisual(curveDPiMinMax, MarkerStyles.DefaultStyle);
                if (tempVisual.Drawing != null)
                {
                    markerDPIBound = tempVisual.Drawing.Bounds;
                    // Only the largest width and height over all per-point marker styles is kept.
                    // Later code compares it with the canvas size to decide whether padding is
                    // possible.
                    foreach (var item in dictPointsAndStyle)
                    {
                        PointStyle tempPointstyle = new PointStyle();
                        tempPointstyle.Brush = item.Value.MarkerStyles.DefaultStyle.Brush;
                        tempPointstyle.Pen = item.Value.MarkerStyles.DefaultStyle.Pen;
                        tempPointstyle.Size = item.Value.MarkerStyles.DefaultStyle.Size;
                        tempPointstyle.Style = item.Value.MarkerStyles.DefaultStyle.Style;
                        tempPointstyle.Visibility = item.Value.MarkerStyles.DefaultStyle.Visibility;
                        Point tempPoint = item.Key;
                        tempVisual = geometryInstance.GetGeometryVisual(tempPoint, tempPointstyle);
                        if (tempVisual.Drawing != null)
                        {
                            markerDPIBoundUnion.Width = markerDPIBoundUnion.Width < tempVisual.Drawing.Bounds.Width ? tempVisual.Drawing.Bounds.Width : markerDPIBoundUnion.Width;
                            markerDPIBoundUnion.Height = markerDPIBoundUnion.Height < tempVisual.Drawing.Bounds.Height ? tempVisual.Drawing.Bounds.Height : markerDPIBoundUnion.Height;
                        }
                    }
                }
            }
            if (Label.Visibility)
            {
                // The same approach is used for labels: bounds at the corner points, plus the
                // largest label size over all points.
                tempVisual = LabelGeometry.GetGeometryVisual(Label, curveDPiMinMax, null);
                if (tempVisual.Drawing != null)
                {
                    labelDPIBound = tempVisual.Drawing.Bounds;
                    foreach (var item in dictPointsAndStyle)
                    {
                        LabelStyle tempLabelstyle = item.Value.LabelStyle;
                        Point tempPoint = item.Key;
                        tempVisual = LabelGeometry.GetGeometryVisual(tempLabelstyle, tempPoint);
                        if (tempVisual.Drawing != null)
                        {
                            labelDPIBoundUnion.Width = labelDPIBoundUnion.Width < tempVisual.Drawing.Bounds.Width ? tempVisual.Drawing.Bounds.Width : labelDPIBoundUnion.Width;
                            labelDPIBoundUnion.Height = labelDPIBoundUnion.Height < tempVisual.Drawing.Bounds.Height ? tempVisual.Drawing.Bounds.Height : labelDPIBoundUnion.Height;
                        }
                    }
                }
            }
            // These are the outermost left and right pixel edges of either the markers or the
            // labels.
            double markerLeft = Math.Min(markerDPIBound.Left, labelDPIBound.Left);
            double markerRight = Math.Max(markerDPIBound.Right, labelDPIBound.Right);
            if (XAxisInfo.AutoScale)
            {
                double leftChange = 0;
                double rightChange = 0;
                // Padding is only added when the largest marker or label still fits inside the
                // canvas width. Otherwise the change stays zero and the axis keeps its range.
                if ((DrawingHandler.FrontCanvasReferenceWidth) > Math.Max(markerDPIBoundUnion.Width, labelDPIBoundUnion.Width))
                {
                    if (markerLeft < xAxisOldMinMaxInDPIMin)
                    {
                        // This is how far the geometry sticks out past the current axis edge, in
                        // pixels. For example, an axis starting at 20 px with a marker edge at 14
                        // px gives a left change of 6.
                        leftChange = Math.Abs(xAxisOldMinMaxInDPIMin - markerLeft);
                    }
                    if (markerRight > xAxisOldMinMaxInDPIMax)
                    {
                        rightChange = Math.Abs(markerRight - xAxisOldMinMaxInDPIMax);
                    }
                }

                PointMinMax newXAxixMinMax = XAxisInfo.GetUpdatedAxisMinMaxForExtraGeometrySize(leftChange, rightChange, XAxisUnitName.CategoryName);
                xyMinMaxExtraVal.MinimumXValue = Math.Min(newXAxixMinMax.MinimumValue, xyMinMaxExtraVal.MinimumXValue);
                xyMinMaxExtraVal.MaximumXValue = Math.Max(newXAxixMinMax.MaximumValue, xyMinMaxExtraVal.MaximumXValue);
            }

            if (YAxisInfo.AutoScale)
            {
                double topChange = 0;
                double bottomChange = 0;
                // markerLeft and markerRight are reused here to hold the top and bottom pixel
                // edges.
                markerLeft = Math.Min(markerDPIBound.Top, labelDPIBound.Top);
                markerRight = Math.Max(markerDPIBound.Bottom, labelDPIBound.Bottom);
                if ((DrawingHandler.FrontCanvasReferenceHeight) > Math.Max(markerDPIBoundUnion.Height, labelDPIBoundUnion.Height))
                {
                    // In pixel terms the top of the axis is yAxisOldMinMaxInDPIMax, which is the
                    // converted minimum value, so the names are swapped on purpose.
                    if (markerLeft < yAxisOldMinMaxInDPIMax)
                    {
                        topChange = Math.Abs(yAxisOldMinMaxInDPIMax - markerLeft);
                    }
                    if (markerRight > yAxisOldMinMaxInDPIMin)
                    {
                        bottomChange = Math.Abs(markerRight - yAxisOldMinMaxInDPIMin);
                    }
                }
                // For Y axis minimum is given first maximum is given after (In x Axis maximum is followed by minimum value).
                PointMinMax newYAxixMinMax = YAxisInfo.GetUpdatedAxisMinMaxForExtraGeometrySize(bottomChange, topChange, YAxisUnitName.CategoryName);
                xyMinMaxExtraVal.MinimumYValue = Math.Min(newYAxixMinMax.MinimumValue, xyMinMaxExtraVal.MinimumYValue);
                xyMinMaxExtraVal.MaximumYValue = Math.Max(newYAxixMinMax.MaximumValue, xyMinMaxExtraVal.MaximumYValue);
            }
            return xyMinMaxExtraVal;
        }

        /// <summary>
        /// Checks if the curve is in drawing region or not.
        /// </summary>
        /// <returns>true, if curve is in drawing region</returns>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation XAxisInfo = GetXAxis();
            AxisInformation YAxisInfo = GetYAxis();
            //We have px for X and Y axis
            bool isVisibleInXY = true;
            PointMinMax xMinMax = XAxisInfo.GetAxisMinMax(XAxisUnitName.CategoryName);
            PointMinMax yMinMax = YAxisInfo.GetAxisMinMax(YAxisUnitName.CategoryName);
            if (CurveMinMax.MaximumYValue < yMinMax.MinimumValue
                || CurveMinMax.MinimumYValue > yMinMax.MaximumValue)
            {
                isVisibleInXY = false;
            }
            if (CurveMinMax.MaximumXValue < xMinMax.MinimumValue
                || CurveMinMax.MinimumXValue > xMinMax.MaximumValue)
            {
                isVisibleInXY = false;
            }
            // A curve outside the view would never complete an arrange pass. SuspendUpdate is
            // released here so later collection changes are not ignored.
            if (isVisibleInXY == false)
            {
                this.SuspendUpdate = false;
            }
            return isVisibleInXY;
        }

        /// <summary>
        /// Attaches the curve to the chart.
        /// </summary>
        protected override void OnCurveAttached()
        {
            MarkerStyles.PropertyChanged += PointCurveVisualPropertyChanged;
            Label.PropertyChanged += PointCurveVisualPropertyChanged;

            // The collection handler is attached only on attach and removed on detach, so a
            // detached curve does not react to point changes.
            PointCollectionChanged += CurvePointsCollectionChanged;
            if (this.Chart != null && this.Chart.IsChartZoomed)
            {
                IsAddedInZoomState = true;
            }
            else
            {
                IsAddedInZoomState = false;
            }

        }

        /// <summary>
        /// Removes the curve from chart.
        /// </summary>
        protected override void OnCurveDetaching()
        {
            // The curve is taken off the front canvas before the handlers are removed.
            this.ChartInternal.ChartFrontCanvas.Children.Remove(this);

            PointCollectionChanged -= CurvePointsCollectionChanged;
            MarkerStyles.PropertyChanged -= PointCurveVisualPropertyChanged;
            Label.PropertyChanged -= PointCurveVisualPropertyChanged;
        }
        #endregion
        #region -- Point Elements Operations --

        /// <summary>
        /// Gets the collection of all point elements in the curve.
        /// </summary>
        /// <returns></returns>
        public List<DataPointElement> GetAllPointElements()
        {
            if (dictPointsAndStyle != null)
            {
                return dictPointsAndStyle.Values.ToList();
            }
            else
            {
                return new List<DataPointElement>();
            }
        }
        /// <summary>
        /// Gets a point Dictionary which caintains coodinates, appearance and behaviour as key value pair.
        /// </summary>
        /// <param name="dataPoint">Data point that is need to be fetched.</param>
        /// <returns></returns>
        public DataPointElement GetPointElement(Point dataPoint)
        {
            // An unknown point returns a new, empty element instead of null. That element is not
            // stored on the curve.
            if (dictPointsAndStyle != null && dictPointsAndStyle.ContainsKey(dataPoint))
            {
                return dictPointsAndStyle[dataPoint];
            }
            else
            {
                return new DataPointElement();
            }
        }

        /// <summary>
        /// Highlights all the points in the curve.
        /// </summary>
        public void HighlightAllPoints()
        {
            foreach (DataPointElement item in dictPointsAndStyle.Values)
            {
                // With individual styling on, points with highlighting disabled keep their state.
                if (IsIndividualPointStylingEnabled)
                {
                    if (item.IsHighlightingEnabled)
                    {
                        item.IsHighlighted = true;
                    }
                }
                else
                {
                    item.IsHighlighted = true;
                }
            }
        }

        /// <summary>
        /// Unhighlights all the points in the curve.
        /// </summary>
        public void UnHighlightAllPoints()
        {
            foreach (DataPointElement item in dictPointsAndStyle.Values)
            {
                if (IsIndividualPointStylingEnabled)
                {
                    if (item.IsHighlightingEnabled)
                    {
                        item.IsHighlighted = false;
                    }
                }
                else
                {
                    item.IsHighlighted = false;
                }
            }
        }

        /// <summary>
        /// Selects all the points in the curve.
        /// </summary>
        public void SelectAllPoints()
        {
            foreach (DataPointElement item in dictPointsAndStyle.Values)
            {
                if (IsIndividualPointStylingEnabled)
                {
                    if (item.IsSelectionEnabled)
                    {
                        item.IsSelected = true;
                    }
                }
                else
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// UnSelects all the points in the curve.
        /// </summary>
        public void UnSelectAllPoints()
        {
            foreach (DataPointElement item in dictPointsAndStyle.Values)
            {
                if (IsIndividualPointStylingEnabled)
                {
                    if (item.IsSelectionEnabled)
                    {
                        item.IsSelected = false;
                    }
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            // SelectedPoints is cleared outright, even for points whose selection was left alone
            // because it was disabled.
            SelectedPoints.Clear();
        }

        /// <summary>
        /// Hides all selected points.
        /// </summary>
        /// <returns></returns>
        public Boolean HideAllSelectedPoints()
        {
            // A copy is passed so that changes to the selection during hiding do not upset the
            // enumeration.
            return (SelectedPoints.Count < 1) ? false : HidePoints(new List<DataPointElement>(SelectedPoints));
        }

        /// <summary>
        /// Hides the provided point.
        /// </summary>
        /// <param name="dataPointElement">data point element that needs to be hidden</param>
        /// <returns></returns>
        public Boolean HidePoint(DataPointElement dataPointElement)
        {
            return HidePoints(new List<DataPointElement>() { dataPointElement });
        }

        /// <summary>
        /// Shows the provided point.
        /// </summary>
        /// <param name="dataPointElement">data point element that needs to be shown</param>
        /// <returns></returns>
        public Boolean ShowPoint(DataPointElement dataPointElement)
        {
            return ShowPoints(new List<DataPointElement>() { dataPointElement });
        }

        /// <summary>
        /// Hides the provided data points.
        /// </summary>
        /// <param name="pointElementCollection">data points that needs to be hidden</param>
        /// <returns>true, on Hidden successfully</returns>
        public Boolean HidePoints(List<DataPointElement> pointElementCollection)
        {
            if (pointElementCollection == null)
            {
                throw new ArgumentNullException("pointElementCollection");
            }
            if (pointElementCollection.Count < 1)
            {
                return false;
            }
            Boolean isSuccess = false;
            List<DataPointElement> hiddenElements = new List<DataPointElement>();
            hiddenElements.AddRange(HiddenPoints);
            // Points that are already hidden are skipped. The result reflects only the last point
            // processed and is false when nothing needed hiding.
            foreach (DataPointElement pointElement in pointElementCollection.Where(pointElement => !hiddenElements.Contains(pointElement)))
            {
                isSuccess = HideUnhidePoint(pointElement, false);
            }
            return isSuccess;
        }

        /// <summary>
        /// Shows all the hidden points.
        /// </summary>
        /// <returns></returns>
        public Boolean ShowAllHiddenPoints()
        {
            return (HiddenPoints.Count < 1) ? false : ShowPoints(new List<DataPointElement>(HiddenPoints));
        }

        /// <summary>
        /// Shows the provided data points.
        /// </summary>
        /// <param name="barElementCollection">data points that needs to be shown</param>
        /// <returns>true, on shown successfully</returns>
        public Boolean ShowPoints(List<DataPointElement> barElementCollection)
        {
            if (barElementCollection == null)
            {
                throw new ArgumentNullException("barElementCollection");
            }
            if (barElementCollection.Count < 1)
            {
                return false;
            }
            Boolean isSuccess = false;
            List<DataPointElement> hiddenElements = new List<DataPointElement>();
            hiddenElements.AddRange(HiddenPoints);
            // Only points that are currently hidden are shown again. The list is checked against a
            // snapshot, because HideUnhidePoint changes HiddenPoints.
            foreach (DataPointElement pointElement in barElementCollection.Where(hiddenElements.Contains))
            {
                isSuccess = HideUnhidePoint(pointElement, true);
            }
            return isSuccess;
        }

        #endregion

        #region -- Private Methods --

        /// <summary>
        ///Updates the newly added points.
        /// </summary>
        /// <returns></returns>
        private bool UpdateNewlyAddedPoints()
        {
            // If the new points need the axes rescaled, nothing is drawn here. Returning true
            // makes the caller do a full DrawingHandler redraw instead.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }
            IList<Point> pointCollection = new List<Point>();
            // When points have been appended since the last pass, the loop starts one before the
            // old count. This re-includes the previous last point, so the new segments join up
            // with what is already drawn. For example, with 5 points measured and 8 now, indices 4
            // to 7 are processed.
            if (LastMeasurePassCounter > 0 && (LastMeasurePassCounter < CurvePoints.Count))
            {
                for (int index = (LastMeasurePassCounter - 1); index < CurvePoints.Count; index++)
                {
                    pointCollection.Add(CurvePoints[index]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (Point point in CurvePoints)
                {
                    pointCollection.Add(point);
                }
            }
            if (pointCollection.Count <= 0)
            {
                return false;
            }
            IList<IList<Point>> lstSegments = GetLineSegments(pointCollection);
            LastMeasurePassCounter = CurvePoints.Count;
            IList<IList<Point>> completeModifiedPointCollection = lstSegments.Select(segmentPoints => ConvertToReduceDpiPoints(segmentPoints).Keys.ToList()).Cast<IList<Point>>().ToList();
            if (MarkerStyles.DefaultStyle.Visibility)
            {
                var lstPointsToPlot = completeModifiedPointCollection.Cast<List<Point>>().SelectMany(
                    listPoints => listPoints, (listPoints, pt) => pt).ToList();


                var curveVisualCollection = UpdateCurveVisualCollection(lstPointsToPlot).Where(visual => !Children.Contains(visual));
                foreach (DataPointElement visual in curveVisualCollection)
                {
                    Children.Add(visual);
                }
            }
            //Condition to redraw on time basis 
            if (RedrawPending || (VisualChildrenCount >= 1000))
            {
                Redraw();
            }
            // Returns false whenever it handled the points incrementally, so the caller does not
            // redraw again.
            return false;
        }

        private void PointCurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (this.ChartControl == null)
            {
                return;
            }

            // The flag has to be set before Redraw and cleared after it. That way only the redraw
            // caused by a style change pushes the curve label onto individually styled points.
            isFromOpeation = true;
            Redraw();
            UpdateLegendDrawing();
            isFromOpeation = false;
        }

        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            // Empty input also throws ArgumentNullException. Callers check the count first.
            if (pts == null || pts.Count < 1)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture,
                                                               "Input argument should not be null"));
            }

            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }


        /// <summary>
        /// Merges the map for this segment into pointsLibrary, so UpdateCurveVisualCollection finds
        /// the points of every converted segment. Its keys are the reduced points that get plotted,
        /// and its values are the curve points they came from.
        /// </summary>
        private Dictionary<Point, Point> ConvertToReduceDpiPoints(IList<Point> segmentPoints)
        {

            Dictionary<System.Windows.Point, System.Windows.Point> val =
                DrawingHandler.ChartAxesController.ConvertToReducedDPIPointsDict(segmentPoints, CurveMinMax,
                                                                                 XAxisUnitName, YAxisUnitName, true);
            if (pointsLibrary == null)
            {
                pointsLibrary = new Dictionary<Point, Point>();
            }
            foreach (var pair in val)
            {
                pointsLibrary[pair.Key] = pair.Value;
            }
            return val;
        }

        private Boolean HideUnhidePoint(DataPointElement pointElement, Boolean isVisible)
        {
            pointElement.IsPointVisible = isVisible;
            // A hidden point also loses highlighting and selection, so it cannot be picked while
            // invisible. Showing it turns both back on, whatever they were before.
            pointElement.IsHighlightingEnabled = isVisible;
            pointElement.IsSelectionEnabled = isVisible;
            if (!isVisible && !HiddenPoints.Contains(pointElement))
            {
                HiddenPoints.Add(pointElement);
            }
            else if (isVisible && HiddenPoints.Contains(pointElement))
            {
                HiddenPoints.Remove(pointElement);
            }
            pointElement.ArrangePass();
            return true;
        }
        /// <summary>
        /// Performs redraw based on new visibility to Curve.
        /// </summary>
        private void RedrawCurve()
        {
            // Redraw is skipped while the curve is detached or while redraws are held back during
            // creation.
            if (this.ChartControl == null || !AllowRedraw)
            {
                return;
            }
            Redraw();
            UpdateLegendDrawing();
        }

        #endregion
    }

}
