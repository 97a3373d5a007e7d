using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Define the position indicator object for chart.
    /// </summary>
    public class PositionIndicator : FrameworkElement, IPositionIndicatorInternal
    {
        #region Fields
        bool attachToActiveCurve;
        CurveBase attachedCurve;
        internal IChartControlInternal chartInternal;
        protected List<PositionIndicatorStyle> positionIndicatorStyles { get; set; }
        protected Point currentLocation;
        int currentPointIndex;
        // indicates whether the positionindicator can be drawn or not
        bool doNotDraw;
        bool isHighlighted;
        bool isSelected;
        Cursor orignalCursorType;
        Pen userDefaultStyle;
        int zIndex;
        bool disposed;
        protected bool canHighlight = true;
        /// <summary>
        /// The pen of each position indicator
        /// </summary>
        public static readonly DependencyProperty PenProperty =
            DependencyProperty.Register("Pen", typeof(Pen), typeof(PositionIndicator), new UIPropertyMetadata(new Pen(Brushes.SlateGray, 1), OnPositionIndicatorBrushChanged));
        #endregion Fields

        #region Properties
        internal IUIDrawingHandlerInternal DrawingHandler { get; set; }

        /// <summary>
        /// Gets or sets the StrokeHighlightStyle
        /// </summary>
        /// <value> Pen class </value>
        public Pen MarkerHighlightStyle { get; set; }

        /// <summary>
        /// Gets or sets the StrokeSelectionStyle
        /// </summary>
        /// <value> Pen class </value>
        public Pen MarkerSelectionStyle { get; set; }

        /// <summary>
        /// Gets the index of the curve point the position indicator is placed on.
        /// </summary>
        public virtual int CurrentIndex
        {
            get { return currentPointIndex; }
        }

        /// <summary>
        /// Gets or sets the pen used to draw the position indicator.
        /// </summary>
        /// <value> Pen class </value>
        public Pen Pen
        {
            get
            {
                return (Pen)(GetValue(PenProperty));
            }
            set
            {
                if (value != null)
                {
                    SetValue(PenProperty, value);
                }
            }
        }
        protected IChartControl ChartObject { get; set; }

        protected AxisUnitName xAxisUnitName { get; set; }

        protected AxisUnitName yAxisUnitName { get; set; }
        #endregion Properties

        #region C-Tor
        /// <summary>
        /// Initializes a new instance of the PositionIndicator class
        /// </summary>
        /// <param name="indicatorStyles">an indicator collection</param>
        /// <param name="xUnit">X axis unit, within which the marker will be drawn.</param>
        /// <param name="yUnit">Y axis unit, within which the marker will be drawn.</param>
        public PositionIndicator(IEnumerable<PositionIndicatorStyle> indicatorStyles, string xUnit, string yUnit)
        {
            xAxisUnitName = new AxisUnitName(xUnit, PlacementPosition.Bottom);
            yAxisUnitName = new AxisUnitName(yUnit, PlacementPosition.Left);
            CommonConstructorIntialization(indicatorStyles);
        }

        /// <summary>
        /// Initializes a new instance of the PositionIndicator class
        /// </summary>
        /// <param name="indicatorStyles">an indicator collection</param>
        /// <param name="xUnit">X axis information, within which the marker will be drawn.</param>
        /// <param name="yUnit">Y axis information, within which the marker will be drawn.</param>
        public PositionIndicator(IEnumerable<PositionIndicatorStyle> indicatorStyles, AxisUnitName xUnit, AxisUnitName yUnit)
        {
            xAxisUnitName = new AxisUnitName(xUnit);
            yAxisUnitName = new AxisUnitName(yUnit);
            CommonConstructorIntialization(indicatorStyles);
        }
        protected void CommonConstructorIntialization(IEnumerable<PositionIndicatorStyle> indicatorStyles)
        {
            CanUpdateAxisMinMax = false;
            IsAutoToolTip = false;
            CanAutoMove = true;
            CanDrag = true;
            children = new VisualCollection(this);
            currentPointIndex = -1;
            zIndex = DrawingZIndex.DefaultZIndex;
            positionIndicatorStyles = new List<PositionIndicatorStyle>();
            if (indicatorStyles == null)
            {
                positionIndicatorStyles = null;
            }
            else
            {
                foreach (PositionIndicatorStyle style in indicatorStyles)
                {
                    positionIndicatorStyles.Add(style);
                }
            }
        }
        #endregion

        /// <summary>
        /// Redraws the position indicator when its pen is changed
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="args">DependencyPropertyChangedEventArgs instance</param>
        public static void OnPositionIndicatorBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            PositionIndicator positionIndicator = sender as PositionIndicator;
            if (positionIndicator != null)
            {
                positionIndicator.Redraw();
            }
        }

        #region DrawingHandler methods
        /// <summary>
        /// Get called whenever any thing in UI is changed
        /// </summary>
        public virtual void MeasurePass()
        {
            // Reset on every pass; only the active-curve check below can set it again.
            doNotDraw = false;
            if (DrawingHandler == null)
            {
                return;
            }
            // get the current axis information from UI
            AxisInformation XInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation YInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
            PointMinMax xaxisAxisMinMax = XInfo.GetAxisMinMax(xAxisUnitName.CategoryName);
            PointMinMax yaxisAxisMinMax = YInfo.GetAxisMinMax(yAxisUnitName.CategoryName);
            // if the curve is not set, no need to validate
            if (AttachedCurve == null)
            {
                if (CanAutoMove)
                {
                    // Centre of the visible ranges. Example: X 0 to 100 and Y 10 to 30 give (50,
                    // 20).
                    Point windowCenter = new Point(xaxisAxisMinMax.MinimumValue + ((xaxisAxisMinMax.MaximumValue - xaxisAxisMinMax.MinimumValue) / 2), yaxisAxisMinMax.MinimumValue + ((yaxisAxisMinMax.MaximumValue - yaxisAxisMinMax.MinimumValue) / 2));
                    // Only a marker still at the origin is moved to the centre; one placed at
                    // (0,0) on purpose is moved as well.
                    if (currentLocation == new Point(0, 0))
                    {
                        currentLocation = windowCenter;
                    }
                }
                return;
            }
            // when position indicator is attached to active curve, verify and validate whether the attached curve is active curve
            // else take it as normal position indicator
            else if (attachToActiveCurve == true)
            {
                // indicates the current locaiton of marker in DIP
                // if the attached curve points are changed or modified to out of visual area in the chart window, then validate if it is active curve
                // the change in attached curve point is not because of user actions. So no need to throw events.
                if (!(xaxisAxisMinMax.MinimumValue <= currentLocation.X && currentLocation.X <= xaxisAxisMinMax.MaximumValue
                            && currentLocation.Y >= yaxisAxisMinMax.MinimumValue && currentLocation.Y <= yaxisAxisMinMax.MaximumValue))
                {
                    Point? visiblePoint = GetVisiblePointForActiveCurve();
                    if (visiblePoint == null)
                    {
                        // if no points are drawable with in the curve axis, then don't draw position indicator
                        doNotDraw = true;
                        return;
                    }
                    // Runs the same search a second time.
                    visiblePoint = GetVisiblePointForActiveCurve();
                    if (visiblePoint != null)
                    {
                        // since attached curve is active curve, change current position and generate position changed event.
                        currentLocation = visiblePoint.Value;
                        currentPointIndex = FindIndex(visiblePoint.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Called to Draw the boundary
        /// </summary>
        public virtual void ArrangePass()
        {
            // don't draw the position indicator when, associated curve not having any points
            if (DrawingHandler == null)
            {
                return;
            }
            // A marker with no visible point is drawn as empty, which also raises PositionChanged
            // with null.
            if (doNotDraw)
            {
                UpdatePositionIndicator(null);
                return;
            }
            // Z-index is set before drawing so the marker stacks as configured.
            Panel.SetZIndex(this, zIndex);
            UpdatePositionIndicator(currentLocation);
        }

        /// <summary>
        /// Called when any update will be required
        /// </summary>
        /// <returns>false by default</returns>
        public virtual bool IsUpdateRequired()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the drawing element z-index.
        /// Must be between DrawingZIndex.MinimumZindex and DrawingZIndex.UserMaximumZIndex.
        /// </summary>
        /// <value>Integer value</value>
        public int ZIndex
        {
            get
            {
                return zIndex;
            }
            set
            {
                // Values outside the allowed range are ignored without error.
                if (value >= DrawingZIndex.MinimumZindex && value <= DrawingZIndex.UserMaximumZIndex)
                {
                    zIndex = value;
                }
            }
        }

        /// <summary>
        /// Gets the PositionIndicator MinMax value. In the current implementation simply sets minimum and maximum values based on the current location
        /// </summary>
        /// <param name="considerGeometrySize">True, If the element Geometry size should be taken into consideration</param>
        /// <returns></returns>
        public XYMinMaxValues GetMinMax(bool considerGeometrySize)
        {
            XYMinMaxValues values = new XYMinMaxValues()
            {
                MinimumXValue = currentLocation.X,
                MaximumXValue = currentLocation.X,
                MinimumYValue = currentLocation.Y,
                MaximumYValue = currentLocation.Y
            };
            return values;
        }

        public bool CanUpdateAxisMinMax { get; set; }

        /// <summary>
        /// Determines whether the marker is visible in the chart drawable region.
        /// </summary>
        /// <returns>True if element is in chart drawable regions otherwise false.</returns>
        public virtual bool IsCurveInDrawableRegion()
        {
            // if curve is null or active curve, don't check for visible points
            if (AttachedCurve == null || attachToActiveCurve == true)
            {
                return true;
            }
            AxisInformation xInfo = ChartObject.Axes.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation yInfo = ChartObject.Axes.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
            bool result = true;
            PointMinMax xaxisAxisMinMax = xInfo.GetAxisMinMax(xAxisUnitName.CategoryName);
            PointMinMax yaxisAxisMinMax = yInfo.GetAxisMinMax(yAxisUnitName.CategoryName);
            if (currentLocation.Y < yaxisAxisMinMax.MinimumValue || currentLocation.Y > yaxisAxisMinMax.MaximumValue)
            {
                result = false;
            }
            if (currentLocation.X < xaxisAxisMinMax.MinimumValue || currentLocation.X > xaxisAxisMinMax.MaximumValue)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Gets the X axis unit name
        /// </summary>
        /// <value>String value</value>
        public virtual AxisUnitName XAxisUnitName { get { return xAxisUnitName; } }

        /// <summary>
        /// Gets the Y axis unit name
        /// </summary>
        /// <value>String value</value>
        public AxisUnitName YAxisUnitName { get { return yAxisUnitName; } }

        /// <summary>
        /// Clears all the drawing fron UI
        /// </summary>
        public virtual void ClearDrawing()
        {
            children.Clear();
        }

        /// <summary>
        /// Gets the chart object.
        /// </summary>
        /// <value>IChartControl instance</value>
        public virtual IChartControl Chart
        {
            get { return ChartObject; }
        }

        /// <summary>
        /// On attached to UI
        /// </summary>
        /// <param name="chartControl">ChartControl instance</param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            ChartObject = chartControl;
            chartInternal = chartControl as IChartControlInternal;
            DrawingHandler = ChartObject.DrawingHandler as IUIDrawingHandlerInternal;
            // Requires the chart's internal interfaces; the exception is thrown after both fields
            // are assigned.
            if (DrawingHandler == null || chartInternal == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
            }
            // The marker is added to the front canvas so it draws above the plot.
            chartInternal.ChartFrontCanvas.Children.Add(this);
            // Add such events, keep this element updated with UI
            MouseLeftButtonDown += PositionIndicatorMouseLeftButtonDown;
            MouseMove += PositionIndicatorMouseMove;
            MouseLeftButtonUp += PositionIndicatorMouseLeftButtonUp;
            // if attached to active curve is selected perform subscription to active curve change event
            if (AttachToActiveCurve == true)
            {
                ActiveCurveIntialization();
            }
        }

        /// <summary>
        /// Called when detach from the UI
        /// </summary>
        public virtual void OnChartDetaching()
        {
            if (chartInternal == null)
            {
                return;
            }
            chartInternal.ChartFrontCanvas.Children.Remove(this);
            // Unsubscribes from the current active-curve holder; the handler was added to the
            // holder present at subscription time.
            if (AttachToActiveCurve && DrawingHandler != null && DrawingHandler.CurrentActiveCurve != null && DrawingHandler.CurrentActiveCurve.ActiveCurveChanged != null)
            {
                DrawingHandler.CurrentActiveCurve.ActiveCurveChanged -= CurrentActiveCurveChanged;
            }
            // no need for further event
            MouseLeftButtonDown -= PositionIndicatorMouseLeftButtonDown;
            MouseMove -= PositionIndicatorMouseMove;
            MouseLeftButtonUp -= PositionIndicatorMouseLeftButtonUp;

            // Clearing through the property also removes the CurveRemoved subscription.
            AttachedCurve = null;
            ChartObject = null;
            DrawingHandler = null;
        }
        #endregion
        #region UI Memebers


        protected VisualCollection children { get; set; }

        #region FrameworkElement members

        protected override int VisualChildrenCount
        {
            get { return children.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return children[index];
        }

        protected void AddVisual(Visual visual)
        {
            children.Add(visual);
        }

        /// <summary>
        /// Stores the original cursor when mouse entered
        /// </summary>
        /// <param name="e">MouseEventArgs instance</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Saves the cursor on entry so leaving can restore it.
            orignalCursorType = Cursor;
            if (e != null)
            {
                e.Handled = true;
            }
        }

        protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsMouseDirectlyOverChanged(e);
            // update color when mouse is over/not over
            if (IsMouseDirectlyOver && canHighlight)
            {
                if (isHighlighted == false)
                {
                    isHighlighted = true;
                    OnHighlightedChanged();
                    if (HighlightChanged != null)
                    {
                        HighlightChanged(this, new EventArgs());
                    }
                }
            }
            else
            {
                if (isHighlighted == true)
                {
                    isHighlighted = false;
                    OnHighlightedChanged();
                    if (HighlightChanged != null)
                    {
                        HighlightChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Restores the original cursor when mouse leaved
        /// </summary>
        /// <param name="e">MouseEventArgs instance</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor = orignalCursorType;
            if (e != null)
            {
                e.Handled = true;
            }
        }
        #endregion FrameworkElement members


        #region IDragableElement Members
        public event EventHandler DragCompleted;
        /// <summary>
        /// Occurs after the selection of element is changed.
        /// </summary>
        public event EventHandler SelectionChanged;
        public event EventHandler HighlightChanged;
        /// <summary>
        /// Occurs after the position of markers is changed.
        /// </summary>
        public event PositionIndicatorPositionChanged PositionChanged;

        public event EventHandler<PositionIndicatorEventArgs> PositionChanging;


        /// <summary>
        /// Gets or sets a value indicating whether both X axis and Y value of the marker will be changed by mouse-drag
        /// By default, only X axis value can be changed by mouse-drag
        /// </summary>
        protected virtual bool CanResize { get { return (this as IDragableElement).CanResize; } set { (this as IDragableElement).CanResize = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the marker can be rotated by Arrow key press
        /// By default, marker can't be rotated
        /// </summary>
        protected virtual bool CanRotate { get { return (this as IDragableElement).CanRotate; } set { (this as IDragableElement).CanRotate = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the element can be dragged using mouse.(it is same as CanMove and it used by chart's drag and reorder logic)
        /// </summary>
        public bool CanDrag { get; set; }

        bool IDragableElement.CanResize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the marker can be rotated by Arrow key press
        /// By default, marker can't be rotated
        /// </summary>
        bool IDragableElement.CanRotate { get; set; }

        /// <summary>
        /// Snaps a drag location in canvas units to a point on the attached curve, updating
        /// currentPointIndex as it goes; with no curve or no points the converted location is used
        /// freely.
        /// </summary>
        Point IDragableElement.GetNextValidPoint(Point newLocation)
        {
            // get the current axis information from UI
            AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
            // Starts from the current location, so the walk is relative to where the marker sits,
            // not to the drag start.
            Point result = currentLocation;
            // Converts the drag position from canvas units into axis values before comparing it
            // with curve X values.
            double xCoordinate = xInfo.ConvertDPItoRealValue(newLocation.X);
            double yCoordinate = yInfo.ConvertDPItoRealValue(newLocation.Y);

            // if curve is null or no points are there, then do the necessary movement
            if (AttachedCurve == null || AttachedCurve.PointsCount == 0)
            {
                result = new Point(xCoordinate, yCoordinate);
                return result;
            }
            // we can calculate the next indicator location by comparing the coordinates of the curve or by adding the index
            // in the current case I am using the curvepoints because, any updation of points will called and we recalculate the marker points properly
            // move to left
            if (result.X >= xCoordinate)
            {
                // Walks left one point at a time until the midpoint test fails or index 0 is
                // reached, so a fast drag can skip several points in one move.
                while (currentPointIndex > 0)
                {
                    Point ptNext = AttachedCurve.GetPoint(currentPointIndex - 1);
                    // Steps left only while the drag X has passed the midpoint between the current
                    // point and its left neighbour. Example: current X 10, neighbour X 6, midpoint
                    // 8; a drag to X 7.5 moves one point, a drag to 8.5 stays.
                    if (result.X - (result.X - ptNext.X) / 2 > xCoordinate)
                    {
                        result = ptNext;
                        --currentPointIndex;
                        continue;
                    }
                    break;
                }
            }
            else // move to right
            {
                // Stops at the last index, so the marker never runs past the curve's end.
                while (currentPointIndex < AttachedCurve.PointsCount - 1)
                {
                    Point ptNext = AttachedCurve.GetPoint(currentPointIndex + 1);
                    // Steps right only past the midpoint to the right neighbour. Example: current
                    // X 10, neighbour X 14, midpoint 12; X 12.5 moves, X 11.5 stays.
                    if (result.X + (ptNext.X - result.X) / 2 < xCoordinate)
                    {
                        result = ptNext;
                        ++currentPointIndex;
                        continue;
                    }
                    break;
                }
            }
            return result;
        }

        protected virtual Point GetNextValidPoint(Point newLocation)
        {
            return (this as IDragableElement).GetNextValidPoint(newLocation);
        }

        #endregion IDragableElement Members
        #endregion UI members

        #region DrawignAxisElement members
        /// <summary>
        /// Gets or sets the attached curve
        /// </summary>
        public virtual CurveBase AttachedCurve
        {
            get
            {
                return attachedCurve;
            }
            internal set
            {
                // The old curve's CurveRemoved subscription is dropped before replacing, so one
                // marker never listens to two curves.
                if (attachedCurve != null)
                {
                    UnRegisterForAttachedCurveEvent(attachedCurve);
                }
                attachedCurve = value;
                if (attachedCurve != null)
                {
                    RegisterForAttachedCurveEvent(attachedCurve);
                }
            }
        }
        public virtual bool AttachToActiveCurve
        {
            get { return attachToActiveCurve; }
            set
            {
                // Only a change from false to true has an effect; setting false later is ignored.
                if (attachToActiveCurve == false && value == true)
                {
                    attachToActiveCurve = true;
                    // With no chart attached yet, initialisation waits for OnChartAttached.
                    if (DrawingHandler == null)
                    {
                        return;
                    }
                    ActiveCurveIntialization();
                }
            }
        }

        /// <summary>
        /// Call precedes user interaction, so that the value associated with the location that UI will set can be stored
        /// </summary>
        /// <param name="curve">ICurveBase instance</param>
        ///   <returns>If attach is succedded, then return true otherwise false.</returns>
        public virtual bool AttachToCurve(ICurveBase curve)
        {
            LoggerProvider.Logger.Debug("PositionIndicator AttachToCurve call -  Enter");
            // Manual attachment is refused while following the active curve, so the two modes do
            // not conflict.
            if (attachToActiveCurve || curve == null)
            {
                return false;
            }
            // A curve not derived from CurveBase becomes null here, and the marker is then moved
            // to no point.
            AttachedCurve = curve as CurveBase;

            // Axis information will change according to the curve
            IDrawingAxisElement drawingObject = AttachedCurve;
            if (drawingObject != null)
            {
                xAxisUnitName = drawingObject.XAxisUnitName;
                yAxisUnitName = drawingObject.YAxisUnitName;
            }
            // default behavior when attached, move to the first point
            MoveToPoint(0);
            LoggerProvider.Logger.Debug("PositionIndicator AttachToCurve call -  Exit");
            return true;

        }

        /// <summary>
        /// Helps to programmatically move the marker
        /// </summary>
        /// <param name="pt">next location </param>
        ///   <returns>If marker is successufully moved to the location then return true, otherwise false.</returns>
        public bool MoveToPoint(Point pt)
        {
            LoggerProvider.Logger.Debug("PositionIndicator MoveToPoint call -  Enter");
            if (AttachedCurve == null)
            {
                // this case used to decide whether the intepretation is X unit and PI needs indepenedent move or not
                UpdatePositionIndicator(pt);
                return true;
            }
            LoggerProvider.Logger.Debug("PositionIndicator MoveToPoint call -  Exit");
            // With a curve, the point must match a curve point exactly; otherwise FindIndex gives
            // -1 and MoveToPoint(int) returns false.
            return MoveToPoint(FindIndex(pt));
        }

        /// <summary>
        /// Move PI to selected point at the attached curve
        /// </summary>
        /// <param name="index"></param>
        public virtual bool MoveToPoint(int index)
        {
            LoggerProvider.Logger.Debug("PositionIndicator MoveToPoint call -  Enter");
            // Rejects any index outside 0 to PointsCount - 1, including the -1 produced by failed
            // lookups.
            if (AttachedCurve != null && AttachedCurve.PointsCount > index && index >= 0)
            {
                Point pt = AttachedCurve.GetPoint(index);
                currentLocation = pt;
                currentPointIndex = index;
                UpdatePositionIndicator(currentLocation);
                return true;
            }
            LoggerProvider.Logger.Debug("PositionIndicator MoveToPoint call -  Exit");
            return false;
        }

        /// <summary>
        /// Helps to programmatically move the marker
        /// </summary>
        /// <param name="x">X coordinate value of next location</param>
        ///   <returns>If marker is successufully moved to the location then return true, otherwise false.</returns>
        public bool MoveToX(double x)
        {
            LoggerProvider.Logger.Debug("PositionIndicator MoveToX call -  Enter");
            // NaN and infinity are rejected before any move.
            if (double.IsNaN(x) || double.IsInfinity(x))
            {
                throw new ArgumentOutOfRangeException(nameof(x));
            }
            if (AttachedCurve == null)
            {
                // this case used to decide whether the intepretation is X unit and PI needs indepenedent move or not
                UpdatePositionIndicator(new Point(x, currentLocation.Y));
                return true;
            }
            LoggerProvider.Logger.Debug("PositionIndicator MoveToX call -  Exit");
            // X must equal a curve point's X exactly, otherwise nothing moves and false is
            // returned.
            return MoveToPoint(FindIndexByX(x));
        }

        /// <summary>
        /// Helps to programmatically move the marker
        /// </summary>
        /// <param name="y">Y coordinate value of next location</param>
        /// <returns>If marker is successufully moved to the location then return true, otherwise false.</returns>
        public bool MoveToY(double y)
        {
            LoggerProvider.Logger.Debug("PositionIndicator MoveToY call -  Enter");
            if (double.IsNaN(y) || double.IsInfinity(y))
            {
                throw new ArgumentOutOfRangeException(nameof(y));
            }
            if (AttachedCurve == null)
            {
                // this case used to decide whether the intepretation is X unit and PI needs indepenedent move or not
                UpdatePositionIndicator(new Point(currentLocation.X, y));
                return true;
            }
            LoggerProvider.Logger.Debug("PositionIndicator MoveToY call -  Exit");
            // Y must equal a curve point's Y exactly; the first matching point is used.
            return MoveToPoint(FindIndexByY(y));
        }

        /// <summary>
        /// Gets the current location of the position indicator
        /// </summary>
        public Point CurrentLocation { get { return currentLocation; } protected set { currentLocation = value; } }

        public bool CanAutoMove { get; set; }

        public bool IsAutoToolTip { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnSelectionChanged();
                    // throw events on selection change
                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, new EventArgs());
                    }
                }
            }
        }

        public bool IsHighlighted
        {
            get { return isHighlighted; }
            set
            {
                if (isHighlighted != value && canHighlight)
                {
                    isHighlighted = value;
                    OnHighlightedChanged();
                    // throw events on highlight change
                    if (HighlightChanged != null)
                    {
                        HighlightChanged(this, new EventArgs());
                    }
                }
            }
        }

        bool IPositionIndicator.IsVisible
        {
            get { return IsVisible; }
        }
        #endregion DrawingAxisElement members

        #region Methods
        /// <summary>
        /// Dispose the Position indicator instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The lock and the flag make Dispose run its cleanup only once.
            lock (this)
            {
                if (disposed)
                {
                    return;
                }
                if (disposing)
                {
                    if (orignalCursorType != null)
                    {
                        orignalCursorType.Dispose();
                    }
                    if (attachedCurve != null)
                    {
                        // Drops the CurveRemoved subscription; the curve itself stays with the chart.
                        UnRegisterForAttachedCurveEvent(attachedCurve);
                    }
                }
                disposed = true;
            }
        }

        public virtual bool AttachCurve(ICurveBase curve) { return true; }

        public virtual bool DettachCurve(ICurveBase curve) { return true; }

        public virtual bool AttachToCurveAxis { get; set; }

        /// <summary>
        /// Excepted that mouse pointer is active within this area
        /// </summary>
        public double HitArea { get; set; }
        #endregion Methods

        #region Event Handler
        /// <summary>
        /// Subscribes to active curve changes and places the position indicator on the active curve
        /// </summary>
        protected void ActiveCurveIntialization()
        {
            // Subscribes first, then takes the current active curve, so later changes are
            // followed.
            DrawingHandler.CurrentActiveCurve.ActiveCurveChanged += CurrentActiveCurveChanged;
            AttachedCurve = DrawingHandler.CurrentActiveCurve.ActiveCurve;
            Point? visiblePoint = null;
            AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
            PointMinMax xaxisAxisMinMax = xInfo.GetAxisMinMax(xAxisUnitName.CategoryName);
            PointMinMax yaxisAxisMinMax = yInfo.GetAxisMinMax(yAxisUnitName.CategoryName);
            if (AttachedCurve != null)
            {
                // Axis information will change according to the curve
                IDrawingAxisElement drawingObject = AttachedCurve;
                xAxisUnitName = drawingObject.XAxisUnitName;
                yAxisUnitName = drawingObject.YAxisUnitName;
                if (AttachedCurve.PointsCount > 0)
                {
                    visiblePoint = GetVisiblePointForActiveCurve();
                    if (visiblePoint != null)
                    {
                        currentLocation = visiblePoint.Value;
                        currentPointIndex = FindIndex(visiblePoint.Value);
                    }
                }
                else
                {
                    // An empty curve puts the marker at the centre of the visible ranges with
                    // index -1.
                    currentLocation = new Point(xaxisAxisMinMax.MinimumValue + ((xaxisAxisMinMax.MaximumValue - xaxisAxisMinMax.MinimumValue) / 2), yaxisAxisMinMax.MinimumValue + ((yaxisAxisMinMax.MaximumValue - yaxisAxisMinMax.MinimumValue) / 2));
                    currentPointIndex = -1;
                }
            }
            else
            {
                currentLocation = new Point(xaxisAxisMinMax.MinimumValue + ((xaxisAxisMinMax.MaximumValue - xaxisAxisMinMax.MinimumValue) / 2), yaxisAxisMinMax.MinimumValue + ((yaxisAxisMinMax.MaximumValue - yaxisAxisMinMax.MinimumValue) / 2));
                currentPointIndex = -1;
            }
            // With no visible point this passes null and the drawing is cleared, even though a
            // centre location was stored.
            UpdatePositionIndicator(visiblePoint);
        }

        /// <summary>
        /// Called when active curve value changed
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">SelectedCurveEventArgs instance</param>
        protected void CurrentActiveCurveChanged(object sender, SelectedCurveEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // if new curve is current curve, then no need to change, otherwise update changes
            if (AttachedCurve != null && AttachedCurve.Equals(e.Curve) && IsPointInVisibleRange(currentLocation))
            {
                return;
            }
            AttachedCurve = e.Curve;
            // Axis information will change according to the curve
            IDrawingAxisElement drawingObject = AttachedCurve;
            if (drawingObject != null)
            {
                xAxisUnitName = drawingObject.XAxisUnitName;
            }
            drawingObject = AttachedCurve;
            if (drawingObject != null)
            {
                yAxisUnitName = drawingObject.YAxisUnitName;
            }
            Point? visiblePoint = GetVisiblePointForActiveCurve();
            // No visible point on the new curve: index -1 and the marker is cleared below.
            if (visiblePoint == null)
            {
                currentPointIndex = -1;
            }
            else
            {
                currentPointIndex = FindIndex(visiblePoint.Value);
            }
            UpdatePositionIndicator(visiblePoint);
        }

        /// <summary>
        /// Update the new position indicator marker when mouse drag happens
        /// </summary>
        /// <param name="pt">Marker location value</param>
        protected virtual void UpdatePositionIndicator(Point? pt)
        {
            if (pt != null)
            {
                PositionIndicatorEventArgs positionChangingEventArgs = new PositionIndicatorEventArgs(pt);
                // PositionChanging is raised only when the location really changes; a handler
                // setting Handled keeps the old location.
                if (PositionChanging != null && (currentLocation.Equals(pt) == false))
                {
                    PositionChanging(this, positionChangingEventArgs);
                }
                if (positionChangingEventArgs.Handled == false)
                {
                    currentLocation = pt.Value;
                }
                // used for updating UI position
                else
                {
                    // When the change is cancelled the old location is redrawn, so the visuals
                    // stay where the marker is.
                    pt = currentLocation;
                }
                // get the current axis information from UI
                if (DrawingHandler == null)
                {
                    return;
                }
                AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
                AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
                // first we should calculate the new point for the move in DPI unit
                Point newPointLocation = new Point(xInfo.ConvertToDpiValue(pt.Value.X, xAxisUnitName.CategoryName), yInfo.ConvertToDpiValue(pt.Value.Y, yAxisUnitName.CategoryName));
                // Get the markers
                children.Clear();
                // Performance: instead of using for loop and invoking AddVisual method inside for loop, below
                // GetCombinedGeometry will return IEnumerable<DrawingVisual> and later added into children collection using for loop.
                foreach (var drawingVisual in PositionIndicatorGeometryCreator.GetCombinedGeometry(positionIndicatorStyles, newPointLocation, Pen, DrawingHandler.FrontCanvasReferenceHeight, HitArea))
                {
                    AddVisual(drawingVisual);
                }
            }
            else
            {
                // A null location removes the drawing but still raises PositionChanged with a null
                // position.
                children.Clear();
            }
            // directly called to throw events even if the value is null
            OnPositionChanged(new PositionIndicatorEventArgs(pt));
        }

        /// <summary>
        /// Function is przgabe if AttachedCurve is ActiveCurve, should be in visible range, to mid points
        /// </summary>
        /// <returns>Return a valid point</returns>
        protected Point? GetVisiblePointForActiveCurve()
        {
            lock (this)
            {
                // curve should not be null and the point count should be greater than 0
                if (AttachedCurve == null || AttachedCurve.PointsCount == 0)
                {
                    return null;
                }
                AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
                AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
                PointMinMax xaxisAxisMinMax = xInfo.GetAxisMinMax(xAxisUnitName.CategoryName);
                PointMinMax yaxisAxisMinMax = yInfo.GetAxisMinMax(yAxisUnitName.CategoryName);
                Point? closestPointtemp = null;
                // calculate the center of the rendering area
                double middleX = (xaxisAxisMinMax.MaximumValue - xaxisAxisMinMax.MinimumValue) / 2 + xaxisAxisMinMax.MinimumValue;
                // to decide whether point is in left or in right
                Point? leftvalidPoint = null;
                Point? rightvalidPoint = null;
                // Scans the points in index order and keeps the latest visible one, sorting each
                // into the left or right half by its X.
                for (int i = 0; i < AttachedCurve.PointsCount; ++i)
                {
                    Point newPoint = AttachedCurve.GetPoint(i);
                    // if both left and right is found, then no more data is required, because, it converges to equal distance between the markers
                    if (leftvalidPoint != null && rightvalidPoint != null)
                    {
                        // we compare and take minimum distance for left and right if both value are found
                        closestPointtemp = (Math.Abs(middleX) - Math.Abs(leftvalidPoint.Value.X)) <= (Math.Abs(rightvalidPoint.Value.X) - Math.Abs(middleX)) ? leftvalidPoint : rightvalidPoint;
                        break;
                    }
                    // get the valid point which is in between the curve points
                    if (newPoint.X >= xaxisAxisMinMax.MinimumValue && newPoint.X <= xaxisAxisMinMax.MaximumValue
                    && newPoint.Y >= yaxisAxisMinMax.MinimumValue && newPoint.Y <= yaxisAxisMinMax.MaximumValue)
                    {
                        // Only points inside both axis ranges count as visible; an out-of-range
                        // point leaves the previous candidate in place.
                        closestPointtemp = newPoint;
                    }
                    // decide to validate right side check
                    if (closestPointtemp != null)
                    {
                        if (closestPointtemp.Value.X <= middleX)
                        {
                            leftvalidPoint = closestPointtemp;
                        }
                        else
                        {
                            rightvalidPoint = closestPointtemp;
                        }
                    }
                }
                // Returns null when the curve has no point inside the visible ranges.
                return closestPointtemp;
            }
        }

        /// <summary>
        /// Returns the index of the first curve point exactly equal to pt, or -1 for no curve or no
        /// match; equality is exact, so a computed point that differs slightly will not match.
        /// </summary>
        protected int FindIndex(Point pt)
        {
            if (AttachedCurve == null)
            {
                return -1;
            }
            lock (this)
            {
                for (int i = 0; i < AttachedCurve.PointsCount; ++i)
                {
                    if (pt == AttachedCurve.GetPoint(i))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Exact match on X; the first matching index wins, -1 if none.
        /// </summary>
        protected int FindIndexByX(double coordinateValueX)
        {
            if (AttachedCurve == null)
            {
                return -1;
            }
            lock (this)
            {
                for (int i = 0; i < AttachedCurve.PointsCount; ++i)
                {
                    if (coordinateValueX == AttachedCurve.GetPoint(i).X)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Exact match on Y; with repeated Y values the first index wins, -1 if none.
        /// </summary>
        protected int FindIndexByY(double coordinateValueY)
        {
            if (AttachedCurve == null)
            {
                return -1;
            }
            lock (this)
            {
                for (int i = 0; i < AttachedCurve.PointsCount; ++i)
                {
                    double yAxisCoordinate = AttachedCurve.GetPoint(i).Y;

                    if (coordinateValueY == yAxisCoordinate)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Throws events on position changed
        /// </summary>
        /// <param name="e">Position changed event infomration</param>
        protected void OnPositionChanged(PositionIndicatorEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // The tooltip uses invariant culture so the decimal separator is always a dot.
            if (e.NewPosition != null && IsAutoToolTip == true)
            {
                ToolTip = "X: " + e.NewPosition.Value.X.ToString(CultureInfo.InvariantCulture) + ", Y: " + e.NewPosition.Value.Y.ToString(CultureInfo.InvariantCulture);
            }
            if (PositionChanged != null)
            {
                PositionChanged(this, e);
            }
        }

        /// <summary>
        /// Throws events on drag complete
        /// </summary>
        protected void OnDragCompleted()
        {
            if (DragCompleted != null)
            {
                DragCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Determines whether the point is in visible range.
        /// </summary>
        /// <param name="pt">Point value</param>
        /// <returns>If point value is present in visiable area then return true otherwise false</returns>
        protected bool IsPointInVisibleRange(Point pt)
        {
            AxisInformation xInfo = DrawingHandler.ChartAxesController.GetXAxisInformation(xAxisUnitName.UnitName, xAxisUnitName.PlacementPosition);
            AxisInformation yInfo = DrawingHandler.ChartAxesController.GetYAxisInformation(yAxisUnitName.UnitName, yAxisUnitName.PlacementPosition);
            PointMinMax xaxisAxisMinMax = xInfo.GetAxisMinMax(xAxisUnitName.CategoryName);
            PointMinMax yaxisAxisMinMax = yInfo.GetAxisMinMax(yAxisUnitName.CategoryName);
            if (pt.X >= xaxisAxisMinMax.MinimumValue && pt.X <= xaxisAxisMinMax.MaximumValue
            && pt.Y >= yaxisAxisMinMax.MinimumValue && pt.Y <= yaxisAxisMinMax.MaximumValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Register for AttachedCurve removed event
        /// </summary>
        /// <param name="curve">Curve base instance</param>
        protected void RegisterForAttachedCurveEvent(CurveBase curve)
        {
            if (curve != null)
            {
                curve.CurveRemoved += OnAttachedCurveRemoved;
            }
        }

        /// <summary>
        /// On attached curve removed
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event argument instance</param>
        protected void OnAttachedCurveRemoved(object sender, EventArgs e)
        {
            // Unsubscribes and clears the curve; setting the property unsubscribes once more,
            // which is harmless for an event.
            UnRegisterForAttachedCurveEvent(AttachedCurve);
            AttachedCurve = null;
        }

        /// <summary>
        /// UnRegister for AttachedCurve removed event
        /// </summary>
        /// <param name="curve">Curve base instance</param>
        protected void UnRegisterForAttachedCurveEvent(CurveBase curve)
        {
            if (curve != null)
            {
                curve.CurveRemoved -= OnAttachedCurveRemoved;
            }
        }

        /// <summary>
        /// Redraws the position indicator with the current settings.
        /// </summary>
        public void Redraw()
        {
            // Only redraws while attached to a chart.
            if (ChartObject != null && DrawingHandler != null)
            {
                // Measure runs first because it may relocate the marker or set doNotDraw, which
                // Arrange reads.
                this.MeasurePass();
                this.ArrangePass();
            }
        }

        /// <summary>
        /// Updates the pen when the highlight state changes.
        /// </summary>
        protected void OnHighlightedChanged()
        {
            // store the user default style, if no changes are noticed
            if (isHighlighted)
            {
                // Saves the pen in use before swapping in the highlight pen, so un-highlighting
                // can rebuild it; this overwrites any value saved by an earlier selection.
                userDefaultStyle = Pen;

                if (MarkerHighlightStyle != null)
                {
                    // overrides user default
                    Pen = MarkerHighlightStyle;
                    return;
                }
                Pen returnedPen = CurveSelectionAndHighlightHelper.GetDefaultPositionIndicatorHighlightStyle();
                Pen = returnedPen;
            }
            // when unhighlighted, will be restored back to orignial state, if they are not overrided by users
            else
            {
                if (userDefaultStyle != null)
                {
                    // Restores a fresh Pen built from the saved brush and thickness only, so dash
                    // style, caps and other settings of the saved pen are not carried over.
                    Pen = new Pen(userDefaultStyle.Brush, userDefaultStyle.Thickness);

                    return;
                }
                // here we can restore to actual settings because user changes are not noticed
                Pen defaultPen = CurveSelectionAndHighlightHelper.GetDefaultPositionIndicatorStyle();
                Pen = defaultPen;
            }
        }

        /// <summary>
        /// Updates the pen when the selection state changes.
        /// </summary>
        protected void OnSelectionChanged()
        {
            // store the user default style, if no changes are noticed
            if (isSelected)
            {
                // Saves the current pen before the selection pen replaces it; un-selecting
                // rebuilds a pen from this saved brush and thickness.
                userDefaultStyle = Pen;

                if (MarkerSelectionStyle != null)
                {
                    Pen = MarkerSelectionStyle;
                }
                else
                {
                    Pen returnedPen = CurveSelectionAndHighlightHelper.GetDefaultPositionIndicatorSelectionStyle();
                    Pen = returnedPen;

                }
                // Highlighting is blocked while selected, so a mouse-over during a drag cannot
                // swap the selection pen for the highlight pen.
                canHighlight = false;
            }
            // when unselected, will be restored back to orignial state, if they are not overrided by users
            else
            {
                if (userDefaultStyle != null)
                {
                    Pen = new Pen(userDefaultStyle.Brush, userDefaultStyle.Thickness);
                }
                else
                {
                    // here we can restore to actual settings because user changes are not noticed
                    Pen defaultPen = CurveSelectionAndHighlightHelper.GetDefaultPositionIndicatorStyle();
                    Pen = defaultPen;
                }
                // Re-enables highlighting once selection ends.
                canHighlight = true;
            }
        }

        /// <summary>
        /// Updates UI changes when the position indicator button is released
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">MouseButtonEventArgs instance</param>
        protected virtual void PositionIndicatorMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (chartInternal != null && chartInternal.IsVerticalMarkerEnabled == true && chartInternal.VerticalMarker != null)
            {
                chartInternal.VerticalMarker.Visibility = System.Windows.Visibility.Visible;
            }
            // Only the press that captured the mouse ends a drag; other releases only restore the
            // vertical marker.
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                IsSelected = false;
                canHighlight = true;
                // The marker is highlighted again if the pointer is still over it when the drag
                // ends.
                if (IsMouseDirectlyOver)
                {
                    IsHighlighted = true;
                }
                OnDragCompleted();
            }
        }

        /// <summary>
        /// Updates UI changes when the position indicator is moving while mouse is down
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">MouseEventArgs instance</param>
        protected virtual void PositionIndicatorMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Moves only during a drag started by a left press on this marker.
            if (e != null && IsMouseCaptured)
            {
                // Position is taken relative to the front canvas, matching the canvas units
                // GetNextValidPoint converts.
                Point dragPoint = e.GetPosition(chartInternal.ChartFrontCanvas);
                if (CanDrag == true)
                {
                    Point NewLocation = (this as IDragableElement).GetNextValidPoint(dragPoint);
                    UpdatePositionIndicator(NewLocation);
                }
            }
        }

        /// <summary>
        /// Updates UI changes when the position indicator is pressed
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">MouseButtonEventArgs instance</param>
        protected virtual void PositionIndicatorMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The vertical marker is hidden during a drag and shown again on release.
            if (chartInternal != null && chartInternal.IsVerticalMarkerEnabled == true && chartInternal.VerticalMarker != null)
            {
                chartInternal.VerticalMarker.Visibility = System.Windows.Visibility.Collapsed;
            }
            // A double click does not start a drag.
            if (e.ClickCount == 1)
            {
                // Highlight is dropped first, so the selection pen replaces the plain pen and that
                // is what is saved for restoring.
                IsHighlighted = false;
                canHighlight = false;
                IsSelected = true;
                CaptureMouse();
                e.Handled = true;
            }
        }

        #endregion Event Handler
    }
}
