/*
 * Draws a data series as one discrete element per point, each described by a PointHolder that runs
 * from the bottom of the front canvas at the point's X up to the point or up to a fixed height,
 * with optional markers and labels. Points enter through the AddPoint overloads and AddPoints,
 * which keep CurvePoints and a point-to-label dictionary in step and raise a collection-change
 * event. An Add event draws only the points past LastMeasurePassCounter, while other events and
 * axis changes lead to a full redraw. MeasurePassForCurve converts points to device coordinates
 * into a second label dictionary that ArrangePassForCurve then turns into visuals, so measure has
 * to run before arrange. The active curve, marker and label styles live together in localStyle and
 * are re-chosen from the three style collections on selection, highlight and style changes, and
 * most reads and writes of CurvePoints lock the list itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.Utility;
using Mimera.GALSATIX.Chart.PointLabels;
using System.Diagnostics.CodeAnalysis;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// A curve type for non continuous curve represenatation like column chart,bar chart
    /// </summary>
    public sealed class DiscreteCurve : CurveBase
    {
        /// <summary>
        /// Visual added by the most recent incremental draw for labels. It is kept so the next
        /// small batch can take it out of Children when that batch redraws the same point.
        /// </summary>
        private DrawingVisual lastLabelVisual;
        /// <summary>
        /// Marker visual from the most recent incremental draw, removed under the same rule as
        /// lastLabelVisual.
        /// </summary>
        private DrawingVisual lastMarkerVisual;
        /// <summary>
        /// Number of points drawn by the previous UpdateNewlyAddedPoints batch. A value of 1 allows
        /// the next batch to replace the last marker and label visuals.
        /// </summary>
        private int lastNewlyAddedCount;

        /// <summary>
        /// Internal style object that governs the curve appearance  
        /// This is auto set by the Curve Style state
        /// </summary>
        private InternalStyle localStyle;

        /// <summary>
        /// Added to half the marker size on every side of a label. A marker 8 wide and 6 high gives
        /// left and right margins of 14 and top and bottom margins of 13.
        /// </summary>
        private const int LABELINTERNALMARGIN = 10;
        /// <summary>
        /// Percentage of the front canvas height, read only when fixed height is enabled. With a
        /// canvas 400 high and a value of 25, the element ends at device Y 400 - 100 = 300.
        /// </summary>
        private double curveHeight;
        /// <summary>
        /// Style collections for the curve, labels and markers. Their PropertyChanged events drive
        /// CurveVisualPropertyChanged while the curve is attached.
        /// </summary>
        private LineStyles curveStyles;
        private LabelStyles labelStyles;
        /// <summary>
        /// When true, every element ends at the height given by curveHeight instead of at its own
        /// data value.
        /// </summary>
        private bool enableCurveFixedHeight;
        private PointStyles markerStyles;

        /// <summary>
        /// Snapshot of the curve, marker and label style for one state (default, highlighted or
        /// selected). It is never edited as a whole; GetStyleInitialized builds a new one and
        /// replaces localStyle.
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
                get
                {
                    return this.curveStyle;
                }
            }

            public PointStyle MarkerStyle
            {
                get { return this.markerStyle; }
            }

            public LabelStyle Label
            {
                get
                {
                    return this.label;
                }
            }
        }

        /// <summary>
        /// Gets or sets the curve styles.
        /// </summary>
        /// <value>
        /// The curve style.
        /// </value>
        public LineStyles CurveStyles
        {
            get
            {
                return curveStyles;
            }

            set
            {
                // A null collection is rejected, so the field never becomes null and the
                // unsubscribe below always has an instance to work on.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Assigning the collection already in use returns at once, with no resubscription
                // and no redraw.
                if (curveStyles == value)
                {
                    return;
                }
                // The handler is moved from the old collection to the new one, so only the
                // collection in use can trigger redraws.
                curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
                curveStyles = value;
                curveStyles.PropertyChanged += CurveVisualPropertyChanged;
                // Called directly so the new styles take effect at once. It re-derives localStyle,
                // redraws and updates the legend, and does nothing while the curve has no
                // ChartControl.
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the curve points with labels.
        /// </summary>
        /// <value>
        /// The curve points with labels.
        /// </value>
        public Dictionary<Point, string> CurvePointsWithLabels
        {
            get
            {
                // Returns the live dictionary, not a copy. Keys are stored as the curve holds
                // them; AddPoints and AddPoint(IList) add XOffSet and YOffSet before storing.
                return pointLableDict;
            }
        }

        /// <summary>
        /// Gets or sets the marker styles.
        /// </summary>
        /// <value>
        /// The marker style.
        /// </value>
        public PointStyles MarkerStyles
        {
            get
            {
                return markerStyles;
            }

            set
            {
                // Same contract as CurveStyles: null throws, the same collection is a no-op, and a
                // new one is subscribed and applied at once.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (markerStyles == value)
                {
                    return;
                }
                markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
                markerStyles = value;
                markerStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the label styles.
        /// </summary>
        /// <value>
        /// The label style.
        /// </value>
        public LabelStyles LabelStyles
        {
            get
            {
                return labelStyles;
            }

            set
            {
                // Same contract as CurveStyles, applied to the label style collection.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (labelStyles == value)
                {
                    return;
                }
                labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
                labelStyles = value;
                labelStyles.PropertyChanged += CurveVisualPropertyChanged;
                CurveVisualPropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Decides how GetDictForPointLabels keys labels. Center anchors them at each spec's
        /// CenterPoint; any other value falls through to the fixed-height or plain device-point
        /// placement. Initialised to Top.
        /// </summary>
        public LabelAttachOptions AttachOptions { get; set; }

        /// <summary>
        /// Stored only. Setting it neither redraws nor validates the range; the next arrange pass
        /// reads it when EnableCurveFixedHeight is true.
        /// </summary>
        public double CurveHeight
        {
            get
            {
                return this.curveHeight;
            }
            set
            {
                this.curveHeight = value;
            }
        }

        /// <summary>
        /// Stored only. It changes the specs, label keys and marker positions from the next arrange
        /// pass onward.
        /// </summary>
        public bool EnableCurveFixedHeight
        {
            get
            {
                return this.enableCurveFixedHeight;
            }
            set
            {
                this.enableCurveFixedHeight = value;
            }
        }

        internal override IElementStyle CurrentCurveStyle
        {
            // Follows localStyle, so it reflects the selected or highlighted curve style whenever
            // that state is active.
            get { return localStyle.CurveStyle; }
        }
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteCurve" /> class.
        /// </summary>
        /// <param name="unitNameX">The name of the X axis unit.</param>
        /// <param name="unitNameY">The name of the Y axis unit.</param>
        public DiscreteCurve(string unitNameX, string unitNameY)
            : base(unitNameX, unitNameY)
        {
            // Both constructors pass the units to the base class and then share the same field
            // setup.
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscreteCurve" /> class.
        /// </summary>
        /// <param name="unitNameX">The unit name Enum of the X axis.</param>
        /// <param name="unitNameY">The unit name Enum of the Y axis.</param>
        public DiscreteCurve(AxisUnitName unitNameX, AxisUnitName unitNameY)
            : base(unitNameX, unitNameY)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Builds fresh style collections and empty label dictionaries and starts in the default
        /// style state. Style events are not hooked here; OnCurveAttached does that.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            markerStyles = new PointStyles();
            curveStyles = new LineStyles();
            labelStyles = new LabelStyles();
            curveHeight = 0;

            localStyle = new InternalStyle
                             (
                                 curveStyles.DefaultStyle,
                                 markerStyles.DefaultStyle,
                                 labelStyles.DefaultStyle
                             );

            this.CanUpdateAxisMinMax = true;
            this.enableCurveFixedHeight = false;

            AttachOptions = LabelAttachOptions.Top;
            // Both dictionaries must exist before any AddPoint call, since the adders and
            // ConvertToReduceDpiPoints use them without null checks.
            pointLableDict = new Dictionary<Point, string>();
            dpiConvertedPointLableDict = new Dictionary<Point, string>();
        }

        /// <summary>
        /// Maps each stored data point to its label text. A point added without text gets the label
        /// style's Text.
        /// </summary>
        private Dictionary<Point, string> pointLableDict;
        /// <summary>
        /// Maps each converted device point to its label. It is cleared and refilled on every
        /// measure pass and extended by incremental draws.
        /// </summary>
        private Dictionary<Point, string> dpiConvertedPointLableDict;

        /// <summary>
        /// Handles the CollectionChanged event of the CurvePoints control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CollectionChangeEventArgs"/> instance containing the event data.</param>
        private void CurvePointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Point changes are ignored while updates are suspended or before the curve is on a
            // chart; a later full pass picks them up.
            if (SuspendUpdate || ChartControl == null)
            {
                return;
            }

            // Draw only the portion which is newly added
            if (e.Action == CollectionChangeAction.Add)
            {
                // UpdateNewlyAddedPoints returns true only when the axes must change to fit the
                // curve. In that case the whole chart is redrawn through DrawingHandler instead of
                // drawing the new points alone.
                if (UpdateNewlyAddedPoints())
                {
                    this.DrawingHandler.Redraw();
                }
            }
            else
            {
                // Any other action, such as the Refresh raised by RemoveAllPoints, redraws this
                // curve in full.
                Redraw();
            }
        }

        #endregion

        /// <summary>
        /// Existing mouse control will invoke the CurveClicked event handler.
        /// </summary>
        /// <param name="e">The instance containing the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only a single click is handled. Double clicks are left for other handlers and stay
            // unhandled.
            if (e.ClickCount == 1)
            {
                if (AxesController != null)
                {
                    // Converts the click position on the front canvas into this curve's axis
                    // values before raising CurveClicked with the selection flag set to true.
                    Point pt = GetRealPointValueForCurve(e.GetPosition(ChartInternal.ChartFrontCanvas));
                    var args = new CurveSelectionChangedEventArgs(this, pt, true);
                    OnCurveClicked(args);
                }

                // Marked handled even when no axes controller is present, so the single click does
                // not travel further up the tree.
                e.Handled = true;
            }
        }

        protected override void OnCurveAttached()
        {
            // Hooks the point and style events for as long as the curve is attached;
            // OnCurveDetaching removes the same four handlers.
            PointCollectionChanged += CurvePointsCollectionChanged;
            curveStyles.PropertyChanged += CurveVisualPropertyChanged;
            markerStyles.PropertyChanged += CurveVisualPropertyChanged;
            labelStyles.PropertyChanged += CurveVisualPropertyChanged;

            // Records whether the chart was zoomed when this curve joined it.
            if (Chart != null && Chart.IsChartZoomed)
            {
                IsAddedInZoomState = true;
            }
            else
            {
                IsAddedInZoomState = false;
            }
        }

        protected override void OnCurveDetaching()
        {
            PointCollectionChanged -= CurvePointsCollectionChanged;
            curveStyles.PropertyChanged -= CurveVisualPropertyChanged;
            markerStyles.PropertyChanged -= CurveVisualPropertyChanged;
            labelStyles.PropertyChanged -= CurveVisualPropertyChanged;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override XYMinMaxValues GetMinMaxForCurve(bool considerGeometrySize)
        {
            var xAxis = GetXAxis();
            var yaxis = GetYAxis();
            GetValidCurveMinMaxValue();
            // When the curve is set to ignore its size in axis calculation, the argument is forced
            // to false; otherwise the caller's value stands.
            considerGeometrySize = !this.IsConsiderCurveSizeForAxisCalculation ? this.IsConsiderCurveSizeForAxisCalculation : considerGeometrySize;
            // No widening when geometry is ignored, the curve is hidden, the chart is zoomed or
            // the X axis does not auto-scale. The plain data range is returned.
            if (!considerGeometrySize || !localStyle.CurveStyle.Visibility || this.DrawingHandler.IsChartZoomed() || !xAxis.AutoScale)
            {
                return CurveMinMax;
            }
            else
            {
                // Starts from a default range. When CurveMinMax still equals that default the
                // curve has no extent yet and there is nothing to widen.
                var extraXY = new XYMinMaxValues();

                if (extraXY == CurveMinMax)
                {
                    return CurveMinMax;
                }

                // extraXY begins as the current axis ranges, so any widening below is merged with
                // what the axes already show.
                var axisxMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);
                var axisyMinMax = yaxis.GetAxisMinMax(YAxisUnitName.CategoryName);

                extraXY.MinimumXValue = axisxMinMax.MinimumValue;
                extraXY.MaximumXValue = axisxMinMax.MaximumValue;
                extraXY.MinimumYValue = axisyMinMax.MinimumValue;
                extraXY.MaximumYValue = axisyMinMax.MaximumValue;

                // The widening applies only when the data range overlaps the axis range on both X
                // and Y. A curve lying wholly outside either axis keeps its plain range.
                bool isInside = true;
                if (CurveMinMax.MaximumYValue < axisyMinMax.MinimumValue || CurveMinMax.MinimumYValue > axisyMinMax.MaximumValue)
                {
                    isInside = false;
                }

                if (CurveMinMax.MaximumXValue < axisxMinMax.MinimumValue || CurveMinMax.MinimumXValue > axisxMinMax.MaximumValue)
                {
                    isInside = false;
                }

                if (!isInside)
                {
                    return CurveMinMax;
                }

                // Curve extremes and axis limits are converted to device units, since marker and
                // label sizes are known in device units only.
                double actualcurveminimumx = xAxis.ConvertToDpiValue(CurveMinMax.MinimumXValue, XAxisUnitName.CategoryName);
                double actualcurvemaximumux = xAxis.ConvertToDpiValue(CurveMinMax.MaximumXValue, XAxisUnitName.CategoryName);

                double axismindpix = xAxis.ConvertToDpiValue(axisxMinMax.MinimumValue, XAxisUnitName.CategoryName);
                double axismaxdpix = xAxis.ConvertToDpiValue(axisxMinMax.MaximumValue, XAxisUnitName.CategoryName);

                double actualcurveminimumy = yaxis.ConvertToDpiValue(CurveMinMax.MinimumYValue, YAxisUnitName.CategoryName);
                double actualcurvemaximumuy = yaxis.ConvertToDpiValue(CurveMinMax.MaximumYValue, YAxisUnitName.CategoryName);

                // The Y conversions pass YAxisUnitName.CategoryName as the unit argument, like
                // the curve-value conversions above.
                double axismindpiy = yaxis.ConvertToDpiValue(axisyMinMax.MinimumValue, YAxisUnitName.CategoryName);
                double axismaxdpiy = yaxis.ConvertToDpiValue(axisyMinMax.MaximumValue, YAxisUnitName.CategoryName);

                // point1 pairs minimum X with maximum Y and point2 pairs maximum X with minimum Y,
                // the two opposite corners of the curve's extent where markers and labels can
                // overhang the axes.
                Point point1 = new Point(actualcurveminimumx, actualcurvemaximumuy);
                Point point2 = new Point(actualcurvemaximumux, actualcurveminimumy);

                var ptlst = new List<Point> { point1, point2 };
                DrawingVisual marker;
                Rect markerGemotryRect = new Rect();
                Rect regionRect = new Rect();
                Rect xMarkerRect = new Rect();
                Rect labelRect = new Rect();

                // markerGemotryRect collects the bounds of markers drawn at both corners.
                // xMarkerRect keeps the largest single marker width and height, used later as a
                // size test.
                if ((localStyle.MarkerStyle.Visibility) && !(localStyle.MarkerStyle.Style == MarkerStyle.None))
                {
                    MarkerGeometry markerInstace = MarkerGeometryCreator.GetMarkerGeometryInstance(this.localStyle.MarkerStyle.Style);
                    marker = markerInstace.GetGeometryVisual(ptlst, this.localStyle.MarkerStyle);

                    if (marker.Drawing != null)
                    {
                        markerGemotryRect = marker.Drawing.Bounds;
                    }
                    foreach (var point in ptlst)
                    {
                        marker = markerInstace.GetGeometryVisual(point, this.localStyle.MarkerStyle);
                        if (marker.Drawing != null)
                        {
                            xMarkerRect.Width = xMarkerRect.Width < marker.Drawing.Bounds.Width ?
                                    marker.Drawing.Bounds.Width : xMarkerRect.Width;
                            xMarkerRect.Height = xMarkerRect.Height < marker.Drawing.Bounds.Height ?
                                marker.Drawing.Bounds.Height : xMarkerRect.Height;
                        }
                    }
                }

                // regionRect stays the zero rectangle at the origin. With no visible marker both
                // rectangles are zero, and the horizontal region collapses to 0..0.
                double xregionleft = Math.Min(markerGemotryRect.Left, regionRect.Left);
                double xregionright = Math.Max(markerGemotryRect.Right, regionRect.Right);

                // Labels use half their width, the larger of the two corner labels' half widths,
                // and their full height. When both label drawings exist, the horizontal region
                // spans from the marker or minimum label's left edge to the marker or maximum
                // label's right edge.
                if ((localStyle.Label.Visibility))
                {
                    DrawingVisual labeMinGeometry = null;
                    DrawingVisual labelMaxGeometry = null;
                    List<string> labels = pointLableDict.Values.ToList<string>();
                    // Labels for the extreme corners are taken as the first and last dictionary
                    // values. An empty pointLableDict falls back to the style's label text.
                    labeMinGeometry = LabelGeometry.GetGeometryVisual(localStyle.Label, ptlst[0], labels.Count > 0 ? labels.First() : localStyle.Label.Text);
                    labelMaxGeometry = LabelGeometry.GetGeometryVisual(localStyle.Label, ptlst[1], labels.Count > 0 ? labels.Last() : localStyle.Label.Text);
                    if (labeMinGeometry.Drawing != null && labelMaxGeometry.Drawing != null)
                    {
                        labelRect.Width = labelRect.Width < (labeMinGeometry.Drawing.Bounds.Width / 2) ?
                        (labeMinGeometry.Drawing.Bounds.Width / 2) : labelRect.Width;
                        labelRect.Height = labelRect.Height < labeMinGeometry.Drawing.Bounds.Height ?
                            labeMinGeometry.Drawing.Bounds.Height : labelRect.Height;
                        labelRect.Width = labelRect.Width < (labelMaxGeometry.Drawing.Bounds.Width / 2) ?
                            (labelMaxGeometry.Drawing.Bounds.Width / 2) : labelRect.Width;
                        labelRect.Height = labelRect.Height < labelMaxGeometry.Drawing.Bounds.Height ?
                            labelMaxGeometry.Drawing.Bounds.Height : labelRect.Height;

                        xregionleft = Math.Min(markerGemotryRect.Left, labeMinGeometry.Drawing.Bounds.Left);
                        xregionright = Math.Max(markerGemotryRect.Right, labelMaxGeometry.Drawing.Bounds.Right);
                    }
                }

                // Always true here, since the early return already covers an X axis that does not
                // auto-scale.
                if (xAxis.AutoScale)
                {
                    double rightextradpi = 0;
                    double leftextradpi = 0;

                    // Extra room is requested only when the canvas is wider than the largest
                    // marker or label, so a geometry that cannot fit does not keep pushing the
                    // axis outward.
                    if (this.DrawingHandler.FrontCanvasReferenceWidth > Math.Max((xMarkerRect.Width), labelRect.Width))
                    {
                        if (xregionleft < axismindpix)
                        {
                            // Distance in device units by which the drawn region starts before the
                            // axis minimum. With the axis minimum at device 20 and the region
                            // starting at 12, 8 units are added on the left.
                            leftextradpi = Math.Abs(axismindpix - xregionleft);
                        }

                        if (xregionright > axismaxdpix)
                        {
                            rightextradpi = Math.Abs(xregionright - axismaxdpix);
                        }
                    }

                    // With no overhang the X range is the curve's own data range, not the axis
                    // range extraXY started from.
                    if (leftextradpi == 0 && rightextradpi == 0)
                    {
                        extraXY.MinimumXValue = CurveMinMax.MinimumXValue;
                        extraXY.MaximumXValue = CurveMinMax.MaximumXValue;
                    }
                    else
                    {
                        // The axis converts the device overhang back into axis values; the result
                        // is merged with the current axis range so the range only grows.
                        PointMinMax extraminmax = xAxis.GetUpdatedAxisMinMaxForExtraGeometrySize
                                                    (
                                                 leftextradpi,
                                                 rightextradpi,
                                                 XAxisUnitName.CategoryName);
                        extraXY.MinimumXValue = Math.Min(extraminmax.MinimumValue, extraXY.MinimumXValue);
                        extraXY.MaximumXValue = Math.Max(extraminmax.MaximumValue, extraXY.MaximumXValue);
                    }
                }

                if (yaxis.AutoScale)
                {
                    double topextradpi = 0;
                    double bottomextradpi = 0;

                    // The same two variables are reused for the vertical region, taken from marker
                    // bounds and the zero rectangle only; label bounds are not included
                    // vertically.
                    xregionleft = Math.Min(markerGemotryRect.Top, regionRect.Top);
                    xregionright = Math.Max(markerGemotryRect.Bottom, regionRect.Bottom);

                    // The top edge is compared with the device value of the axis maximum and the
                    // bottom edge with that of the minimum. Any amount past them becomes extra
                    // room.
                    if (this.DrawingHandler.FrontCanvasReferenceHeight > Math.Max((xMarkerRect.Height), labelRect.Height))
                    {
                        if (xregionleft < axismaxdpiy)
                        {
                            topextradpi = Math.Abs(axismaxdpiy - (xregionleft));
                        }

                        if (xregionright > axismindpiy)
                        {
                            bottomextradpi = Math.Abs(xregionright - axismindpiy);
                        }
                    }

                    if (bottomextradpi == 0 && topextradpi == 0)
                    {
                        extraXY.MinimumYValue = CurveMinMax.MinimumYValue;
                        extraXY.MaximumYValue = CurveMinMax.MaximumYValue;
                    }
                    else
                    {
                        // The Y axis receives the bottom amount first and the top amount second,
                        // unlike the left-then-right order used for X.
                        PointMinMax extraminmax = yaxis.GetUpdatedAxisMinMaxForExtraGeometrySize(bottomextradpi, topextradpi, YAxisUnitName.CategoryName);
                        extraXY.MinimumYValue = Math.Min(extraminmax.MinimumValue, extraXY.MinimumYValue);
                        extraXY.MaximumYValue = Math.Max(extraminmax.MaximumValue, extraXY.MaximumYValue);
                    }
                }

                return extraXY;
            }
        }

        protected override void MeasurePassForCurve()
        {
            // Both device caches are emptied first, so an early return below leaves the arrange
            // pass with nothing to draw.
            DpiConvertedSegments.Clear();
            dpiConvertedPointLableDict.Clear();
            // Records how many points this pass covers. UpdateNewlyAddedPoints draws only points
            // beyond this count.
            LastMeasurePassCounter = CurvePoints.Count;

            // Nothing is converted for an empty or hidden curve, an empty extent, or a curve whose
            // X range misses the axis.
            if (CurvePoints.Count == 0 || !localStyle.CurveStyle.Visibility ||
               (CurveMinMax == new XYMinMaxValues()) ||
               !IsCurveInDrawingRegion())
            {
                return;
            }

            // The margin is written onto the label style object localStyle holds, so label
            // placement keeps clear of the current marker size.
            localStyle.Label.Margin = GetMarginForLabel();

            IList<IList<Point>> ptSegments;
            // The lock keeps point additions from changing the list while it is split and
            // converted.
            lock (CurvePoints)
            {
                ptSegments = GetLineSegments(CurvePoints);

                // Each segment is cast to List<Point>; a segment of another IList type would throw
                // InvalidCastException. The converted lists are not kept, because conversion fills
                // dpiConvertedPointLableDict as it goes.
                foreach (List<Point> lstPointOnEachSeg in ptSegments)
                {
                    ConvertToReduceDpiPoints(lstPointOnEachSeg);
                }
            }
        }

        protected override void ArrangePassForCurve()
        {
            if (this.Chart == null || this.DrawingHandler == null)
            {
                return;
            }

            // Every visual of this curve, including those from incremental draws, is removed
            // before the full set is rebuilt.
            ClearDrawing();

            if (localStyle.CurveStyle.Visibility)
            {
                if (dpiConvertedPointLableDict == null)
                {
                    return;
                }

                // Element order follows the enumeration order of the device dictionary, which is
                // the order in which converted points were first added.
                List<Point> dpiConvertedPoints = dpiConvertedPointLableDict.Keys.ToList();

                List<PointHolder> lstSpecifications = GetSpecsForDrawing(dpiConvertedPoints);

                Children.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(lstSpecifications, (LineStyle)localStyle.CurveStyle));

                // Filled by LabelGeometry through ref with spec indexes; read below to place
                // markers in fixed-height mode.
                List<int> pointIndex = new List<int>();
                if (localStyle.Label.Visibility)
                {
                    Dictionary<Point, string> dictPointLabels
                        = GetDictForPointLabels(lstSpecifications);
                    Dictionary<Point, PointMinMax> size
                        = GetAvailableSize(dictPointLabels);

                    // Each label gets the span it may use from GetAvailableSize, keyed by the same
                    // points as its text.
                    List<DrawingVisual> visuales = LabelGeometry.GetGeometryVisual(localStyle.Label, dictPointLabels, size, ref pointIndex);
                    foreach (var labelvisual in visuales)
                    {
                        Children.Add(labelvisual);
                    }
                }

                if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
                {
                    List<Point> lstPointForFixedHeight = new List<Point>();
                    // In fixed-height mode markers sit on the element ends at the fixed height.
                    // With horizontal labels that reported indexes, only those specs get markers;
                    // otherwise every spec does.
                    if (this.EnableCurveFixedHeight)
                    {
                        if (localStyle.Label.Visibility && localStyle.Label.LabelOrientation == LabelOrientationAngle.Horizontal && pointIndex.Count > 0)
                        {
                            foreach (int index in pointIndex)
                            {
                                // ElementAt throws if an index is past the number of specs, so the
                                // indexes must refer to lstSpecifications.
                                lstPointForFixedHeight.Add(lstSpecifications.ElementAt(index).EndPoint);
                            }
                        }
                        else
                        {
                            lstPointForFixedHeight = lstSpecifications.Select(pt => pt.EndPoint).ToList();
                        }
                    }
                    else
                    {
                        // Without fixed height, markers sit on the converted data points
                        // themselves.
                        lstPointForFixedHeight = dpiConvertedPoints;
                    }

                    MarkerGeometry markerInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);

                    Children.Add(markerInstance.GetGeometryVisual(lstPointForFixedHeight, localStyle.MarkerStyle));
                }
            }

            // After the full draw, any points added since the measure pass are drawn
            // incrementally, and suspended updates are allowed again.
            DpiConvertedSegments.Clear();
            UpdateNewlyAddedPoints();
            SuspendUpdate = false;
        }

        private void ClearDrawing()
        {
            Children.Clear();
        }

        /// <summary>
        /// For each label point, finds the device range the label may use. Horizontal labels run
        /// from their X to the next key's X, and the last one to the X axis's available space;
        /// other orientations run from the point's Y to the Y axis's available space.
        /// </summary>
        private Dictionary<Point, PointMinMax> GetAvailableSize(Dictionary<Point, string> dictPoints)
        {
            Dictionary<Point, PointMinMax> dictPoints2 = new Dictionary<Point, PointMinMax>();

            AxisInformation axisX = this.DrawingHandler.ChartAxesController.GetXAxisInformation(XUnit, XAxisPosition);
            AxisInformation axisY = this.DrawingHandler.ChartAxesController.GetYAxisInformation(YUnit, YAxisPosition);

            var availabelSpaceOnX = axisX.GetAvailabelSpace();
            var availabelSpaceOnY = axisY.GetAvailabelSpace();

            for (int i = 0; i < dictPoints.Count; i++)
            {
                var dictPoint = dictPoints.ElementAt(i);
                var point = dictPoint.Key;

                PointMinMax minMax;

                if (localStyle.Label.LabelOrientation == LabelOrientationAngle.Horizontal)
                {
                    double maxX;
                    double minX;
                    point = dictPoint.Key;
                    // The last key has no neighbour, so its span reaches the available space. With
                    // keys at X 50, 90 and 130 and available X 400, the spans are 50–90, 90–130
                    // and 130–400.
                    if (i == (dictPoints.Count - 1))
                    {
                        minX = point.X;
                        maxX = availabelSpaceOnX;
                    }
                    else
                    {
                        point = dictPoint.Key;
                        minX = point.X;
                        // The neighbour is the next entry in dictionary enumeration order, so
                        // spans are meaningful only when that order runs left to right.
                        var nextDictPoint = dictPoints.ElementAt(i + 1);
                        point = nextDictPoint.Key;
                        maxX = point.X;
                    }

                    minMax = new PointMinMax()
                    {
                        MinimumValue = minX,
                        MaximumValue = maxX
                    };
                }
                else
                {
                    PointMinMax temp;
                    temp = new PointMinMax();
                    point = dictPoint.Key;
                    temp.MinimumValue = point.Y;
                    temp.MaximumValue = availabelSpaceOnY;
                    minMax = temp;
                }

                // Keys are copied unchanged from the input dictionary, so the two dictionaries
                // line up key by key.
                dictPoints2.Add(dictPoint.Key, minMax);
            }

            return dictPoints2;
        }

        /// <summary>
        /// Gets the dictionary for point labels.
        /// </summary>
        /// <param name="lstSpecsCollection">The LST specs collection.</param>
        /// <returns></returns>
        private Dictionary<Point, string> GetDictForPointLabels(IEnumerable<PointHolder> lstSpecsCollection)
        {
            // Chooses where labels attach. Center keys them at each spec's CenterPoint, fixed
            // height keys them at each spec's end, and otherwise the device points themselves are
            // used.
            if (AttachOptions == LabelAttachOptions.Center)
            {
                // The Where predicate tests AttachOptions rather than the item, so inside this
                // branch it keeps every spec. Labels are keyed by CenterPoint and looked up
                // through ActualPoint, which is always a key of dpiConvertedPointLableDict.
                var labelDictCentral = lstSpecsCollection.Where(point => AttachOptions == LabelAttachOptions.Center).ToDictionary(pointHolderItem => pointHolderItem.CenterPoint, pointHolderItem => dpiConvertedPointLableDict[pointHolderItem.ActualPoint]);
                return labelDictCentral;
            }
            else if (this.enableCurveFixedHeight)
            {
                // Keys are copied to an array so they can be reached by index inside the loop.
                Point[] keys = new Point[this.dpiConvertedPointLableDict.Count];
                this.dpiConvertedPointLableDict.Keys.CopyTo(keys, 0);

                var labelDictFixed = new Dictionary<Point, string>();
                for (int index = 0; index < this.dpiConvertedPointLableDict.Count; index++)
                {
                    // Specs are built from these same keys in ArrangePassForCurve, so each key
                    // finds its spec by ActualPoint.
                    var spec = lstSpecsCollection.FirstOrDefault(spec1 => spec1.ActualPoint == keys[index]);
                    // All fixed-height ends share one Y, so two points with equal device X share
                    // an end. Only the first of them keeps its label.
                    if (!labelDictFixed.Keys.Contains(spec.EndPoint))
                    {
                        labelDictFixed.Add(spec.EndPoint, this.dpiConvertedPointLableDict[keys[index]]);
                    }
                }

                return labelDictFixed;
            }
            else
            {
                // Returns the live device dictionary itself rather than a copy.
                return dpiConvertedPointLableDict;
            }
        }

        /// <summary>
        /// Gets the specs for drawing.
        /// </summary>
        /// <param name="tmpPoints">The temp points.</param>
        /// <returns></returns>
        private List<PointHolder> GetSpecsForDrawing(IEnumerable<Point> tmpPoints)
        {
            AxisInformation axisInformation = DrawingHandler.ChartAxesController.GetYAxisInformation(YAxisUnitName.UnitName, YAxisUnitName.PlacementPosition);
            axisInformation.GetAxisMinMax(YAxisUnitName.CategoryName);
            List<PointHolder> lstSpecsCollection = new List<PointHolder>();

            // A null input yields an empty list rather than an exception.
            if (tmpPoints != null)
            {
                if (this.EnableCurveFixedHeight)
                {
                    // Converts curveHeight from a percentage to a device Y counted from the canvas
                    // top. A 400-high canvas and 25 percent give 400 - 100 = 300.
                    double yValue = this.Chart.ChartFrontCanvas.ActualHeight - (this.Chart.ChartFrontCanvas.ActualHeight * (this.curveHeight / 100));
                    // Each spec holds the data point, a base at the canvas bottom under it, and an
                    // end at the fixed height.
                    lstSpecsCollection.AddRange(tmpPoints.Select(pt => new PointHolder(
                                                                                       new Point(pt.X, pt.Y),
                                                                                       new Point(pt.X, this.Chart.ChartFrontCanvas.ActualHeight),
                                                                                       new Point(pt.X, yValue))));
                }
                else
                {
                    // Without fixed height the end is the data point itself.
                    lstSpecsCollection.AddRange(tmpPoints.Select(pt => new PointHolder(
                                                                                       new Point(pt.X, pt.Y),
                                                                                       new Point(pt.X, this.Chart.ChartFrontCanvas.ActualHeight),
                                                                                       new Point(pt.X, pt.Y))));
                }
            }

            return lstSpecsCollection;
        }

        protected override bool IsUpdateRequiredForCurve()
        {
            // A curve with an empty extent never asks the axes to change.
            if (CurveMinMax == new XYMinMaxValues())
            {
                return false;
            }

            // Passes the geometry-widened range so markers and labels at the extremes can also
            // make the axes grow.
            return DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true));
        }

        /// <summary>
        /// Only the X range is tested. The curve counts as inside when its X span overlaps the axis
        /// span at all: data 5–8 against an axis of 0–10 is inside, 12–15 is not.
        /// </summary>
        protected override bool IsCurveInDrawingRegion()
        {
            AxisInformation xAxis = GetXAxis();

            bool isInside = true;
            var axisMinMax = xAxis.GetAxisMinMax(XAxisUnitName.CategoryName);

            if (CurveMinMax.MaximumXValue < axisMinMax.MinimumValue || CurveMinMax.MinimumXValue > axisMinMax.MaximumValue)
            {
                isInside = false;
            }

            if (!isInside)
            {
                // A curve outside the region also clears SuspendUpdate here, since nothing will be
                // drawn for it.
                SuspendUpdate = false;
            }

            return isInside;
        }

        internal override List<DrawingVisual> GetLegendGraphics()
        {
            List<DrawingVisual> graphics = new List<DrawingVisual>();

            if (localStyle.CurveStyle.Visibility)
            {
                // The legend element runs across the full legend width at mid height, raised by
                // half the pen thickness. A height of 20 and a thickness of 2 give Y = 9.
                PointHolder specs = new PointHolder(new Point(0, 0),
                                new Point(0, (LegendGraphicsSize.Height / 2) - (localStyle.CurveStyle.Pen.Thickness / 2)),
                                new Point(LegendGraphicsSize.Width, (LegendGraphicsSize.Height / 2) - (localStyle.CurveStyle.Pen.Thickness / 2)));
                graphics.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(new List<PointHolder> { specs }, (LineStyle)localStyle.CurveStyle));
            }

            if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                MarkerGeometry markerInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                // The marker is centred in the legend box.
                Point point = new Point(LegendGraphicsSize.Width / 2, LegendGraphicsSize.Height / 2);
                graphics.Add(markerInstance.GetGeometryVisual(point, localStyle.MarkerStyle));
            }

            return graphics;
        }

        /// <summary>
        /// Adds the range of data points with label text to this curve.
        /// </summary>
        /// <param name="dataPoints">A dictionary of points and the corresponding labels for that point.</param>
        /// <returns>
        /// True if the added datapoint(s) are unique; otherwise false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">dataPoints</exception>
        public bool AddPoints(Dictionary<Point, string> dataPoints)
        {
            if (dataPoints == null)
            {
                throw new ArgumentNullException("dataPoints");
            }

            // An empty dictionary adds nothing, returns false and raises no event.
            if (dataPoints.Count < 1)
            {
                return false;
            }

            bool isAddedAtleastOneValue = false;
            // Keys are stored with XOffSet and YOffSet added, so a later call checks duplicates
            // against the shifted key.
            if (pointLableDict.Count == 0)
            {
                // The first batch is copied with keys shifted by the offsets, as the stored
                // points are.
                pointLableDict = dataPoints.ToDictionary(item => new Point(item.Key.X + XOffSet, item.Key.Y + YOffSet), item => item.Value);
                isAddedAtleastOneValue = true;
            }
            else
            {
                foreach (var item in dataPoints)
                {
                    Point key = new Point(item.Key.X + XOffSet, item.Key.Y + YOffSet);
                    // Points already present keep their existing label; the new text for them is
                    // dropped.
                    if (!pointLableDict.ContainsKey(key))
                    {
                        pointLableDict.Add(key, item.Value);
                        isAddedAtleastOneValue = true;
                    }
                }
            }

            if (isAddedAtleastOneValue)
            {
                // CurvePoints is cleared and rebuilt from every key, so the list always follows
                // the dictionary's enumeration order. The keys already hold the offsets, which
                // AddPoint(IList) adds again, so they are taken off first.
                CurvePoints.Clear();
                AddPoint(pointLableDict.Keys.Select(storedPoint => new Point(storedPoint.X - XOffSet, storedPoint.Y - YOffSet)).ToList());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the data point with label text to this curve.
        /// </summary>
        /// <param name="point">The point to be plotted.</param>
        /// <param name="labelText">The label text of the corresponding point.</param>
        /// <returns>
        /// True if the added point is unique; otherwise false.
        /// </returns>
        public bool AddPoint(Point point, string labelText)
        {
            // This overload stores the point as given, without the offsets, and a point already in
            // the dictionary is rejected before CurvePoints is touched.
            if (pointLableDict.Count > 0)
            {
                if (pointLableDict.ContainsKey(point))
                {
                    return false;
                }
                else
                {
                    pointLableDict.Add(point, labelText);
                }
            }
            else
            {
                // An empty dictionary is replaced by a new one holding just this entry.
                pointLableDict = new Dictionary<Point, string>() { { point, labelText } };
            }
            AddPoint(point);
            return true;
        }

        /// <summary>
        /// Adds the specified point to this curve.
        /// </summary>
        /// <param name="point">The point to be plotted.</param>
        /// <returns>
        /// True if the added point is unique; otherwise false.
        /// </returns>
        public bool AddPoint(Point point)
        {
            // The lock is on CurvePoints, as in AddPoint(IList) and the measure pass.
            lock (CurvePoints)
            {
                // Exact duplicates are rejected and raise no event.
                if (CurvePoints.Contains(point))
                {
                    return false;
                }
                // The point is stored as given; the offsets are not added in this overload.
                CurvePoints.Add(point);
            }

            // OR-ing with the old value keeps IsSegmentPresent true once any update has set it.
            IsSegmentPresent = UpdateCurveMinMax(point) || IsSegmentPresent;
            // Raised as Add, so an attached curve draws just the new points incrementally.
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
            return true;
        }

        /// <summary>
        /// Adds the specified points to this curve.
        /// </summary>
        /// <param name="points">The points to be plotted.</param>
        public override void AddPoint(IList<Point> points)
        {
            // A null list is logged before the exception is thrown. An empty list returns without
            // an event.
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
                foreach (var point in points)
                {
                    // Every point is shifted by the current offsets before storing. CurvePoints
                    // accepts repeats here, unlike the single-point overload.
                    Point tempPoint = new Point(point.X + XOffSet, point.Y + YOffSet);
                    CurvePoints.Add(tempPoint);

                    // A point with no label yet gets the label style's text; an existing label is
                    // kept.
                    if (!pointLableDict.ContainsKey(tempPoint))
                    {
                        pointLableDict.Add(tempPoint, localStyle.Label.Text);
                    }
                }
            }

            IsSegmentPresent = UpdateCurveMinMax(points) || IsSegmentPresent;
            RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, null));
        }

        /// <summary>
        /// Removes all points from this curve.
        /// </summary>
        public override void RemoveAllPoints()
        {
            if (CurvePoints != null)
            {
                lock (CurvePoints)
                {
                    // The point list and both label dictionaries are cleared together under the
                    // lock, so none of them outlives the others.
                    CurvePoints.Clear();
                    pointLableDict.Clear();
                    dpiConvertedPointLableDict.Clear();
                }

                UpdateCurveMinMax();
                // Raised as Refresh, which leads CurvePointsCollectionChanged to a full Redraw
                // instead of an incremental draw.
                RaisePointCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        /// <summary>
        /// changedValue is added to every X. A point (2, 5) with changedValue 3 becomes (5, 5).
        /// </summary>
        protected override void XOffsetChanged(double changedValue)
        {
            Dictionary<Point, string> tmpDict = new Dictionary<Point, string>();
            // Labels are taken in dictionary order and paired with CurvePoints by position, so the
            // i-th point gets the i-th label.
            var tmpListLabelText = pointLableDict.Values.ToList();
            lock (CurvePoints)
            {
                for (int pointIndex = 0; pointIndex < CurvePoints.Count; pointIndex++)
                {
                    Point point = new Point(CurvePoints[pointIndex].X + changedValue, CurvePoints[pointIndex].Y);
                    CurvePoints[pointIndex] = point;
                    // Points past the number of labels, and points that collide after shifting,
                    // get no label entry.
                    if (pointIndex < tmpListLabelText.Count && !tmpDict.ContainsKey(point))
                    {
                        tmpDict.Add(point, tmpListLabelText[pointIndex]);
                    }
                }
            }
            pointLableDict.Clear();
            // The rebuilt dictionary replaces the old one, so its keys match the shifted points.
            pointLableDict = tmpDict;

            if (this.Chart != null && this.DrawingHandler != null)
            {
                // With an auto-scaling X axis the extent and global axis ranges are recomputed and
                // the whole chart redrawn. Otherwise only this curve is measured and arranged
                // again.
                if (AxesController != null && GetXAxis().AutoScale)
                {
                    UpdateCurveMinMax();
                    AxesController.UpdateAllAxisGlobalMinMax(true);
                    this.DrawingHandler.Redraw();
                    return;
                }

                MeasurePassForCurve();
                ArrangePassForCurve();
            }
        }

        /// <summary>
        /// Same as XOffsetChanged, applied to Y and checked against the Y axis's auto-scale
        /// setting.
        /// </summary>
        protected override void YOffsetChanged(double changedValue)
        {
            Dictionary<Point, string> tmpDict = new Dictionary<Point, string>();
            var tmpListLabelText = pointLableDict.Values.ToList();
            lock (CurvePoints)
            {
                for (int pointIndex = 0; pointIndex < CurvePoints.Count; pointIndex++)
                {
                    Point point = new Point(CurvePoints[pointIndex].X, CurvePoints[pointIndex].Y + changedValue);
                    CurvePoints[pointIndex] = point;
                    if (pointIndex < tmpListLabelText.Count && !tmpDict.ContainsKey(point))
                    {
                        tmpDict.Add(point, tmpListLabelText[pointIndex]);
                    }
                }
            }
            pointLableDict.Clear();
            pointLableDict = tmpDict;

            if (this.Chart != null && this.DrawingHandler != null)
            {
                if (AxesController != null && GetYAxis().AutoScale)
                {
                    UpdateCurveMinMax();
                    AxesController.UpdateAllAxisGlobalMinMax(true);
                    this.DrawingHandler.Redraw();
                    return;
                }

                MeasurePassForCurve();
                ArrangePassForCurve();
            }
        }

        internal override void ApplySelectionTemplate()
        {
            // Discrete Curve doesn't use Selection Template
            return;
        }

        internal override void ApplyUnselectionTemplate()
        {
            // Discrete Curve doesn't use Unselection Template
            return;
        }

        internal override void SelectionCurveChanged(bool isSelected)
        {
            // Highlight wins over selection: a selected curve that is also highlighted uses the
            // highlight styles, and a deselected one falls back to Highlighted or Default.
            if (isSelected)
            {
                localStyle = GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Selected);
            }
            else
            {
                localStyle = GetStyleInitialized(IsHiglighted ? ElementStyleState.Highlighted : ElementStyleState.Default);
            }

            // The curve and its legend entry are both redrawn with the new styles.
            Redraw();
            UpdateLegendDrawing();
        }

        internal override void HighlightCurveChanged(bool isHighlighted)
        {
            // When highlighting ends, the curve returns to the selection styles if still selected,
            // else to the defaults.
            if (isHighlighted)
            {
                localStyle = GetStyleInitialized(ElementStyleState.Highlighted);
            }
            else
            {
                localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            }

            Redraw();
            UpdateLegendDrawing();
        }

        internal override void ApplyHiddenTemplate()
        {
            // Writes visibility onto the curve style object localStyle holds. The legend entry is
            // shown or hidden to match.
            localStyle.CurveStyle.Visibility = !IsHidden;
            if (Legend != null)
            {
                Legend.Visibility = localStyle.CurveStyle.Visibility;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private IList<IList<string>> GetStringForSegmentedList(IEnumerable<IList<Point>> listPoints)
        {
            // Each segment is cast to List<Point>, so a segment of another IList type throws
            // InvalidCastException. Every point becomes one text in the same nested order.
            return listPoints.Cast<List<Point>>().Select(tmpPoints => tmpPoints.Select(GetStringForPoint).ToList()).Cast<IList<string>>().ToList();
        }

        private static string GetStringForPoint(Point pt)
        {
            // Each coordinate gets its own format string from CurveUtility and is rendered in the
            // current culture. The two are joined with " , ".
            string xFormatString = CurveUtility.GetLabelFormat(pt.X, 3);
            string yFormatString = CurveUtility.GetLabelFormat(pt.Y, 3);
            string tx = pt.X.ToString(xFormatString, CultureInfo.CurrentCulture);
            string ty = pt.Y.ToString(yFormatString, CultureInfo.CurrentCulture);
            return tx + " , " + ty;
        }

        private bool UpdateNewlyAddedPoints()
        {
            // When the axes must change to fit the curve, nothing is drawn here; the true result
            // tells the caller to redraw the whole chart.
            if (DrawingHandler.ChartAxesController.IsUpdaeRequired(XAxisUnitName, YAxisUnitName, GetMinMaxForCurve(true)))
            {
                return true;
            }

            IList<Point> pointsToBeAdded = new List<Point>();
            // Starts one point before the last measured count. With a count of 5 and 8 points,
            // indexes 4 to 7 are drawn, 4 points in all. A count equal to or above the number of
            // points selects nothing.
            if (LastMeasurePassCounter > 0 && LastMeasurePassCounter < CurvePoints.Count)
            {
                for (int i = LastMeasurePassCounter - 1; i < CurvePoints.Count; i++)
                {
                    if (CurvePoints.Count < i)
                    {
                        LoggerProvider.Logger.Error("Array index out of range, CurvePoints");
                        throw new ArgumentOutOfRangeException("Array index out of range", "CurvePoints");
                    }

                    pointsToBeAdded.Add(CurvePoints[i]);
                }
            }
            else if (LastMeasurePassCounter == 0)
            {
                foreach (Point pt in CurvePoints)
                {
                    pointsToBeAdded.Add(pt);
                }
            }

            if (pointsToBeAdded.Count <= 0)
            {
                return false;
            }

            IList<IList<Point>> ptSegments = GetLineSegments(pointsToBeAdded);
            // The count moves forward before drawing, so the same points are not picked up again
            // by the next Add event.
            LastMeasurePassCounter = CurvePoints.Count;

            // Conversion also adds the new device points to dpiConvertedPointLableDict.
            IList<IList<Point>> dpiConvertedPoints = ptSegments.Select(ConvertToReduceDpiPoints).ToList();

            if (localStyle.CurveStyle.Visibility)
            {
                List<Point> temp = new List<Point>();
                foreach (List<Point> dpiConvertedPoint in dpiConvertedPoints)
                {
                    temp.AddRange(dpiConvertedPoint);
                }

                List<PointHolder> specs = GetSpecsForDrawing(temp);

                // The new elements are appended as another visual; earlier visuals stay in
                // Children.
                Children.Add(DiscreteCurveGeometry.GetDiscreteGeometryVisual(specs, (LineStyle)localStyle.CurveStyle));
            }

            if (localStyle.MarkerStyle.Visibility && localStyle.MarkerStyle.Style != MarkerStyle.None)
            {
                // For small batches the previous marker and label visuals are swapped out instead
                // of stacked, when this batch redraws all their points, that is when they held one
                // point. Batches of 1000 or more keep them.
                if ((pointsToBeAdded.Count < 1000) && lastNewlyAddedCount == 1 && (Children.Contains(lastMarkerVisual)))
                {
                    Children.Remove(lastMarkerVisual);
                }
                MarkerGeometry markerInstance = MarkerGeometryCreator.GetMarkerGeometryInstance(localStyle.MarkerStyle.Style);
                lastMarkerVisual = markerInstance.GetGeometryVisual(dpiConvertedPoints, localStyle.MarkerStyle);
                Children.Add(lastMarkerVisual);
            }

            if (localStyle.Label.Visibility)
            {
                if ((pointsToBeAdded.Count < 1000) && lastNewlyAddedCount == 1 && (Children.Contains(lastLabelVisual)))
                {
                    Children.Remove(lastLabelVisual);
                }

                // Labels drawn on this path are the formatted coordinates of the converted points,
                // not text from pointLableDict. ArrangePassForCurve clears all children, so its
                // labels replace these.
                IList<IList<string>> labels = GetStringForSegmentedList(dpiConvertedPoints);
                lastLabelVisual = LabelGeometry.GetGeometryVisual(localStyle.Label, dpiConvertedPoints, labels);
                Children.Add(lastLabelVisual);
            }

            lastNewlyAddedCount = pointsToBeAdded.Count;

            // Once a redraw is pending or the curve holds 1000 or more visuals, the pieces are
            // replaced by a full Redraw.
            if (RedrawPending || VisualChildrenCount >= 1000)
            {
                Redraw();
            }

            // Always false here, since only the axis check above asks the caller for a chart
            // redraw.
            return false;
        }

        private void CurveVisualPropertyChanged(object sender, EventArgs e)
        {
            if (ChartControl == null)
            {
                return;
            }

            // Re-derives the styles from the collections, choosing Selected or Default only; the
            // highlight state is not consulted here.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            Redraw();
            UpdateLegendDrawing();
        }

        public override void RedrawCurves()
        {
            if (ChartControl == null)
            {
                return;
            }

            // Styles are refreshed before the base redraw so it draws with the current
            // collections, and the legend follows.
            localStyle = GetStyleInitialized(IsSelected ? ElementStyleState.Selected : ElementStyleState.Default);
            base.RedrawCurves();
            UpdateLegendDrawing();
        }

        private IList<IList<Point>> GetLineSegments(IList<Point> pts)
        {
            // Splitting into segments is left to the axes controller for this curve's X and Y
            // units.
            return DrawingHandler.ChartAxesController.GetLineSegments(XAxisUnitName, YAxisUnitName, pts);
        }

        private IList<Point> ConvertToReduceDpiPoints(IList<Point> pts)
        {
            var axesController = this.DrawingHandler.ChartAxesController;
            // Returns a dictionary from device point to source data point. Two source points
            // landing on one device point give a single entry.
            var ptS = axesController.ConvertToReducedDPIPointsForBarDict
                            (
                                pts,
                                XAxisUnitName,
                                YAxisUnitName);

            // Labels accumulate across segments. MeasurePassForCurve clears the dictionary once
            // before converting its segments.
            List<Point> keys = ptS.Keys.ToList();
            List<Point> values = ptS.Values.ToList();
            for (int index = 0; index < keys.Count; index++)
            {
                // Only the first label for a device point is kept, so an earlier segment wins over
                // a later one.
                if (!dpiConvertedPointLableDict.ContainsKey(keys[index]))
                {
                    // ptS maps reduced device points to source data points. The source point is
                    // the key into pointLableDict. A data point missing from it falls back to the
                    // style's label text.
                    string labelText;
                    dpiConvertedPointLableDict.Add(keys[index], pointLableDict.TryGetValue(values[index], out labelText) ?
                                                                    labelText :
                                                                    this.localStyle.Label.Text);
                }
            }

            // Returned in the same key order used to fill the label dictionary.
            return ptS.Keys.ToList();
        }

        /// <summary>
        /// Gets the margin for label.
        /// </summary>
        /// <returns></returns>
        private Thickness GetMarginForLabel()
        {
            Thickness thickness = new Thickness
            {
                Left = (localStyle.MarkerStyle.Size.Width / 2) + LABELINTERNALMARGIN,
                Right = (localStyle.MarkerStyle.Size.Width / 2) + LABELINTERNALMARGIN,
                Top = (localStyle.MarkerStyle.Size.Height / 2) + LABELINTERNALMARGIN,
                Bottom = (localStyle.MarkerStyle.Size.Height / 2) + LABELINTERNALMARGIN
            };

            return thickness;
        }

        /// <summary>
        /// Gets the style initialized.
        /// </summary>
        /// <param name="styleTypes">The style types.</param>
        /// <returns></returns>
        private InternalStyle GetStyleInitialized(ElementStyleState styleTypes)
        {
            // Each call builds a new snapshot from the collections' current style objects. Any
            // state outside the three listed falls to the default case.
            switch (styleTypes)
            {
                default:
                case ElementStyleState.Default:
                    {
                        return new InternalStyle(
                                                        curveStyles.DefaultStyle,
                                                        markerStyles.DefaultStyle,
                            labelStyles.DefaultStyle
                                                     );
                    }

                case ElementStyleState.Highlighted:
                    {
                        return new InternalStyle(
                                                        curveStyles.HighlightStyle,
                                                        markerStyles.HighlightStyle,
                                                        labelStyles.HighlightStyle
                                                     );
                    }

                case ElementStyleState.Selected:
                    {
                        return new InternalStyle(
                                                        curveStyles.SelectionStyle,
                                                        markerStyles.SelectionStyle,
                                                        labelStyles.SelectionStyle
                                                     );
                    }
            }
        }
    }
}
