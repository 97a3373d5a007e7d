using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.TickControl;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Class AxisInformation.
    /// </summary>
    /// <remarks>AxisInformation is equipped to hold global as well as current value of a displayed axis. It holds information about tick data an axis is holding and is capapble of updating ticks accordingly.
    /// <para>This class is abstract and contains abstract interface and should be implemented by user to provide a valid object. This class has a default constructor which provides
    /// a default implementation of axis. Different interface of this class need to be over ridden in the implementation class to implement new functioninality.</para></remarks>
    public abstract class AxisInformation : IChartElement
    {
        /// <summary>
        ///   The axis global minimum and maximum values
        /// </summary>
        protected PointMinMax AxisGlobalValues;

        /// <summary>
        ///   The custom tick points
        /// </summary>
        protected List<KeyValuePair<Point, string>> CustomTickPoints;

        /// <summary>
        /// The maximum label width.
        /// </summary>
        internal double MaximumLabelWidth;

        /// <summary>
        /// The maximum label height.
        /// </summary>
        internal double MaximumLabelHeight;

        /// <summary>
        /// The internal label margin.
        /// </summary>
        protected double InternalLabelMargin;

        /// <summary>
        /// The manually set axis minimum and maximum values.
        /// </summary>
        internal PointMinMax ManualSetAxisMinMax;

        /// <summary>
        /// The internal precision.
        /// </summary>
        protected int InternalPrecision;

        /// <summary>
        /// The maximum label width.
        /// </summary>
        protected double MaxLabelWidth;

        /// <summary>
        /// The total pan applied on this axis for the current zoom range.
        /// </summary>
        protected double totalPannedFactor;

        /// <summary>
        /// A field that keeps track of whether an axis is in zoomed mode or not.
        /// </summary>
        private bool axisZoomMode = false;

        /// <summary>
        /// A field that keeps track of whether the axis range is computed automatically.
        /// </summary>
        private bool axisAutoScale = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisInformation"/> class.
        /// The constructor initializes all members of axis information class.
        /// </summary>
        /// <remarks>This constructor is the default constructor which initializes default values of this class and sets up default AxisInformation. User should override <paramref name="this"/> contructor while defining there own derived classes.</remarks>
        /// <param name="unitName">Name of the unit.</param>
        /// <param name="axis">The AxisType - x-axis or y-axis</param>
        protected AxisInformation(string unitName, AxisType axis)
        {
            this.AxisUnitName = unitName;
            this.AxisTypeSelected = axis;
            this.AxisAutoScale = true;
            // The global range starts inverted (min at double.MaxValue, max at double.MinValue) so
            // the first Math.Min/Math.Max merge in UpdateGlobalMinMaxValues takes the incoming
            // values as they are.
            this.AxisGlobalValues = new PointMinMax(double.MaxValue, double.MinValue);
            // The visible range starts inverted the same way; it has no valid span until a derived
            // class sets it, and Pan divides by its span.
            this.AxisMinMax = new PointMinMax(double.MaxValue, double.MinValue);
            this.MaxNumberOfLabels = 25;
            this.AxisZoomStack = new Stack<PointMinMax>();
            this.CanLabelCanGoOutsideBoundary = false;
            this.CanZoom = true;
            // X axes reserve 40 units of label margin and other axes 30.
            this.LabelMargin = this.AxisTypeSelected == AxisType.X ? 40 : 30;
            // Both branches give 0, so the internal label margin starts at zero for every axis
            // type.
            this.InternalLabelMargin = this.AxisTypeSelected == AxisType.X ? 0 : 0;
            this.AxisStyle = new LineStyle();
            if (this.AxisTypeSelected == AxisType.X)
            {
                this.MajorTickLabelStyle = new LabelStyle
                {
                    FontSize = 10,
                    Visibility = true,
                    LabelOrientation = LabelOrientationAngle.Horizontal,
                    LabelPlacement = LabelPlacementPosition.Center,
                    Margin =
                        new Thickness(0)
                };

                this.MinorTickLabelStyle = new LabelStyle
                {
                    FontSize = 10,
                    Visibility = true,
                    LabelOrientation = LabelOrientationAngle.Horizontal,
                    LabelPlacement = LabelPlacementPosition.Center,
                    Margin =
                        new Thickness(0)
                };
            }
            else
            {
                this.MajorTickLabelStyle = new LabelStyle
                {
                    FontSize = 10,
                    Visibility = true,
                    LabelOrientation = LabelOrientationAngle.Horizontal,
                    LabelPlacement = LabelPlacementPosition.Left,
                    Margin =
                        new Thickness(0)
                };

                this.MinorTickLabelStyle = new LabelStyle
                {
                    FontSize = 10,
                    Visibility = true,
                    LabelOrientation = LabelOrientationAngle.Horizontal,
                    LabelPlacement = LabelPlacementPosition.Left,
                    Margin =
                        new Thickness(0)
                };
            }

            this.AxisAutoTick = true;
            this.MajorTickStyle = new TickStyle
            {
                Length = 6,
                Pen = new Pen(Brushes.Black, 1.2),
                Visibility = true
            };
            this.MinorTickStyle = new TickStyle
            {
                Length = 4,
                Pen = new Pen(Brushes.Black, 1.0),
                Visibility = true
            };
            this.MajorGridLineStyle = new LineStyle
            {
                Pen = new Pen(Brushes.Black, 1.2),
                Visibility = false
            };
            this.MinorGridLineStyle = new LineStyle
            {
                Pen = new Pen(Brushes.DarkGray, 1.0),
                Visibility = false
            };
            // This default placement must stay consistent with the label placement chosen above:
            // Center for X labels at the bottom, Left for other labels at the left.
            this.AxisPlacementPosition = axis == AxisType.X ? PlacementPosition.Bottom :
                                                              PlacementPosition.Left;
        }

        #region Instance

        /// <summary>
        /// Occurs when CustomTicks property is changed.
        /// </summary>
        public event EventHandler CustomTicksChanged;


        /// <summary>
        /// Be called whenever a CustomTicks property is changed.
        /// </summary>
        public void OnCustomTicksChanged()
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation.
            EventHandler handler = CustomTicksChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets chart to which given element is attached.
        /// </summary>
        /// <value>The chart.</value>
        IChartControl IChartElement.Chart
        {
            get { return ChartObj; }
        }

        /// <summary>
        /// Called when [chart attached].
        /// </summary>
        /// <param name="chartParam">The chart parameter.</param>
        void IChartElement.OnChartAttached(IChartControl chartParam)
        {
            ChartObj = chartParam;
            // The cast yields null when the chart's handler does not implement
            // IUIDrawingHandlerInternal; ClearZoom, Pan and GetAvailabelSpace then throw, because
            // they use DrawingHandler without a null check.
            DrawingHandler = ChartObj.DrawingHandler as IUIDrawingHandlerInternal;
        }

        /// <summary>
        /// Called when [chart detaching].
        /// </summary>
        void IChartElement.OnChartDetaching()
        {
            // After detaching, zoom clearing, panning and space queries need a chart to be
            // attached again before they can be used.
            ChartObj = null;
            DrawingHandler = null;
        }

        /// <summary>
        ///   Gets or sets the Axis chart object.
        /// </summary>
        /// <value> get or set the Axis chart object. </value>
        protected IChartControl ChartObj { get; set; }

        /// <summary>
        /// Gets or sets the type of the drawing handler.
        /// </summary>
        /// <value>The axis drawing handler type.</value>
        internal IUIDrawingHandlerInternal DrawingHandler { get; set; }

        /// <summary>
        /// Gets or sets the font size of the Axis.
        /// </summary>
        /// <value>The font size.</value>
        protected double AxisFontSize { get; set; }

        /// <summary>
        /// Gets or sets the name of the axis unit.
        /// </summary>
        /// <value>The name of the axis unit.</value>
        protected string AxisUnitName { get; set; }

        /// <summary>
        ///   Gets the unit name.
        /// </summary>
        /// <value>Gets the unit name.</value>
        public string UnitName
        {
            get
            {
                return this.AxisUnitName;
            }
        }

        /// <summary>
        /// Gets the selected axis type.
        /// </summary>
        /// <value>The selected axis type.</value>
        public AxisType SelectedAxisType
        {
            get { return AxisTypeSelected; }
        }
        /// <summary>
        /// Gets or sets the axis minimum maximum.
        /// </summary>
        /// <value>The axis minimum maximum.</value>
        protected PointMinMax AxisMinMax { get; set; }

        /// <summary>
        /// Gets or sets the maximum width of the axis label. This is used for calculating the
        /// maximum distance required to draw the labels.
        /// </summary>
        /// <value>The maximum width of the axis label.</value>
        protected double MaxAxisLabelWidth { get; set; }

        /// <summary>
        /// A read only property to indicate whether an axis label can be drawn outside the axis boundary.
        /// </summary>
        /// <value>A boolean indicating where <paramref name="this" /> label be allowed to go outside the boundary.</value>
        protected bool CanLabelCanGoOutsideBoundary { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the axis range should be computed automatically.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [x axis auto scale]; otherwise, <c>false</c>.
        /// </value>
        public bool AutoScale
        {
            get
            {
                return AxisAutoScale;
            }

            set
            {
                AxisAutoScale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis range is extended incrementally.
        /// </summary>
        /// <value><c>true</c> if [incremental scale]; otherwise, <c>false</c>.</value>
        public abstract bool IncrementalScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [axis auto scale].
        /// </summary>
        /// <value><c>true</c> if [axis auto scale]; otherwise, <c>false</c>.</value>
        protected bool AxisAutoScale
        {
            get
            {
                return axisAutoScale;
            }

            set
            {
                axisAutoScale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to [axis incremental scale].
        /// </summary>
        /// <value><c>true</c> if [axis incremental scale]; otherwise, <c>false</c>.</value>
        protected bool AxisIncrementalScale { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [axis zoom mode].
        /// </summary>
        /// <value><c>true</c> if [axis zoom mode]; otherwise, <c>false</c>.</value>
        protected bool AxisZoomMode
        {
            get
            {
                return axisZoomMode;
            }

            set
            {
                axisZoomMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the axis zoom stack.
        /// </summary>
        /// <value>The axis zoom stack.</value>
        public Stack<PointMinMax> AxisZoomStack { get; protected set; }

        /// <summary>
        /// The pan factor stack.
        /// The panFactorStack stack holds the latest relative pan factor applied on this axis. This relative factor represents total pan applied on this axis corresponding to particular zoom range.
        /// </summary>
        protected Stack<KeyValuePair<int, double>?> PanFactorStack = new Stack<KeyValuePair<int, double>?>();

        /// <summary>
        /// Gets or sets the maximum number of label.
        /// </summary>
        /// <value>The maximum number of label.</value>
        protected int MaxNumberOfLabels { get; set; }

        /// <summary>
        /// Gets or sets the type of the axis type selected.
        /// </summary>
        /// <value>The type of the axis type selected.</value>
        private AxisType AxisTypeSelected { get; set; }

        /// <summary>
        /// Gets or sets the multiply factor for conversion.
        /// </summary>
        /// <value>The multiply factor for conversion.</value>
        protected double MultiplyFactorForConversion { get; set; }

        /// <summary>
        /// Gets or sets the step size.
        /// </summary>
        /// <value>The step size.</value>
        public double StepSize { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is manual update.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is manual update; otherwise, <c>false</c>.
        /// </value>
        internal bool IsManualUpdate { get; set; }

        #endregion

        /// <summary>
        ///   Gets or sets the major tick label to be displayed on the x-axis.
        /// </summary>
        /// <value>The major tick label on x axis.</value>
        public string MajorTickLabel { get; set; }

        /// <summary>
        ///   Gets or sets the minor tick label to be displayed on the x-axis.
        /// </summary>
        /// <value>The minor tick label on x axis.</value>
        public string MinorTickLabel { get; set; }

        /// <summary>
        /// Gets or sets the position of the axis label text.
        /// </summary>
        internal AxisTickLabelPositionEnum AxisTickLabelTextPosition { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicating whether zoom mode is set for the axis or not.
        /// </summary>
        /// <value><c>true</c> if [zoom mode]; otherwise, <c>false</c>.</value>
        internal bool ZoomMode
        {
            get
            {
                return AxisZoomMode;
            }

            set
            {
                AxisZoomMode = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the Axis  can zoom.
        /// </summary>
        /// <value> a value indicating whether the Axis  can zoom. </value>
        public bool CanZoom { get; set; }
        /// <summary>
        /// Gets or sets the zoom stack.
        /// </summary>
        /// <value>The zoom stack.</value>
        internal Stack<PointMinMax> ZoomStack
        {
            get { return AxisZoomStack; }
            set { AxisZoomStack = value; }
        }

        /// <summary>
        /// Gets the multiply factor for conversion.
        /// </summary>
        /// <value>The multiply factor for conversion.</value>
        internal double MultiplyFactor
        {
            get { return MultiplyFactorForConversion; }
        }

        /// <summary>
        /// Gets the axis global values.
        /// </summary>
        /// <value>The axis values.</value>
        internal PointMinMax GlobalValues
        {
            get { return AxisGlobalValues; }
        }

        /// <summary>
        /// Gets a bool indicating whether <paramref name="this"/> label can go outside the Boundary or not.
        /// </summary>
        /// <value>A bool indicating whether <paramref name="this"/> label can go outside the Boundary or not.</value>
        internal bool IsLabelCanGoOutsidetheBoundary
        {
            get { return CanLabelCanGoOutsideBoundary; }
        }

        /// <summary>
        /// Gets or sets the label margin.
        /// </summary>
        /// <value>The label margin.</value>
        public double LabelMargin { get; set; }

        /// <summary>
        ///   Gets or sets a boolean flag to indicate whether the x-axis will calculate ticks automatically.
        /// </summary>
        /// <value>
        ///   The <see cref="System.Boolean" /> value determining whether the axis will calculate ticks automatically.
        /// </value>
        public bool AxisAutoTick { get; set; }

        /// <summary>
        ///   Gets or sets the Axis Line display style.
        /// </summary>
        /// <value> The Axis Line display style. </value>
        public LineStyle AxisStyle { get; set; }
        /// <summary>
        ///   Gets or sets the major tick label style on x-axis.
        /// </summary>
        /// <value>The major tick label style on x-axis.</value>
        public LabelStyle MajorTickLabelStyle { get; set; }

        /// <summary>
        ///   Gets or sets the minor tick label style on x-axis.
        /// </summary>
        /// <value>The minor tick label style on x-axis.</value>
        public LabelStyle MinorTickLabelStyle { get; set; }

        /// <summary>
        ///   Gets or sets the major tick style.
        /// </summary>
        /// <value>The major tick style.</value>
        public TickStyle MajorTickStyle { get; set; }

        /// <summary>
        ///   Gets or sets the minor tick style.
        /// </summary>
        /// <value>The minor tick style.</value>
        public TickStyle MinorTickStyle { get; set; }
        /// <summary>
        ///   Gets or sets the major grid line style.
        /// </summary>
        /// <value>The major grid line style.</value>
        public LineStyle MajorGridLineStyle { get; set; }

        /// <summary>
        ///   Gets or sets the minor grid line style.
        /// </summary>
        /// <value>The minor grid line style.</value>
        public LineStyle MinorGridLineStyle { get; set; }

        /// <summary>
        /// The axis target window.
        /// </summary>
        /// <value>
        /// The axis target window.
        /// </value>
        public PlacementPosition AxisPlacementPosition
        {
            get;
            set;
        }

        /// <summary>
        ///   Sets the axis min max.
        /// </summary>
        /// <param name="minMax"> The Min Max object containing the x axis min max </param>
        public abstract void SetAxisMinMax(PointMinMax minMax);

        /// <summary>
        /// Updates the axis min max values if auto scale property is set. If AutoScale property is not set, then method does nothing.
        /// </summary>
        /// <param name="considerBackCanvasSize">A boolean input.</param>
        /// <returns>A bool which indicates whether the update is required or not.</returns>
        internal abstract bool UpdateAxisMinMaxValues(bool considerBackCanvasSize = false);

        /// <summary>
        /// Determines whether an update is required or not.
        /// Check whether update is required for this axis with <paramref name="newValue"/> value.
        /// </summary>
        /// <param name="newValue">The new value with which the current axis is to be compared with.</param>
        /// <returns>A bool indicating whether an update is required or not.</returns>
        internal abstract bool IsUpdateRequired(PointMinMax newValue);

        /// <summary>
        /// Validates the axis minimum and maximum values. This method adjust the values to a valid value if required.
        /// </summary>
        /// <param name="minMax">The minimum maximum.</param>
        /// <returns>returns a bool value indicating whether it is a valid axis minMax or not.</returns>
        internal abstract bool ValidateAxisMinMax(PointMinMax minMax);

        /// <summary>
        /// Gets all the major tick points. This method takes geometry of the axis to provide accurate tick points.
        /// </summary>
        /// <param name="placementLevelLocation">The placementlevelLocation.</param>
        /// <param name="position">The placementPosition.</param>
        /// <returns>A list of major tick points.</returns>
        protected internal abstract List<Tick> GetAllTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position);

        /// <summary>
        /// Gets the major tick.
        /// </summary>
        /// <param name="placementLevelLocation">The placementlevelLocation.</param>
        /// <param name="position">The placementPosition.</param>
        /// <returns>Tick.</returns>
        protected internal abstract Tick GetMajorTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position);

        /// <summary>
        /// Gets the minor tick.
        /// </summary>
        /// <param name="placementLevelLocation">The placementlevelLocation.</param>
        /// <param name="position">The placementPosition.</param>
        /// <returns>Tick.</returns>
        protected internal abstract Tick GetMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position);

        /// <summary>
        /// Updates the multiply factor.
        /// </summary>
        internal abstract void UpdateMultiplyFactor();

        /// <summary>
        /// Updates the relative axis MIN max value with respect to zoom Stack.
        /// </summary>
        /// <param name="requiredAxisfullMinMax">The required axisfull MIN max.</param>
        /// <param name="isUpdateAxisMinMax">if set to <c>true</c> [is update axis MIN max].</param>
        internal abstract void GetRelativeAxisMinMaxValueInZoomMode(PointMinMax requiredAxisfullMinMax, bool isUpdateAxisMinMax);

        /// <summary>
        /// Converts the specified DPI value to a corresponding double value depending on the implementation in derived class.
        /// </summary>
        /// <param name="source">
        ///   The source.
        /// </param>
        /// <returns>
        /// retruns the corresponding value in double.
        /// </returns>
        internal abstract double ConvertTo(double source);

        /// <summary>
        /// Converts to dpi value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>retruns the corresponding value in dpi.</returns>
        internal abstract double ConvertToDpiValue(double source);

        /// <summary>
        /// Converts the d pitto real value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>retruns the corresponding value in real double.</returns>
        internal abstract double ConvertDPItoRealValue(double source);

        /// <summary>
        ///   Converts the d pitto real value.
        /// </summary>
        /// <param name="source"> The source. </param>
        /// <param name="multFact"> The mult fact. </param>
        /// <param name="axisMin"> The axis min. </param>
        /// <returns> retruns the corresponding value in real double. </returns>
        internal abstract double ConvertDPItoRealValue(double source, double multFact, double axisMin);

        /// <summary>
        /// Converts to dpi value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>retruns the converted value in dpi.</returns>
        internal abstract List<double> ConvertToDpiValue(List<double> source);

        /// <summary>
        ///   Clears the Axis Zoom.
        /// </summary>
        internal void ClearZoom()
        {
            LoggerProvider.Logger.Debug("Axis Information Clear Zoom call -  Enter");
            AxisZoomMode = false;
            // Popping until empty leaves AxisMinMax at the bottom entry, which is the range in
            // effect before the first ZoomIn.
            while (AxisZoomStack.Count != 0)
            {
                AxisMinMax = AxisZoomStack.Pop();

                // Reset the pan factor .
                if (this.PanFactorStack != null && this.PanFactorStack.Count > 0)
                {
                    this.PanFactorStack.Pop();
                }

                // Reset the relative zoom values in case of relative pan.
                if (this.DrawingHandler.ChartAxesController.ZoomedRangeStack != null
                    && this.DrawingHandler.ChartAxesController.ZoomedRangeStack.Count > 0)
                {
                    this.DrawingHandler.ChartAxesController.ZoomedRangeStack.Pop();
                    // totalPannedFactor is reset only when a shared entry was popped; if that
                    // stack is already empty, the pan total from before is kept.
                    this.totalPannedFactor = 0;
                }
            }
            LoggerProvider.Logger.Debug("Axis Information Clear Zoom call -  Exit");
        }

        /// <summary>
        ///   Zooms out the zoomed reference values.
        /// </summary>
        internal void ZoomOut()
        {
            LoggerProvider.Logger.Debug("Axis Information Zoom Out call -  Enter");
            // Zooming out with an empty stack leaves the range unchanged and only clears zoom
            // mode.
            if (AxisZoomStack.Count > 0)
            {
                AxisMinMax = AxisZoomStack.Pop();

                if (this.PanFactorStack != null && this.PanFactorStack.Count > 0)
                {
                    this.PanFactorStack.Pop();
                }

                // The pan total restarts at zero for the restored range, because the pan stored
                // for the popped level no longer applies.
                this.totalPannedFactor = 0;
            }

            // Zoom mode stays on until the last stored range has been popped.
            if (AxisZoomStack.Count == 0)
            {
                AxisZoomMode = false;
            }

            LoggerProvider.Logger.Debug("Axis Information Zoom Out call -  Exit");
        }

        /// <summary>
        /// Updates the pan factor.
        /// </summary>
        internal void UpdatePanFactor()
        {
            if (this.PanFactorStack != null)
            {
                // Only the top entry is replaced, so the pan stack keeps at most one entry for the
                // current zoom level.
                if (this.PanFactorStack.Count > 0)
                {
                    this.PanFactorStack.Pop();
                }

                // The key is the index of the current zoom level (stack count minus one); with an
                // empty zoom stack it is -1.
                this.PanFactorStack.Push(new KeyValuePair<int, double>(this.AxisZoomStack.Count - 1, this.totalPannedFactor));
            }
        }

        /// <summary>
        ///   Zooms in axis to refreence values passed.
        /// </summary>
        /// <param name="minMax"> The zoom owner Min Max object containing the zoom bounds </param>
        internal void ZoomIn(PointMinMax minMax)
        {
            LoggerProvider.Logger.Debug("Axis Information Zoom In call -  Enter");
            // The current range is saved before it is replaced, so ZoomOut can restore it even
            // when CanZoom is false and the range does not change.
            AxisZoomStack.Push(AxisMinMax);
            this.totalPannedFactor = 0;
            if (this.PanFactorStack != null)
            {
                // A pan entry with a zero total is pushed for each new level, keeping it paired
                // with the zoom entry just pushed.
                this.PanFactorStack.Push(new KeyValuePair<int, double>(this.AxisZoomStack.Count - 1, this.totalPannedFactor));
            }

            if (this.CanZoom)
            {
                // The requested range is clamped inside the current range, so a zoom can only
                // narrow the view.
                AxisMinMax = this.GetValidAxisMinMaxValue(minMax, AxisMinMax);
            }

            // Zoom mode is set even when CanZoom is false, because a level was still pushed onto
            // the stack.
            AxisZoomMode = true;
            LoggerProvider.Logger.Debug("Axis Information Zoom in call -  Exit");
        }

        /// <summary>
        /// Gets the valid axis min max value.
        /// </summary>
        /// <param name="pointMinMax">The point min max.</param>
        /// <param name="axisMinMax">The axis min max.</param>
        /// <returns>A <paramref name="PointMinMax"/> object representing the axis min max value.</returns>
        protected PointMinMax GetValidAxisMinMaxValue(PointMinMax pointMinMax, PointMinMax axisMinMax)
        {
            // The argument object is changed in place and returned, so the caller's PointMinMax is
            // changed as well.
            if (pointMinMax.MinimumValue <= axisMinMax.MinimumValue)
            {
                pointMinMax.MinimumValue = axisMinMax.MinimumValue;
            }

            if (pointMinMax.MaximumValue >= axisMinMax.MaximumValue)
            {
                pointMinMax.MaximumValue = axisMinMax.MaximumValue;
            }

            // If clamping leaves no positive span, max is set to min plus 10% of |min|. Example:
            // min 50 gives max 55, and min -50 gives max -45. A min of 0 gives a max of 0, so the
            // span stays empty.
            if (pointMinMax.MinimumValue >= pointMinMax.MaximumValue)
            {
                int sign = Math.Sign(pointMinMax.MinimumValue);
                pointMinMax.MaximumValue = pointMinMax.MinimumValue + (pointMinMax.MinimumValue * 0.1 * sign);
            }

            return pointMinMax;
        }

        /// <summary>
        /// Pans the specified start point.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="movedPoint">The moved point.</param>
        internal void Pan(Point startPoint, Point movedPoint)
        {
            // Pixels per data unit along the axis, for example a width of 800 over a range from 0
            // to 200 gives 4. A zero span divides by zero and gives infinity.
            var multFact = this.SelectedAxisType.Equals(AxisType.X) ? this.DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue) :
                this.DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);

            // The drag distance is converted to data units by taking the difference of both
            // converted points against the same min and factor. Example: a 40 pixel drag at 4
            // pixels per unit gives 10.
            double x = this.SelectedAxisType.Equals(AxisType.X) ? this.ConvertDPItoRealValue(movedPoint.X, multFact, this.AxisMinMax.MinimumValue) - this.ConvertDPItoRealValue(startPoint.X, multFact, this.AxisMinMax.MinimumValue) :
                this.ConvertDPItoRealValue(movedPoint.Y, multFact, this.AxisMinMax.MinimumValue) - this.ConvertDPItoRealValue(startPoint.Y, multFact, this.AxisMinMax.MinimumValue);
            // The running total is what UpdatePanFactor later stores for the current zoom level.
            this.totalPannedFactor += x;
            // The range moves against the drag direction so the data appears to follow the
            // pointer; both branches compute the same shift, and the span never changes.
            this.AxisMinMax = this.SelectedAxisType.Equals(AxisType.X) ? new PointMinMax(this.AxisMinMax.MinimumValue - x, this.AxisMinMax.MaximumValue - x) :
                new PointMinMax(this.AxisMinMax.MinimumValue - x, this.AxisMinMax.MaximumValue - x);
        }

        /// <summary>
        ///   Gets the availabel space in the Back Canvas.
        /// </summary>
        /// <returns> the rendered space </returns>
        internal double GetAvailabelSpace()
        {
            // Every non-X axis type uses the canvas height.
            return (this.AxisTypeSelected != AxisType.X) ? DrawingHandler.FrontCanvasReferenceHeight : DrawingHandler.FrontCanvasReferenceWidth;
        }

        /// <summary>
        ///   Gets Min Max object containing the x axis min max .
        /// </summary>
        /// <returns> Min Max object containing the x axis min max </returns>
        public PointMinMax GetAxisMinMax()
        {
            return AxisMinMax;
        }

        /// <summary>
        /// Updates the name of the axis.
        /// UpdateAxisTickLabel allows a user to update the axis label dynamically and the chart is updated accordingly.
        /// </summary>
        /// <param name="tickType">The tick type.</param>
        /// <param name="axisLabel">The axis label.</param>
        /// <param name="axisTickLabelPosition">Indicates the position of the axis label text.</param>
        /// <remarks>Call this method to update a tick label. Pass a valid value in <paramref name="axisLabel"/>.
        /// It will overwrite any existing label. Pass a valid value in <paramref name="axisTickLabelPosition"/>
        /// to update the axis label text position. This method only updates the axis label and nothing else.</remarks>
        public virtual void UpdateAxisTickLabel(TickType tickType, string axisLabel, AxisTickLabelPositionEnum axisTickLabelPosition)
        {
            if (tickType == TickType.Major)
            {
                this.MajorTickLabel = axisLabel;
            }
            else
            {
                this.MinorTickLabel = axisLabel;
            }

            this.AxisTickLabelTextPosition = axisTickLabelPosition;
        }

        /// <summary>
        /// Gets the line segments.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>returns lines drawable collection.</returns>
        internal virtual IList<IList<Point>> GetLineSegments(ThreadSafeListCollection<Point> points)
        {
            IList<IList<Point>> segments = new List<IList<Point>>();
            Point? prevPoint = null;
            IList<Point> segment = new List<Point>();
            foreach (Point point in points)
            {
                // Equals is used instead of ==, because NaN == NaN is false while double.Equals
                // treats NaN as equal to NaN, so NaN coordinates are detected here.
                if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN))
                {
                    // A NaN point ends the current run, and NaN points that come in a row or at
                    // the start add no empty segments.
                    if (prevPoint != null)
                    {
                        segments.Add(segment);
                        prevPoint = null;
                        segment = new List<Point>();
                    }
                }
                else
                {
                    segment.Add(point);
                    prevPoint = point;
                }
            }

            // The final run is added only if it has points, so input that is empty or all NaN
            // gives no segments.
            if (prevPoint != null)
            {
                segments.Add(segment);
            }

            return segments;
        }

        /// <summary>
        /// Gets the line segments.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <returns>returns lines drawable collection.</returns>
        internal virtual IList<IList<Point>> GetLineSegments(IList<Point> points)
        {
            IList<IList<Point>> segments = new List<IList<Point>>();
            Point? prevPoint = null;
            IList<Point> segment = new List<Point>();
            int pointsCount = points.Count;
            for (int i = 0; i < pointsCount; i++)
            {
                Point point = points[i];
                if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN))
                {
                    if (prevPoint != null)
                    {
                        segments.Add(segment);
                        prevPoint = null;
                        segment = new List<Point>();
                    }
                }
                else
                {
                    segment.Add(point);
                    prevPoint = point;
                }
            }

            if (prevPoint != null)
            {
                segments.Add(segment);
            }

            return segments;
        }

        /// <summary>
        /// Determines whether the specified source is valid.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns><c>true</c> if the specified source is valid; otherwise, <c>false</c>.</returns>
        internal virtual bool IsValid(double source)
        {
            // Infinity is rejected as well as NaN, because neither can be mapped to a screen
            // position.
            if (double.IsNaN(source) || double.IsInfinity(source))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the axis global minimum maximum.
        /// </summary>
        internal virtual void ResetGlobalMinMax()
        {
            // Resetting to the inverted range makes the next merge take its values unchanged, just
            // as after construction.
            AxisGlobalValues = new PointMinMax(double.MaxValue, double.MinValue);
        }

        /// <summary>
        /// Updates the axis global minimum maximum values.
        /// </summary>
        /// <param name="minMax">The minimum maximum.</param>
        internal virtual void UpdateGlobalMinMaxValues(PointMinMax minMax)
        {
            // The global range only widens; merging cannot shrink it until ResetGlobalMinMax is
            // called.
            AxisGlobalValues.MinimumValue = Math.Min(AxisGlobalValues.MinimumValue, minMax.MinimumValue);
            AxisGlobalValues.MaximumValue = Math.Max(AxisGlobalValues.MaximumValue, minMax.MaximumValue);
        }

        /// <summary>
        /// Determines whether an update is required or not for a given axis unit name
        /// Check whether update is required for this axis with <paramref name="newValue"/> value.
        /// The input and output values are in DPI.
        /// </summary>
        /// <param name="newValue">The new value with which the current axis is to be compared with.</param>
        /// <param name="category">The axis unit name.</param>
        /// <returns>A bool indicating whether an update is required or not.</returns>
        internal virtual bool IsUpdateRequired(PointMinMax newValue, string category)
        {
            // The base class ignores category; per-category behaviour comes only from overrides.
            return this.IsUpdateRequired(newValue);
        }

        /// <summary>
        /// Gets the axis minimum and maximum values for a given axis unit name.
        /// </summary>
        /// <param name="category">The axis unit name.</param>
        /// <returns>PointMinMax object.</returns>
        public virtual PointMinMax GetAxisMinMax(string category)
        {
            return this.GetAxisMinMax();
        }

        /// <summary>
        ///   Sets the axis min max.
        /// </summary>
        /// <param name="minMax"> The Min Max object containing the x axis min max </param>
        /// <param name="category"> The x axis min max. </param>
        public virtual void SetAxisMinMax(PointMinMax minMax, string category)
        {
            this.SetAxisMinMax(minMax);
        }

        /// <summary>
        /// Adds the custom tick points. Displays major ticks that are assigned to x axis.
        /// Developer needs to provide a list of <see cref="KeyValuePair{TKey,TValue}"/>. The key is the respective value on the scale axis limits. The value is the label that is displayed at the selected tick.
        /// </summary>
        /// <param name="tickPoints">
        ///   The tick points.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// An System.ArgumentNullException is thrown if input <paramref name="tickPoints"/> is null.
        /// </exception>
        /// <remarks>
        ///   Class AxisInformation  represents the custom tick points on the axis.
        ///   <para>Call this method to displays the custom ticks that are assigned to <paramref name="this"/> axis</para>
        ///   <para>
        ///     The value must be within the axis limits and must not be <see langword="Null" />.
        ///   </para>
        ///   <para>
        ///     On every call of this method, the custom ticks specified replace the existing custom ticks of the axis.
        ///   </para>
        /// </remarks>
        public void AddCustomTickPoint(List<KeyValuePair<Point, string>> tickPoints)
        {
            if (tickPoints == null)
            {
                // The exception's parameter name is set to this message text rather than to
                // "tickPoints".
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "input parameter is null"));
            }

            // The list is copied, so later changes to the caller's list do not change the axis
            // ticks; the points themselves are not checked against the axis limits here.
            this.CustomTickPoints = new List<KeyValuePair<Point, string>>(tickPoints);
            // Listeners are raised after the new list is in place, so handlers see the replaced
            // ticks.
            this.OnCustomTicksChanged();
        }
        /// <summary>
        /// Updates the axis global minimum maximum values.
        /// Get the min and max axis for the given category.
        /// This method will be used to obtain the axis min and max values for a given axis unit name.
        /// </summary>
        /// <param name="minMax">The point min max.</param>
        /// <param name="category">The category for which the axis min max needs to be updated.</param>
        internal virtual void UpdateGlobalMinMaxValues(PointMinMax minMax, string category)
        {
            this.UpdateGlobalMinMaxValues(minMax);
        }

        /// <summary>
        /// Updated the axis min max based on the extra pixels needed depending on the geometry size or the layout control.
        /// </summary>
        /// <param name="leftOrBottomSidePixelRequirment">The left or bottom side pixel value depending on the axis.</param>
        /// <param name="rightOrTopSidePixelRequirment">The right or top side pixel value depending on the axis.</param>
        /// <param name="category">The category for which the axis min max needs to be updated.</param>
        /// <returns>A PointMinMax object.</returns>
        internal virtual PointMinMax GetUpdatedAxisMinMaxForExtraGeometrySize(double leftOrBottomSidePixelRequirment, double rightOrTopSidePixelRequirment, string category)
        {
            return this.GetUpdatedAxisMinMaxForExtraGeometrySize(leftOrBottomSidePixelRequirment, rightOrTopSidePixelRequirment);
        }

        /// <summary>
        /// Updated the axis min max based on the extra pixels needed depending on the geometry size or the layout control.
        /// </summary>
        /// <param name="leftOrBottomSidePixelRequirment">The left or bottom side pixel value depending on the axis.</param>
        /// <param name="rightOrTopSidePixelRequirment">The right or top side pixel value depending on the axis.</param>
        /// <returns>A PointMinMax object.</returns>
        internal virtual PointMinMax GetUpdatedAxisMinMaxForExtraGeometrySize(double leftOrBottomSidePixelRequirment, double rightOrTopSidePixelRequirment)
        {
            // The base ignores both pixel amounts and returns the current range object itself, not
            // a copy.
            return AxisMinMax;
        }

        /// <summary>
        ///   Gets the availabel space in the Back Canvas for a given axis unit name.
        /// </summary>
        /// <param name="category">The category for which the axis space needs to obtained.</param>
        /// <returns>Returns the axis available space.</returns>
        internal virtual double GetAvailabelSpace(string category)
        {
            return this.GetAvailabelSpace();
        }

        /// <summary>
        /// Converts to dpi value.
        /// </summary>
        /// <param name="source">The source value.</param>
        /// <param name="category">The category for which the axis space needs to convereted to DPI.</param>
        /// <returns>Converted DPI value.</returns>
        internal virtual double ConvertTo(double source, string category)
        {
            return this.ConvertTo(source);
        }

        /// <summary>
        /// Converts to dpi value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="category">The category for which the axis space needs to convereted to DPI.</param>
        /// <returns>retruns the converted value in dpi.</returns>
        internal virtual double ConvertToDpiValue(double source, string category)
        {
            return this.ConvertToDpiValue(source);
        }

        /// <summary>
        /// Converts to real value.
        /// </summary>
        /// <param name="source">The source value.</param>
        /// <param name="category">The category for which the axis space needs to convereted to DPI.</param>
        /// <returns>Converted DPI value.</returns>
        internal virtual double ConvertDPItoRealValue(double source, string category)
        {
            return this.ConvertDPItoRealValue(source);
        }
        /// <summary>
        ///   Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value> <c>true</c> if this instance is disposed; otherwise, <c>false</c> . </value>
        protected bool Disposed { get; set; }

        #region dispose pattern

        /// <summary>
        ///   Called when [dispose].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"> <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources. </param>
        protected virtual void Dispose(bool disposing)
        {
            // Locking on this blocks any outside code that also locks on the instance; the
            // Disposed flag makes repeated calls do nothing.
            lock (this)
            {
                if (this.Disposed)
                {
                    return;
                }

                if (disposing)
                {
                    if (this.AxisZoomStack != null)
                    {
                        // Only the zoom stack is cleared; the pan stack and the custom ticks are
                        // left as they are.
                        this.AxisZoomStack.Clear();
                    }
                }

                this.Disposed = true;
            }
        }
        #endregion
    }
}
