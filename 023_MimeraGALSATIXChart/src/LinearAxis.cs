/*
 * Maps values on a linear chart axis to canvas pixels and back, and works out the shown range,
 * step size, label precision and the major and minor tick lists for that axis.
 * UpdateAxisMinMaxValues sends X axes and Y axes to separate routines. In auto scale each routine
 * pads the global data range; otherwise it keeps the manual or zoomed range. It then measures the
 * widest label text to estimate how many labels fit, rounds the step to a 2, 5 or 10 pattern, and
 * stores AxisMinMax, calculatedMinMax and StepSize before refreshing MultiplyFactorForConversion.
 * GetAllTicks then builds ticks from calculatedMinMax and StepSize, and raises the label precision
 * when major and minor labels collide. Zoom replay rebuilds AxisMinMax and ZoomStack from the
 * controller's recorded zoom rectangles and pan offsets, and every pixel conversion reads the
 * factor left by the last update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Mimera.GALSATIX.Chart.ExceptionAndResources;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.TickControl;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Axis with a linear scale.
    /// </summary>    
    public sealed class LinearAxis : AxisInformation
    {
        /// <summary>
        /// Maximum label length is 14,if actual label length in greater then 5 then the axis labels are 
        /// placed outside the axis,so to correct it provide factor so that extra space will
        /// be allocated for axis
        /// </summary>
        private int maxLabelCharacterCount = 0;

        /// <summary>
        /// This is factor,is used to add extra spaces in axis.
        /// </summary>
        private const int MULTIPLYFACTORFORTICKLABELS = 5;

        /// <summary>
        /// To show Values upto 2 decimal place .It is the default value for decimal count
        /// </summary>
        private const int DEFAULTDECIMALCOUNT = 2;

        /// <summary>
        /// Default maximum decimal precision
        /// </summary>
        private const int DEFAULTMAXPRECISION = 5;

        /// <summary>
        /// This is default maximum number of labels value .Axis orilineSide is divided into 12 equal 
        /// parts and labels are placed on those points maximuX value of labels is 12.
        /// </summary>
        private const int DEFAULTMAXNUMBEROFLABELS = 12;

        /// <summary>
        /// This holds the currently calculated minimum and maximum values in case of majot ticks.
        /// </summary>
        private PointMinMax calculatedMinMax;

        /// <summary>
        /// Holds the curently calculated decimal precsssion.
        /// </summary>
        private int currentDecimalPrecesion;

        /// <summary>
        /// Default value for axis when user provide globals min and max values as (PointMinMax.minimumvalue,PointMinMax.maximumvalue).
        /// </summary>
        private PointMinMax fakeglobalValues;

        /// <summary>
        /// If This isis set to true whenever Axis globalvalues are invalid.
        /// </summary>
        private bool globalsMinMaxAreNotValid;

        /// <summary>
        /// Tells if call is recurssive by increase the prediction upto 5 level.
        /// </summary>
        private bool isRecursiveCall;

        /// <summary>
        /// This will hold tick lables to validate autotick calculation.
        /// </summary>
        private List<string> lstTickLabel;

        /// <summary>
        /// To give space to x axis .Extra 2 percentage of min and
        /// max values will be add to x axis.
        /// </summary>
        private const int marginPercentageForXAxis = 2;

        /// <summary>
        /// To give space to Y axis .Extra 4 percentage of min and
        /// max values will be add to Y axis.
        /// </summary>
        private const int marginPercentageForYAxis = 4;
        private Dictionary<int, int> minorTickIntervalStack;
        /// <summary>
        /// Starts at 1, can be changed through TicksCountBetweenGrids, and is passed to
        /// Tick.Calculate on every automatic tick calculation.
        /// </summary>
        private int ticksCountBetweenGrids;

        #region CTORS

        /// <summary>
        /// Constructor to creat a linear Axis
        /// </summary>
        public LinearAxis(string unitName, AxisType axis)
            : base(unitName, axis)
        {
            // Sets the label cap, the precision limits and the inverted sentinel range before any
            // layout code reads them.
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Constructor to creat a linear axis from existing logaxis
        /// </summary>
        /// <param name="logAxis">
        /// <para><see cref="Mimera.GALSATIX.Chart.LogAxis"/> is the axis from which the linear axis is created.</para>
        /// </param>
        /// <exception cref="ArgumentNullException"><see cref="Mimera.GALSATIX.Chart.LogAxis"/> is null.</exception>
        public LinearAxis(LogAxis logAxis)
            : base(logAxis.UnitName, logAxis.SelectedAxisType)
        {
            CommonConstructorIntialization();
            if (logAxis == null)
            {
                throw new ArgumentNullException("logAxis");
            }
            // Only styles and scale flags are taken over from the log axis; the range, step and
            // precision fields are left at their defaults and are computed by the next update
            // pass.
            this.AxisStyle = new LineStyle(logAxis.AxisStyle);
            this.MajorTickLabelStyle = new LabelStyle(logAxis.MajorTickLabelStyle);
            this.MinorTickLabelStyle = new LabelStyle(logAxis.MinorTickLabelStyle);
            this.MajorTickStyle = new TickStyle(logAxis.MajorTickStyle);
            this.MinorTickStyle = new TickStyle(logAxis.MinorTickStyle);
            this.AxisAutoScale = logAxis.AutoScale;
            this.AxisIncrementalScale = logAxis.IncrementalScale;
            this.CanZoom = logAxis.CanZoom;
        }

        /// <summary>
        /// Which will intialize default value on axis
        /// </summary>
        private void CommonConstructorIntialization()
        {
            // Twelve is the upper bound that both update routines and RecalculateStepSize apply to
            // their label counts.
            this.MaxNumberOfLabels = DEFAULTMAXNUMBEROFLABELS;
            this.currentDecimalPrecesion = 3;
            // The minimum is set above the maximum, so this pair holds no usable range until an
            // auto-scale update replaces it with a padded range.
            this.fakeglobalValues = new PointMinMax(double.MaxValue, double.MinValue);
            this.CanLabelCanGoOutsideBoundary = true;
            this.lstTickLabel = new List<string>();
            // Together these bound GetValidManualScaleDecimalPrecession to 0 through 6 digits
            // unless callers change them.
            this.ManualDecimalPrecession = 0;
            this.MaximumDecimalPrecession = DEFAULTMAXPRECISION + 1;
            this.ticksCountBetweenGrids = 1;
            this.minorTickIntervalStack = new Dictionary<int, int>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets ticks between grids.
        /// </summary>
        public int TicksCountBetweenGrids
        {
            get
            {
                return this.ticksCountBetweenGrids;
            }

            set
            {
                // No range check is made; the value goes straight into Tick.Calculate as the
                // number of ticks between grids.
                this.ticksCountBetweenGrids = value;
            }
        }

        /// <summary>
        /// Used to set decimal manually instead of depending on drawing area width
        /// </summary>
        public int ManualDecimalPrecession { get; set; }

        /// <summary>
        /// Gets or sets maximum decimal precision.
        /// </summary>
        public int MaximumDecimalPrecession { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IncrementalScale is enabled for axis or not? It will allow
        /// axis to behave like a non fixed axis,means even if more data is set in axis value,axis range
        /// will increase to occomodate new data.
        /// Return true if Axis is IncrementalScale.
        /// </summary>
        public override bool IncrementalScale
        {
            get { return AxisIncrementalScale; }
            set
            {
                // The padded range is reset only on an actual change, so that nothing built under
                // the previous mode's margins survives the switch.
                if (AxisIncrementalScale != value)
                {
                    AxisIncrementalScale = value;
                    this.fakeglobalValues = new PointMinMax(Double.MaxValue, Double.MinValue);
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Gets all ticks.Like major and minor
        /// </summary>
        protected override internal List<Tick> GetAllTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            // Only the outermost call resets the shared precision to the larger of the two styles'
            // label precisions; nested retries keep the raised value so that each level adds one
            // digit.
            if (!isRecursiveCall)
            {
                this.InternalPrecision = Math.Max(MajorTickStyle.TickLabelPrecision, MinorTickStyle.TickLabelPrecision);
            }
            // Major ticks must be built before minor ticks, because GetTicks for major ticks
            // writes StepSize and InternalPrecision, and the minor pass falls back to that
            // StepSize when its own interval is not positive.
            Tick majorTicks = GetTicks(placementLevelLocation, position, TickType.Major);
            Tick minorTicks = GetTicks(placementLevelLocation, position, TickType.Minor);

            IEnumerable<string> majorTicklabels = majorTicks.Ticks.Select(e => e.Label);
            IEnumerable<string> minorTicklabels = minorTicks.Ticks.Select(e => e.Label);
            // Label text that appears in both sets means a major and a minor tick would print the
            // same label; with automatic ticks the whole calculation is repeated one decimal digit
            // finer.
            if (majorTicklabels.Intersect(minorTicklabels).Any() && this.AxisAutoTick)
            {
                // The body returns on its first pass, so each call raises the precision by at most
                // one digit; the retries stop once no label is shared or the precision reaches 5.
                while (this.InternalPrecision < 5)
                {
                    this.InternalPrecision++;
                    // The flag stops the nested call from resetting the precision, and makes
                    // GetTicks apply InternalPrecision to minor ticks as well as major ones.
                    this.isRecursiveCall = true;
                    return GetAllTicks(placementLevelLocation, position);
                }
            }
            // Cleared on the way out, so the next outside call starts again from the style
            // precisions.
            this.isRecursiveCall = false;
            return new List<Tick> { majorTicks, minorTicks };
        }

        /// <summary>
        /// Gets ticks of specified tick type (Major/minor)
        /// </summary>
        private Tick GetTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, TickType tickType)
        {
            TickStyle tickStyle = tickType == TickType.Major ? MajorTickStyle : MinorTickStyle;

            // The factory receives the style's own interval and precision; the precision may be
            // replaced just below, and the interval may be replaced by StepSize.
            Tick tick = TickFactory.CreateTick(placementLevelLocation, position, tickType, LogicalAxisType.Linear, tickStyle.Interval, tickStyle.TickLabelPrecision);

            // Major ticks always use the shared InternalPrecision; minor ticks keep their style
            // precision except during a retry, when both sets are forced to the raised value.
            if (this.isRecursiveCall || tickType == TickType.Major)
            {
                tick.Precision = this.InternalPrecision;
            }

            // A zero or negative style interval means automatic spacing, taken from the StepSize
            // left by the last update or by the major pass; a positive interval overrides it.
            double interval_ = StepSize;
            if (tickStyle.Interval > 0)
            {
                interval_ = tickStyle.Interval;
            }

            if (this.AxisAutoTick)
            {
                string label = tickType == TickType.Major ? this.MajorTickLabel : this.MinorTickLabel;
                LabelStyle labelStyle = tickType == TickType.Major ? this.MajorTickLabelStyle : this.MinorTickLabelStyle;

                // Outside zoom mode the ticks span calculatedMinMax as fixed by the last update
                // routine; in zoom mode they span the live AxisMinMax. The conversion factor,
                // spacing, grid tick count, label text, label position and style all come from
                // this axis.
                tick.Calculate(!this.AxisZoomMode ? calculatedMinMax : this.AxisMinMax, AxisMinMax, this.MultiplyFactorForConversion, interval_, this.ticksCountBetweenGrids, label, this.AxisTickLabelTextPosition,labelStyle, MULTIPLYFACTORFORTICKLABELS, this.AxisZoomMode ? true : false);
                // Tick layout can change the precision, so it is written back; after both passes
                // the minor tick's precision is the value that GetAllTicks compares against.
                this.InternalPrecision = tick.Precision;
            }

            // For major ticks without automatic ticks, positions come from CustomTickPoints
            // instead of from the spacing. In both cases StepSize takes the interval in use, so a
            // positive major style interval also becomes the minor pass's default spacing.
            if (tickType == TickType.Major)
            {
                if (!this.AxisAutoTick)
                {
                    this.CalculateCustomTick(placementLevelLocation, position, tick);
                }
                StepSize = interval_;
            }
            return tick;
        }



        /// <summary>
        /// Not used by the linear axis; returns null.
        /// </summary>
        protected override internal Tick GetMajorTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            // Both tick sets are produced by GetAllTicks through GetTicks.
            return null;
        }

        /// <summary>
        /// Not used by the linear axis; returns null.
        /// </summary>
        protected override internal Tick GetMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            return null;
        }

        /// <summary>
        /// This is internal function which is used to recalculate step size because after calculating step size.
        /// It may happen that while calculating the labels ,few labels are overlapped due to inproper precision.
        /// So to fix this precision is increases and next step size can be calculated so as space can be fixed
        /// for large labels.
        /// </summary>
        /// <returns> Good step size to calculator ticks and labels.</returns>
        private double RecalculateStepSize(int precision, int maxCharCount, PointMinMax calculatedMinMaxParam)
        {
            // The estimated label needs room for maxCharCount integer characters, precision
            // decimals and one decimal point; for example 4 + 2 + 1 = 7 characters.
            int lettersCount = (maxCharCount) + precision + 1;

            LabelStyle axisLabelStyle = new LabelStyle();
            // A run of wide 'M' glyphs gives a width that a real label of that length should not
            // exceed.
            string tempString = "M".PadRight(lettersCount, 'M');

            axisLabelStyle.Text = tempString;
            FormattedText labelToDraw = LabelGeometry.GetFormattedText(axisLabelStyle);

            // Writes the shared MaxAxisLabelWidth as a side effect before the width is used here.
            MaxAxisLabelWidth = labelToDraw.Width;

            // LabelMargin and InternalLabelMargin are percentages of the width; for example, a
            // width of 50 with margins summing to 10 becomes 55 after truncation to int.
            MaxAxisLabelWidth = (int)(MaxAxisLabelWidth + Math.Round((MaxAxisLabelWidth * (this.LabelMargin + this.InternalLabelMargin)) / 100d));
            // The label count is the number of padded labels that fit across the front canvas, at
            // least 1, floored and then capped at MaxNumberOfLabels.
            double labelCount = Math.Floor(Math.Max(DrawingHandler.FrontCanvasReferenceWidth / MaxAxisLabelWidth, 1));
            if (labelCount > MaxNumberOfLabels)
            {
                labelCount = MaxNumberOfLabels;
            }

            // The step divides the range evenly among the labels; for example, a range of 0..100
            // with 8 labels gives 12.5.
            double step = (calculatedMinMaxParam.MaximumValue - calculatedMinMaxParam.MinimumValue) / labelCount;
            // When the span is not within 0.1 of a whole multiple of the step, the width estimate
            // is measured again with one more decimal digit of room.
            if (Math.Abs((calculatedMinMaxParam.MaximumValue - calculatedMinMaxParam.MinimumValue) % step - 0) > 0.1)
            {
                precision++;
                this.RecalculateStepSize(precision, maxCharCount, calculatedMinMaxParam);
            }
            else
            {
                return step;
            }
            return step;
        }

        /// <summary>
        /// Calculates custome Ticks
        /// </summary>
        private void CalculateCustomTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, Tick tick)
        {
            // Custom ticks need CustomTickPoints whenever automatic ticks are off; without them,
            // major tick calculation throws here.
            if (CustomTickPoints == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "CustomeTickPoints are null, Please add point before calculating Ticks"));
            }
            ILookup<double, string> originalLookup;

            // Horizontal axes key the custom points by X and vertical axes by Y; the lookup groups
            // points that share a coordinate, so each distinct value yields one tick, labelled
            // with the first string in its group.
            if (position == PlacementPosition.Bottom || position == PlacementPosition.Top)
            {
                originalLookup = this.CustomTickPoints.ToLookup(kvp => kvp.Key.X, kvp => kvp.Value);
            }
            else
            {
                originalLookup = this.CustomTickPoints.ToLookup(kvp => kvp.Key.Y, kvp => kvp.Value);
            }

            foreach (IGrouping<double, string> groupOfLabels in originalLookup)
            {
                Point tickLocationPoint;
                tickLocationPoint = new Point();
                // Values outside calculatedMinMax are dropped; both bounds are inclusive.
                if (groupOfLabels.Key > this.calculatedMinMax.MaximumValue || groupOfLabels.Key < calculatedMinMax.MinimumValue)
                {
                    continue;
                }
                switch (position)
                {
                    case PlacementPosition.Left:
                        // Vertical axes measure upward from the bottom-left corner, so the
                        // converted offset is subtracted from that corner's Y; horizontal axes add
                        // it to the corner's X.
                        tickLocationPoint = new Point() { X = placementLevelLocation.BottomLeft.X, Y = placementLevelLocation.BottomLeft.Y - ConvertToDpiValue(groupOfLabels.Key, null) };

                        break;

                    case PlacementPosition.Right:
                        tickLocationPoint = new Point() { X = placementLevelLocation.TopRight.X, Y = placementLevelLocation.BottomLeft.Y - ConvertToDpiValue(groupOfLabels.Key, null) };
                        break;

                    case PlacementPosition.Bottom:
                        tickLocationPoint = new Point() { X = ConvertToDpiValue(groupOfLabels.Key, null) + placementLevelLocation.BottomLeft.X, Y = placementLevelLocation.BottomLeft.Y };
                        break;

                    case PlacementPosition.Top:
                        tickLocationPoint = new Point() { X = ConvertToDpiValue(groupOfLabels.Key, null) + placementLevelLocation.BottomLeft.X, Y = placementLevelLocation.TopRight.Y };

                        break;
                }
                // A tick is kept only if IsTickInDrawingRegion accepts its point under the major
                // label style.
                if (tick.IsTickInDrawingRegion(tickLocationPoint, position, this.MajorTickLabelStyle))
                {
                    tick.Ticks.Add(new TickItem(tickLocationPoint.X, groupOfLabels.FirstOrDefault(), tickLocationPoint, TickType.Major, LogicalAxisType.Linear));
                }
            }
        }

        /// <summary>
        /// Sets the axis min max after validating it.
        /// </summary>
        public override void SetAxisMinMax(PointMinMax minMax)
        {
            // ValidateAxisMinMax either returns true or throws, so an invalid range never reaches
            // the assignments.
            if (this.ValidateAxisMinMax(minMax))
            {
                // A manual range is applied at once unless the chart is zoomed, but it is still
                // stored in ManualSetAxisMinMax so that zoom replay can start from it. In auto
                // scale the range is validated and then ignored.
                if (!this.AxisAutoScale && !this.ChartObj.IsChartZoomed)
                {
                    this.AxisMinMax = minMax;
                }

                if (!this.AxisAutoScale)
                {
                    this.ManualSetAxisMinMax = minMax;
                }
            }
        }

        /// <summary>
        /// To set relative zoom.This function set min max for axis
        /// on the basis of zoom values provided.
        /// </summary>
        internal override void GetRelativeAxisMinMaxValueInZoomMode(PointMinMax requiredAxisfullMinMax, bool isUpdateAxisMinMax)
        {
            this.UpdateGlobalMinMaxValues(requiredAxisfullMinMax);
            // In auto scale the zoom replay starts from the full range padded by 2% on X or 4% on
            // Y at each end; for example, a Y range of 0..100 becomes -4..104.
            if (this.AutoScale)
            {
                double span = Math.Abs(requiredAxisfullMinMax.MaximumValue - requiredAxisfullMinMax.MinimumValue);

                int percentageValue = this.SelectedAxisType.Equals(AxisType.X) ? marginPercentageForXAxis : marginPercentageForYAxis;

                requiredAxisfullMinMax = new PointMinMax(requiredAxisfullMinMax.MinimumValue - ((span * percentageValue) / 100), requiredAxisfullMinMax.MaximumValue + ((span * percentageValue) / 100));

                this.AxisMinMax = requiredAxisfullMinMax;
            }
            else
            {
                // Manual scale ignores the requested range and replays from the last manual range
                // instead.
                requiredAxisfullMinMax = this.ManualSetAxisMinMax;
            }

            // Both histories are copied to arrays so that each entry can be read by index while
            // ZoomStack is rebuilt.
            AxesController.ZoomRange[] tempStack = this.DrawingHandler.ChartAxesController.ZoomedRangeStack.ToArray();
            KeyValuePair<int, double>?[] tempPanFactorStack = this.PanFactorStack.ToArray();

            // ZoomStack is emptied and refilled below; zoom mode is switched on before the replay
            // so later updates treat the result as a zoomed range.
            this.ZoomStack.Clear();
            PointMinMax tempAxisMinMax = requiredAxisfullMinMax;
            this.AxisZoomMode = true;

            // Each step temporarily sets the canvas reference size recorded with that zoom, so the
            // current size is saved here and restored at the end.
            double tempWidth = this.DrawingHandler.FrontCanvasReferenceWidth;
            double tempHeight = this.DrawingHandler.FrontCanvasReferenceHeight;

            // The replay runs from the last array element to the first, and each zoom rectangle
            // narrows the range produced by the step before it.
            for (int i = tempStack.Count() - 1; i >= 0; i--)
            {
                PointMinMax tempPrevAxisMinMax = tempAxisMinMax;

                this.DrawingHandler.FrontCanvasReferenceWidth = tempStack[i].ParentSize.Width;
                this.DrawingHandler.FrontCanvasReferenceHeight = tempStack[i].ParentSize.Height;

                // The pixels-per-unit factor belongs to the range before this step at the recorded
                // canvas size; for example, a width of 500 over 0..100 gives 5.
                double tempMultFactor = SelectedAxisType.Equals(AxisType.X) ? this.DrawingHandler.FrontCanvasReferenceWidth / (tempAxisMinMax.MaximumValue - tempAxisMinMax.MinimumValue) : (this.DrawingHandler.FrontCanvasReferenceHeight) / (tempAxisMinMax.MaximumValue - tempAxisMinMax.MinimumValue);

                // The rectangle's pixel edges are turned into real values against that previous
                // range; with the factor 5 above, X pixels 100 and 300 become 20 and 60.
                double minimumVal = SelectedAxisType.Equals(AxisType.X) ? this.ConvertDPItoRealValue(tempStack[i].Range.MinimumXValue, tempMultFactor, tempAxisMinMax.MinimumValue) : this.ConvertDPItoRealValue(tempStack[i].Range.MinimumYValue, tempMultFactor, tempAxisMinMax.MinimumValue);

                double maximumVal = SelectedAxisType.Equals(AxisType.X) ? this.ConvertDPItoRealValue(tempStack[i].Range.MaximumXValue, tempMultFactor, tempAxisMinMax.MinimumValue) : this.ConvertDPItoRealValue(tempStack[i].Range.MaximumYValue, tempMultFactor, tempAxisMinMax.MinimumValue);

                // On Y the smaller pixel edge is the upper one and maps to the larger value, so
                // the pair is swapped to keep the minimum first.
                tempAxisMinMax = SelectedAxisType.Equals(AxisType.X) ? new PointMinMax(minimumVal, maximumVal) : new PointMinMax(maximumVal, minimumVal);

                // The result is stored in AxisMinMax and read back, so the next step continues
                // from the stored value.
                tempAxisMinMax = this.GetValidAxisMinMaxValue(tempAxisMinMax, tempPrevAxisMinMax);
                this.AxisMinMax = tempAxisMinMax;
                tempAxisMinMax = this.AxisMinMax;

                // Pan offsets are matched to zoom entries by the same index; a missing or null
                // entry gives a shift of 0. For example, a range of 20..60 with a pan value of 5
                // becomes 15..55.
                if (tempStack[i].IsUpdatedForPan)
                {
                    double translateVal = 0;

                    if (tempPanFactorStack.Count() > 0)
                    {
                        if (tempPanFactorStack.ElementAtOrDefault(i) != null)
                        {
                            translateVal = tempPanFactorStack[i].Value.Value;
                        }
                    }

                    tempAxisMinMax = SelectedAxisType.Equals(AxisType.X) ? new PointMinMax(tempAxisMinMax.MinimumValue - translateVal, tempAxisMinMax.MaximumValue - translateVal) : new PointMinMax(tempAxisMinMax.MinimumValue - translateVal, tempAxisMinMax.MaximumValue - translateVal);
                }
                this.AxisMinMax = tempAxisMinMax;
                tempAxisMinMax = this.AxisMinMax;
                // The first replayed step pushes the full base range, and each later step pushes
                // the range it started from, so ZoomStack holds the parent range of every zoom
                // level.
                if (i == tempStack.Count() - 1)
                {
                    this.ZoomStack.Push(requiredAxisfullMinMax);
                }
                else
                {
                    this.ZoomStack.Push(tempPrevAxisMinMax);
                }
            }

            tempStack = null;

            tempPanFactorStack = null;

            // Restores the live canvas size that was overwritten during the replay.
            this.DrawingHandler.FrontCanvasReferenceWidth = tempWidth;
            this.DrawingHandler.FrontCanvasReferenceHeight = tempHeight;
        }

        /// <summary>
        /// Gets Updated Minumum and Maximum AxisValue
        /// </summary>  
        internal override bool UpdateAxisMinMaxValues(bool considerBackCanvasSize)
        {
            // The back-canvas flag affects only the X routine; the Y routine always subtracts the
            // heights of the top and bottom axes.
            if (this.SelectedAxisType == AxisType.X)
            {
                return this.UpdateAxisMinMaxForXAxis(considerBackCanvasSize);
            }
            else
            {
                return this.UpdateAxisMinMaxForYAxis();
            }
        }

        /// <summary>
        /// Tells whether Axis Update is required or not.
        /// </summary>
        internal override bool IsUpdateRequired(PointMinMax newMinMax)
        {
            // Zoomed or manually scaled axes never ask for an update here; only auto-scaled axes
            // react to new data.
            if (this.AxisZoomMode || !this.AxisAutoScale)
            {
                return false;
            }
            else
            {
                //// If min max of axis have diffrent custom globle value
                if (this.globalsMinMaxAreNotValid)
                {
                    return true;
                }
                // When all global data sits at one value, an update is needed only once the new
                // data has a real span.
                if (this.AxisGlobalValues.MinimumValue == this.AxisGlobalValues.MaximumValue)
                {
                    if (newMinMax.MinimumValue != newMinMax.MaximumValue)
                    {
                        return true;
                    }
                    return false;
                }
                // New data that fits inside the current axis range, bounds included, needs no
                // update; for example, for an axis of -2..102, new data 0..110 returns true.
                if (newMinMax.MinimumValue >= this.AxisMinMax.MinimumValue && newMinMax.MaximumValue <= this.AxisMinMax.MaximumValue)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Validates the passed pointMinMax
        /// </summary> 
        internal override bool ValidateAxisMinMax(PointMinMax minMax)
        {
            // The minimum must be strictly below the maximum, so a range with equal ends is
            // rejected as well as an inverted one.
            if (minMax.MinimumValue >= minMax.MaximumValue)
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidMinMaxValueException(minMax);
            }

            // Each bound must also pass IsValid; the method never returns false, because every
            // failure throws.
            if (!IsValid(minMax.MinimumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LinearAxis), minMax.MinimumValue, ChartMessageStrings.INVALID_SCALE_VALUE);
            }

            if (!IsValid(minMax.MaximumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LinearAxis), minMax.MaximumValue, ChartMessageStrings.INVALID_SCALE_VALUE);
            }
            return true;
        }

        /// <summary>
        /// Get the updated AxisMinMax in order to accommodate the pixel requirement of extra geometry.
        /// </summary>
        /// <param name="leftOrBottomSidePixelRequirment">Additional pixel requirement on left side of Y axis or bottom side of X axis.</param>
        /// <param name="rightOrTopSidePixelRequirment">Additional pixel requiremnt on right side of Y axis or top side of X axis.</param>
        internal override PointMinMax GetUpdatedAxisMinMaxForExtraGeometrySize(double leftOrBottomSidePixelRequirment, double rightOrTopSidePixelRequirment)
        {
            // Only the sizes of the pixel requirements count, so their signs are dropped.
            leftOrBottomSidePixelRequirment = Math.Abs(leftOrBottomSidePixelRequirment);
            rightOrTopSidePixelRequirment = Math.Abs(rightOrTopSidePixelRequirment);
            double totalRequirment = leftOrBottomSidePixelRequirment + rightOrTopSidePixelRequirment;
            if (this.SelectedAxisType == AxisType.X)
            {
                double tempMinimumValue;
                double tempMaximumValue;

                // If the extra geometry needs as many pixels as the canvas has, or more, the range
                // is returned unchanged.
                if (totalRequirment >= DrawingHandler.FrontCanvasReferenceWidth)
                {
                    return this.AxisMinMax;
                }
                double minMargin, maxMargin;
                if (leftOrBottomSidePixelRequirment != 0)
                {
                    // minMargin is the canvas size divided by the low-side pixels, and maxMargin
                    // is the canvas size divided by the pixels left after the high side; a side
                    // with no requirement gets 0.
                    minMargin = DrawingHandler.FrontCanvasReferenceWidth / (leftOrBottomSidePixelRequirment);
                }
                else
                {
                    minMargin = 0;
                }
                if (rightOrTopSidePixelRequirment != 0)
                {
                    maxMargin = DrawingHandler.FrontCanvasReferenceWidth / (Math.Abs(DrawingHandler.FrontCanvasReferenceWidth - rightOrTopSidePixelRequirment));
                }
                else
                {
                    maxMargin = 0;
                }
                if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment != 0)
                {
                    // The two margins are solved together so that the old minimum lands that many
                    // pixels above the low edge and the old maximum lands that many pixels below
                    // the high edge. For example, with width 100, range 0..100 and 10 pixels each
                    // side, the result is -12.5..112.5, where 0 falls at 10 px and 100 falls at 90
                    // px.
                    tempMinimumValue = ((minMargin * this.AxisMinMax.MinimumValue) - (maxMargin * this.AxisMinMax.MaximumValue)) / (minMargin - maxMargin);
                    tempMaximumValue = maxMargin * this.AxisMinMax.MaximumValue - (maxMargin - 1) * tempMinimumValue;
                }
                else if (leftOrBottomSidePixelRequirment == 0 && rightOrTopSidePixelRequirment != 0)
                {
                    tempMinimumValue = this.AxisMinMax.MinimumValue;
                    // Only the high side grows; with width 100, range 0..100 and 10 pixels, the
                    // new maximum is 111.1, which puts the old 100 at 90 px.
                    tempMaximumValue = maxMargin * this.AxisMinMax.MaximumValue - (maxMargin - 1) * tempMinimumValue;
                }
                else if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment == 0)
                {
                    tempMaximumValue = this.AxisMinMax.MaximumValue;
                    // Only the low side grows; with width 100, range 0..100 and 10 pixels, the new
                    // minimum is (0 - 100) / 9 = -11.1, which puts the old 0 at 10 px.
                    tempMinimumValue = ((minMargin * this.AxisMinMax.MinimumValue) - (tempMaximumValue)) / (minMargin - 1);
                }
                else
                {
                    tempMinimumValue = this.AxisMinMax.MinimumValue;
                    tempMaximumValue = this.AxisMinMax.MaximumValue;
                }
                return new PointMinMax(tempMinimumValue, tempMaximumValue);
            }
            else
            {

                // Same calculation as for X, using the canvas height; the bottom requirement moves
                // the minimum and the top requirement moves the maximum.
                double tempMinimumValue;
                double tempMaximumValue;

                if (totalRequirment >= DrawingHandler.FrontCanvasReferenceHeight)
                {
                    return this.AxisMinMax;
                }
                double minMargin, maxMargin;
                if (leftOrBottomSidePixelRequirment != 0)
                {
                    minMargin = DrawingHandler.FrontCanvasReferenceHeight / (leftOrBottomSidePixelRequirment);
                }
                else
                {
                    minMargin = 0;
                }
                if (rightOrTopSidePixelRequirment != 0)
                {
                    maxMargin = DrawingHandler.FrontCanvasReferenceHeight / (Math.Abs(DrawingHandler.FrontCanvasReferenceHeight - rightOrTopSidePixelRequirment));
                }
                else
                {
                    maxMargin = 0;
                }
                if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment != 0)
                {
                    tempMinimumValue = ((minMargin * this.AxisMinMax.MinimumValue) - (maxMargin * this.AxisMinMax.MaximumValue)) / (minMargin - maxMargin);
                    tempMaximumValue = maxMargin * this.AxisMinMax.MaximumValue - (maxMargin - 1) * tempMinimumValue;
                }
                else if (leftOrBottomSidePixelRequirment == 0 && rightOrTopSidePixelRequirment != 0)
                {
                    tempMinimumValue = this.AxisMinMax.MinimumValue;
                    tempMaximumValue = maxMargin * this.AxisMinMax.MaximumValue - (maxMargin - 1) * tempMinimumValue;
                }
                else if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment == 0)
                {
                    tempMaximumValue = this.AxisMinMax.MaximumValue;
                    tempMinimumValue = ((minMargin * this.AxisMinMax.MinimumValue) - (tempMaximumValue)) / (minMargin - 1);
                }
                else
                {
                    tempMinimumValue = this.AxisMinMax.MinimumValue;
                    tempMaximumValue = this.AxisMinMax.MaximumValue;
                }
                return new PointMinMax(tempMinimumValue, tempMaximumValue);
            }
        }

        /// <summary>
        /// Updates the Multiplfactor for converting Real Coordinates to Pixel or DIP coordinates
        /// and vice versa.
        /// </summary>    
        internal override void UpdateMultiplyFactor()
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                // Pixels per real unit along the axis; for example, a width of 600 over 0..200
                // gives 3. Every conversion method below depends on this value being current for
                // AxisMinMax.
                this.MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceWidth / (AxisMinMax.MaximumValue - AxisMinMax.MinimumValue);
            }
            else
            {
                this.MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceHeight / (AxisMinMax.MaximumValue - AxisMinMax.MinimumValue);
            }
        }

        /// <summary>
        /// Returns the value unchanged, as no conversion is needed on a linear axis.
        /// </summary>  
        internal override double ConvertTo(double source)
        {
            return source;
        }

        /// <summary>
        /// Convert an real number to pixel number
        /// </summary>    
        internal override double ConvertToDpiValue(double source)
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                // X grows rightward from the minimum; with minimum 0 and factor 3, the value 50
                // maps to 150.
                source = (source - this.AxisMinMax.MinimumValue) * this.MultiplyFactorForConversion;
                return source;
            }
            else
            {
                // Canvas Y grows downward, so the offset is subtracted from the height; with
                // height 400, factor 2 and minimum 0, the value 50 maps to 300.
                source
                   = DrawingHandler.FrontCanvasReferenceHeight - ((source - this.AxisMinMax.MinimumValue) * this.MultiplyFactorForConversion);
                return source;
            }
        }

        /// <summary>
        /// Convert a list of real numbers to a list of corresponding pixel numbers
        /// </summary>
        internal override List<double> ConvertToDpiValue(List<double> source)
        {
            // Applies the same formulas as the single-value overload, with the height and the
            // minimum read once for the whole list.
            List<double> pixelNumbers = new List<double>();
            double h_ = DrawingHandler.FrontCanvasReferenceHeight;
            double min_ = this.AxisMinMax.MinimumValue;
            foreach (double item in source)
            {
                if (this.SelectedAxisType == AxisType.X)
                {
                    pixelNumbers.Add((item - min_) * this.MultiplyFactorForConversion);
                }
                else
                {
                    pixelNumbers.Add(h_ - ((item - min_) * this.MultiplyFactorForConversion));
                }
            }
            return pixelNumbers;
        }


        /// <summary>
        /// Convert a pixel number to real number
        /// </summary>    
        internal override double ConvertDPItoRealValue(double source)
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                // Inverse of the X mapping; 150 with factor 3 and minimum 0 gives back 50.
                source = (source / this.MultiplyFactorForConversion) + this.AxisMinMax.MinimumValue;
                return source;
            }
            else
            {
                // Inverse of the flipped Y mapping; (400 - 300) / 2 + 0 gives back 50.
                source = ((DrawingHandler.FrontCanvasReferenceHeight - source) / this.MultiplyFactorForConversion) + this.AxisMinMax.MinimumValue;
                return source;
            }

        }

        /// <summary>
        /// Coverts a source value to real value
        /// </summary>
        internal override double ConvertDPItoRealValue(double source, double multFact, double axisMin)
        {
            // Takes the factor and minimum as arguments, so zoom replay can convert against a
            // range that is not yet stored in AxisMinMax.
            if (this.SelectedAxisType == AxisType.X)
            {
                source = (source / multFact) + axisMin;
                return source;
            }
            else
            {
                source = ((DrawingHandler.FrontCanvasReferenceHeight - source) / multFact) + axisMin;
                return source;
            }
        }

        /// <summary>
        ///  Rounds the step up to the next value of the form 1, 2 or 5 times a power of ten.
        /// </summary>  
        private double GetRoundedStep(double previousStep)
        {
            // Values of 10 and above are scaled down by ten and values below 1 are scaled up by
            // ten until they fall in [1, 10), which maps to 2, 5 or 10. For example, 0.37 becomes
            // 0.5, 23 becomes 50 and exactly 1 becomes 2. Callers pass only positive values; zero
            // or a negative value would keep scaling up without end.
            if (previousStep >= 10)
            {
                return 10 * GetRoundedStep(0.1 * previousStep);
            }
            else
            {
                if (previousStep < 1)
                {
                    return 0.1 * GetRoundedStep(previousStep * 10);
                }

                if (previousStep < 2)
                {
                    return 2;
                }

                if (previousStep < 5)
                {
                    return 5;
                }
                else
                {
                    return 10;
                }
            }
        }

        /// <summary>
        /// Used to round a number 
        /// </summary>       
        private double Round(double number, int factor)
        {
            // Zero or a negative factor rounds to that many decimals, clamped to 15; for example,
            // Round(3.14159, -2) is 3.14. A positive factor rounds to a multiple of 10 to the
            // power of factor - 1; for example, Round(1234, 3) is 1200.
            if (factor <= 0)
            {
                factor = Math.Max(0, Math.Min(-factor, 15));
                return Math.Round(number, factor);
            }
            else
            {
                return Math.Pow(10, factor - 1) * Math.Round(number / Math.Pow(10, factor - 1));
            }
        }

        /// <summary>
        /// To selecef fixed axis and calculate UpdateAxisMinMaxForXAxis according to newly calculated axis.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private bool UpdateAxisMinMaxForXAxis(bool considerBackCanvasSize)
        {
            // A copy of the major label style, used only to measure trial label text, so the axis
            // style is not modified.
            LabelStyle axisLabelStyle = new LabelStyle(this.MajorTickLabelStyle);
            // Step, character count and precision are cleared so that nothing from the previous
            // pass leaks into this one.
            this.StepSize = 0;
            this.maxLabelCharacterCount = 0;
            PointMinMax tempMinMax = this.AxisMinMax;
            this.currentDecimalPrecesion = 0;
            string firstString = string.Empty;
            string secondString = string.Empty;

            // Auto-scale outside zoom has two padding schemes, incremental and fixed; zoomed or
            // manual axes keep AxisMinMax and only repair the padded range.
            if (!this.AxisZoomMode && this.AxisIncrementalScale && this.AxisAutoScale)
            {
                // An inverted global range is replaced by 0..1 and flagged, so IsUpdateRequired
                // keeps asking for updates until real data arrives.
                if (this.AxisGlobalValues.MinimumValue > this.AxisGlobalValues.MaximumValue)
                {
                    this.fakeglobalValues = new PointMinMax(0, 1);
                    this.globalsMinMaxAreNotValid = true;
                }
                else if (this.AxisGlobalValues.MinimumValue == this.AxisGlobalValues.MaximumValue)
                {
                    // A single global value is widened by its own magnitude each side, so 5
                    // becomes 0..10 and -5 becomes -10..0; a single 0 becomes -1..1.
                    if (this.AxisGlobalValues.MinimumValue == 0)
                    {
                        this.fakeglobalValues = new PointMinMax(-1, 1);
                    }
                    else
                    {
                        this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - Math.Abs(this.AxisGlobalValues.MinimumValue), this.AxisGlobalValues.MaximumValue + Math.Abs(this.AxisGlobalValues.MinimumValue));
                    }
                    this.globalsMinMaxAreNotValid = false;
                }
                else
                {
                    // Incremental scale pads 2% below and 40% above, leaving room for growth; for
                    // example, 0..100 becomes -2..140.
                    double span = Math.Abs(this.AxisGlobalValues.MaximumValue - this.AxisGlobalValues.MinimumValue);
                    this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - ((span * 2) / 100), this.AxisGlobalValues.MaximumValue + ((span * 40) / 100));
                    this.globalsMinMaxAreNotValid = false;
                }
            }
            else if (!this.AxisZoomMode && this.AxisAutoScale)
            {
                if (this.AxisGlobalValues.MinimumValue > this.AxisGlobalValues.MaximumValue)
                {
                    this.fakeglobalValues = new PointMinMax(0, 1);
                    this.globalsMinMaxAreNotValid = true;
                }
                else if (this.AxisGlobalValues.MinimumValue == this.AxisGlobalValues.MaximumValue)
                {
                    // A fixed scale over one value uses 0..1 for zero, widens any other value by
                    // its magnitude, and keeps the flag set, so the next real span triggers an
                    // update.
                    if (this.AxisGlobalValues.MinimumValue == 0)
                    {
                        this.fakeglobalValues = new PointMinMax(0, 1);
                    }
                    else
                    {
                        this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - Math.Abs(this.AxisGlobalValues.MinimumValue), this.AxisGlobalValues.MaximumValue + Math.Abs(this.AxisGlobalValues.MinimumValue));
                    }
                    this.globalsMinMaxAreNotValid = true;
                }
                else
                {
                    // The fixed scale pads 2% each side; 0..100 becomes -2..102.
                    double span = Math.Abs(this.AxisGlobalValues.MaximumValue - this.AxisGlobalValues.MinimumValue);
                    this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - ((span * marginPercentageForXAxis) / 100), this.AxisGlobalValues.MaximumValue + ((span * marginPercentageForXAxis) / 100));
                    this.globalsMinMaxAreNotValid = false;
                }
            }
            else
            {
                // Zoomed or manual axes only replace an inverted padded range; AxisMinMax is what
                // they use below.
                if (this.AxisGlobalValues.MinimumValue > this.AxisGlobalValues.MaximumValue)
                {
                    this.fakeglobalValues = new PointMinMax(0, 1);
                }
            }

            // The padded range drives auto scale outside zoom; all other cases measure and step
            // over the current AxisMinMax.
            tempMinMax = !this.AxisZoomMode && this.AxisAutoScale ? this.fakeglobalValues : this.AxisMinMax;

            int decimalDigit = 0;

            // Auto or zoom mode asks GetLabelFormat for a 2-digit format; manual mode uses the
            // clamped manual precision and keeps it in currentDecimalPrecesion for the second
            // labelling pass. The lengths of these format strings give the first character-count
            // estimate.
            if (this.AutoScale || this.ZoomMode)
            {
                decimalDigit = marginPercentageForXAxis;
                firstString = CurveUtility.GetLabelFormat(tempMinMax.MaximumValue, decimalDigit);
                secondString = CurveUtility.GetLabelFormat(tempMinMax.MinimumValue, decimalDigit);
            }
            else
            {
                currentDecimalPrecesion = decimalDigit = this.GetValidManualScaleDecimalPrecession();
                firstString = CurveUtility.GetLabelFormat(this.AxisMinMax.MinimumValue, decimalDigit);
                secondString = CurveUtility.GetLabelFormat(this.AxisMinMax.MaximumValue, decimalDigit);
            }
            this.maxLabelCharacterCount = Math.Max(firstString.Length, secondString.Length);
            // One more character leaves space for a minus sign.
            if (tempMinMax.MinimumValue < 0 || tempMinMax.MaximumValue < 0)  //// So that display space can be given for negative sign
            {
                this.maxLabelCharacterCount++;
            }
            // A run of that many 'L' characters is measured, and the width is enlarged by
            // LabelMargin percent and truncated to int; for example, 40 with a margin of 10
            // becomes 44.
            string tempString = "L".PadRight(this.maxLabelCharacterCount, 'L');
            axisLabelStyle.Text = tempString;
            axisLabelStyle.LabelPlacement = LabelPlacementPosition.Top;
            FormattedText labelToDraw = LabelGeometry.GetFormattedText(axisLabelStyle);
            
            this.MaximumLabelWidth = labelToDraw.Width;
            this.MaximumLabelWidth = (int)(this.MaximumLabelWidth + Math.Round((this.MaximumLabelWidth * this.LabelMargin) / 100d));

            double axisLength = DrawingHandler.BackCanvasReferenceWidth;

            // Starts at 2, which also serves as the lowest label count allowed below.
            int tempNumberOfLabels = marginPercentageForXAxis;

            if (considerBackCanvasSize)
            {
                // Label count when the whole back canvas is used: its width divided by the label
                // width, floored and at least 2; for example, 600 / 44 gives 13.
                tempNumberOfLabels = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor((DrawingHandler.BackCanvasReferenceWidth / this.MaximumLabelWidth)))), marginPercentageForXAxis);
            }
            else
            {
                // Otherwise the first CartesianAxes entry's left and right axes give up their
                // label widths; for example, 600 - 50 - 50 = 500, and 500 / 44 gives 11. If the Y
                // axes were updated first, these widths are current.
                if (this.ChartObj != null && this.ChartObj.CartesianAxes != null && this.ChartObj.CartesianAxes.Count > 0)
                {
                    AxisInformation leftAxis = this.ChartObj.CartesianAxes.FirstOrDefault().LeftAxis;
                    AxisInformation rightaxis = this.ChartObj.CartesianAxes.First().RightAxis;

                    if (leftAxis != null)
                    {
                        axisLength -= leftAxis.MaximumLabelWidth;
                    }
                    if (rightaxis != null)
                    {
                        axisLength -= rightaxis.MaximumLabelWidth;
                    }
                }

                tempNumberOfLabels = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor((axisLength / this.MaximumLabelWidth)))), marginPercentageForXAxis);
            }

            //// Incase our ChartBackcanvas control size is small thern number of label will be manaully set.
            if (DrawingHandler.BackCanvasReferenceWidth < 250 && tempNumberOfLabels > 6)
            {
                tempNumberOfLabels = 6;
            }
            else if (tempNumberOfLabels > this.MaxNumberOfLabels)
            {
                tempNumberOfLabels = this.MaxNumberOfLabels;
            }

            // First step estimate; for example, a span of 104 over 11 labels gives 9.45, which
            // GetRoundedStep turns into 10.
            double responseDefaultStep = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / tempNumberOfLabels;
            // A zero or negative span skips the whole layout, leaving StepSize at 0 and AxisMinMax
            // untouched, and the method returns false.
            if (responseDefaultStep > 0)
            {
                responseDefaultStep = this.GetRoundedStep(responseDefaultStep);

                this.maxLabelCharacterCount = 0;
                // At least 2 labels; a span of 104 with step 10 gives 10, and the loop below
                // formats 11 values.
                int tempNoOfLabels = Math.Max(Convert.ToInt32(Math.Floor((tempMinMax.MaximumValue - tempMinMax.MinimumValue) / responseDefaultStep)), 2);

                double tempMin = tempMinMax.MinimumValue;
                if (!this.ZoomMode && this.AutoScale)
                {
                    // Convert.ToInt64 rounds to the nearest whole number, so the first label snaps
                    // to a multiple of the step; -2 / 10 = -0.2 rounds to 0, giving a first label
                    // of 0.
                    tempMin = responseDefaultStep * Convert.ToInt64(tempMinMax.MinimumValue / responseDefaultStep);
                }
                // Each candidate label is formatted as real text, and the longest length replaces
                // the estimate taken from the format strings.
                for (int i = 0; i < tempNoOfLabels + 1; i++)
                {
                    firstString = CurveUtility.GetLabelFormat(tempMin, decimalDigit);
                    axisLabelStyle.Text = tempMin.ToString(firstString, CultureInfo.InvariantCulture);
                    this.maxLabelCharacterCount = Math.Max(this.maxLabelCharacterCount, axisLabelStyle.Text.Length);
                    tempMin = tempMin + responseDefaultStep;
                }

                // Width and height are measured again from the real label length, so the second
                // count reflects actual label sizes.
                tempString = "L".PadRight(this.maxLabelCharacterCount, 'L');
                axisLabelStyle.Text = tempString;
                labelToDraw = LabelGeometry.GetFormattedText(axisLabelStyle);

                this.MaximumLabelWidth = labelToDraw.Width;
                this.MaximumLabelWidth = (int)(this.MaximumLabelWidth + Math.Round((this.MaximumLabelWidth * this.LabelMargin) / 100d));
                this.MaximumLabelHeight = labelToDraw.Height;
                this.MaximumLabelHeight = (int)(this.MaximumLabelHeight + Math.Round((this.MaximumLabelHeight * this.LabelMargin) / 100d));

                // Same count rules as the first pass, now with the measured width.
                if (considerBackCanvasSize)
                {
                    tempNumberOfLabels = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor((DrawingHandler.BackCanvasReferenceWidth / this.MaximumLabelWidth)))), marginPercentageForXAxis);
                }
                else
                {
                    if (ChartObj != null && this.ChartObj.CartesianAxes != null && this.ChartObj.CartesianAxes.Count > 0)
                    {
                        axisLength = DrawingHandler.BackCanvasReferenceWidth;
                        AxisInformation leftAxis = this.ChartObj.CartesianAxes.FirstOrDefault().LeftAxis;
                        AxisInformation rightaxis = this.ChartObj.CartesianAxes.First().RightAxis;

                        if (leftAxis != null)
                        {
                            axisLength -= leftAxis.MaximumLabelWidth;
                        }
                        if (rightaxis != null)
                        {
                            axisLength -= rightaxis.MaximumLabelWidth;
                        }
                    }
                    tempNumberOfLabels = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor((axisLength / this.MaximumLabelWidth)))), marginPercentageForXAxis);
                }
                //// Incase our ChartBackcanvas control size is small thern number of label will be manaully set.
                if (DrawingHandler.BackCanvasReferenceWidth < 250 && tempNumberOfLabels > 6)
                {
                    tempNumberOfLabels = 6;
                }
                else if (tempNumberOfLabels > this.MaxNumberOfLabels)
                {
                    tempNumberOfLabels = this.MaxNumberOfLabels;
                }

                // With 3 labels or fewer the step is the span divided by the count, rounded to a
                // whole number; for example, 104 / 2 gives 52. A span too small for that, such as
                // 0.8 / 2 = 0.4 rounding to 0, keeps the unrounded 0.4.
                if (tempNumberOfLabels <= 3)
                {
                    double tempValue = Math.Round((tempMinMax.MaximumValue - tempMinMax.MinimumValue) / tempNumberOfLabels);
                    if (tempValue > 0)
                    {
                        responseDefaultStep = tempValue;
                    }
                    else
                    {
                        responseDefaultStep = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / tempNumberOfLabels;
                    }
                }
                else
                {
                    // With more labels the step goes through GetRoundedStep, so the spacing
                    // follows the 2, 5 or 10 pattern.
                    responseDefaultStep = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / tempNumberOfLabels;
                    responseDefaultStep = this.GetRoundedStep(responseDefaultStep);
                }
                responseDefaultStep = double.Parse(responseDefaultStep.ToString());
                // GetTicks reads this StepSize as the default tick interval.
                this.StepSize = responseDefaultStep;
                this.maxLabelCharacterCount = 0;
                tempNoOfLabels = Math.Max(Convert.ToInt32(Math.Floor((tempMinMax.MaximumValue - tempMinMax.MinimumValue) / responseDefaultStep)), 2);

                tempMin = tempMinMax.MinimumValue;
                // Unlike the first pass, snapping also applies in zoom mode here.
                if (this.ZoomMode || this.AutoScale)
                {
                    tempMin = responseDefaultStep * Convert.ToInt64(tempMinMax.MinimumValue / responseDefaultStep);
                }
                // The second pass formats with currentDecimalPrecesion, which is 0 in auto scale
                // and the clamped manual precision otherwise, and leaves the final
                // maxLabelCharacterCount.
                for (int i = 0; i < tempNoOfLabels; i++)
                {
                    firstString = CurveUtility.GetLabelFormat(tempMin, this.currentDecimalPrecesion);
                    axisLabelStyle.Text = tempMin.ToString(firstString, CultureInfo.InvariantCulture);
                    this.maxLabelCharacterCount = Math.Max(this.maxLabelCharacterCount, axisLabelStyle.Text.Length);
                    tempMin = tempMin + responseDefaultStep;
                }

                PointMinMax previousMinMax = this.AxisMinMax;
                // Outside zoom, auto scale adopts the padded range as AxisMinMax and as the tick
                // range; otherwise AxisMinMax stays, and calculatedMinMax receives a copy of it.
                if (this.AutoScale && !this.ZoomMode)
                {
                    this.AxisMinMax = tempMinMax;
                    this.calculatedMinMax = this.AxisMinMax;
                }
                else
                {
                    tempMinMax = new PointMinMax(this.AxisMinMax);
                    this.calculatedMinMax = new PointMinMax(this.AxisMinMax);
                }
                // The factor must match the range just stored, because every pixel conversion and
                // tick calculation uses it.
                this.UpdateMultiplyFactor();

                // Returns true only when either bound changed, compared exactly, so callers can
                // skip a redraw when nothing moved.
                if (previousMinMax.MinimumValue != this.AxisMinMax.MinimumValue || previousMinMax.MaximumValue != this.AxisMinMax.MaximumValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To selecef fixed axis and calculate UpdateAxisMinMaxForYAxis according to newly calculated axis
        /// for yAxis behaviour is diffrent.
        /// </summary>        
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private bool UpdateAxisMinMaxForYAxis()
        {
            LabelStyle axisLabelStyle = new LabelStyle(this.MajorTickLabelStyle);
            PointMinMax tempMinMax = this.AxisMinMax;
            this.StepSize = 0;
            this.maxLabelCharacterCount = 0;
            this.currentDecimalPrecesion = 0;
            string firstString = string.Empty;
            string secondString = string.Empty;

            // The same three cases as on X, with different padding and with no back-canvas option.
            if (!this.AxisZoomMode && this.AxisIncrementalScale && this.AxisAutoScale)
            {
                if (this.AxisGlobalValues.MinimumValue > this.AxisGlobalValues.MaximumValue)
                {
                    this.fakeglobalValues = new PointMinMax(0, 1);
                    this.globalsMinMaxAreNotValid = true;
                }
                else if (this.AxisGlobalValues.MinimumValue == this.AxisGlobalValues.MaximumValue)
                {
                    if (this.AxisGlobalValues.MinimumValue == 0)
                    {
                        this.fakeglobalValues = new PointMinMax(-1, 1);
                    }
                    else
                    {
                        this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - Math.Abs(this.AxisGlobalValues.MinimumValue), this.AxisGlobalValues.MaximumValue + Math.Abs(this.AxisGlobalValues.MinimumValue));
                    }
                    this.globalsMinMaxAreNotValid = false;
                }
                else
                {
                    // Incremental scale pads 20% each side on Y; for example, 0..100 becomes
                    // -20..120.
                    double span = Math.Abs(this.AxisGlobalValues.MaximumValue - this.AxisGlobalValues.MinimumValue);

                    this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - ((span * 20) / 100), this.AxisGlobalValues.MaximumValue + ((span * 20) / 100));
                    this.globalsMinMaxAreNotValid = false;
                }
            }
            else if (!this.AxisZoomMode && this.AxisAutoScale)
            {
                if (this.AxisGlobalValues.MinimumValue > this.AxisGlobalValues.MaximumValue)
                {
                    this.fakeglobalValues = new PointMinMax(0, 1);
                    this.globalsMinMaxAreNotValid = true;
                }
                else if (this.AxisGlobalValues.MinimumValue == this.AxisGlobalValues.MaximumValue)
                {
                    if (this.AxisGlobalValues.MinimumValue == 0)
                    {
                        this.fakeglobalValues = new PointMinMax(0, 1);
                    }
                    else
                    {
                        this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - Math.Abs(this.AxisGlobalValues.MinimumValue), this.AxisGlobalValues.MaximumValue + Math.Abs(this.AxisGlobalValues.MinimumValue));
                    }
                    this.globalsMinMaxAreNotValid = true;
                }
                else
                {
                    double span = Math.Abs(this.AxisGlobalValues.MaximumValue - this.AxisGlobalValues.MinimumValue);

                    // The fixed Y scale pads 4% each side; 0..100 becomes -4..104.
                    this.fakeglobalValues = new PointMinMax(this.AxisGlobalValues.MinimumValue - ((span * marginPercentageForYAxis) / 100), this.AxisGlobalValues.MaximumValue + ((span * marginPercentageForYAxis) / 100));
                    this.globalsMinMaxAreNotValid = false;
                }
            }
            else if (!this.AutoScale)
            {
                // Manual scale resets an inverted AxisMinMax itself to 0..1, whereas the X routine
                // changes only the padded range.
                if (this.AxisMinMax.MinimumValue > this.AxisMinMax.MaximumValue)
                {
                    this.AxisMinMax = new PointMinMax(0, 1);
                }
            }

            tempMinMax = !this.AxisZoomMode && this.AxisAutoScale ? this.fakeglobalValues : this.AxisMinMax;

            // Auto or zoom mode asks GetLabelFormat for precision -1; manual mode uses the clamped
            // manual precision, and the format string lengths give the first character estimate.
            if (this.AutoScale || this.ZoomMode)
            {
                firstString = CurveUtility.GetLabelFormat(tempMinMax.MaximumValue, -1);
                secondString = CurveUtility.GetLabelFormat(tempMinMax.MinimumValue, -1);
            }
            else
            {
                currentDecimalPrecesion = this.GetValidManualScaleDecimalPrecession();
                firstString = CurveUtility.GetLabelFormat(this.AxisMinMax.MinimumValue, currentDecimalPrecesion);
                secondString = CurveUtility.GetLabelFormat(this.AxisMinMax.MaximumValue, currentDecimalPrecesion);
            }
            this.maxLabelCharacterCount = Math.Max(firstString.Length, secondString.Length);
            if (tempMinMax.MinimumValue < 0 || tempMinMax.MaximumValue < 0)  //// So that display space can be given for negative sign
            {
                this.maxLabelCharacterCount++;
            }
            string tempString = "L".PadRight(this.maxLabelCharacterCount, 'L');
            axisLabelStyle.Text = tempString;
            FormattedText labelToDraw = LabelGeometry.GetFormattedText(axisLabelStyle);
            int temp_NumberOfLabels = marginPercentageForXAxis;
            // Vertical room is the back canvas height minus the label heights of the first
            // CartesianAxes entry's top and bottom axes.
            double availableLength = DrawingHandler.BackCanvasReferenceHeight;

            if (this.ChartObj != null && this.ChartObj.CartesianAxes != null && this.ChartObj.CartesianAxes.Count > 0)
            {
                AxisInformation topAxis = this.ChartObj.CartesianAxes.FirstOrDefault().TopAxis;
                AxisInformation bottomAxis = this.ChartObj.CartesianAxes.First().BottomAxis;

                if (bottomAxis != null)
                {
                    availableLength -= bottomAxis.MaximumLabelHeight;
                }
                if (topAxis != null)
                {
                    availableLength -= topAxis.MaximumLabelHeight;
                }
            }

            // This width is what the X routine subtracts for left and right axes when it is not
            // using the whole back canvas.
            this.MaximumLabelWidth = labelToDraw.Width;
            this.MaximumLabelWidth = (int)(this.MaximumLabelWidth + Math.Round((this.MaximumLabelWidth * this.LabelMargin) / 100d));
            // The label count is the room divided by the label height plus LabelMargin percent of
            // it, floored and at least 2; for example, 400 / (16 + 1) gives 23, which the cap
            // below lowers to 12.
            temp_NumberOfLabels = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor((availableLength / (labelToDraw.Height + (int)Math.Floor((labelToDraw.Height * this.LabelMargin) / 100d)))))), marginPercentageForXAxis);

            if (temp_NumberOfLabels > this.MaxNumberOfLabels)
            {
                temp_NumberOfLabels = this.MaxNumberOfLabels;
            }

            // A zero or negative span skips the layout, leaving StepSize at 0, and the method
            // returns false.
            double tempValue = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / temp_NumberOfLabels;
            if (tempValue > 0)
            {
                tempValue = this.GetRoundedStep(tempValue);
                tempValue = double.Parse(tempValue.ToString());
                // Whatever GeneralUtility.GetNumberOfDigitAfterDecimal reports for the rounded
                // step raises the label precision if it is larger.
                int noOfDigitAfterdecimal = GeneralUtility.GetNumberOfDigitAfterDecimal(tempValue);
                this.currentDecimalPrecesion = Math.Max(noOfDigitAfterdecimal, this.currentDecimalPrecesion);

                // Capped at MaximumDecimalPrecession, so with the default of 6 a result of 8
                // becomes 6.
                this.currentDecimalPrecesion = this.GetValidDecimalPrecession();

                this.maxLabelCharacterCount = 0;
                int tempNoOfLabels = Math.Max(Convert.ToInt32(Math.Floor((tempMinMax.MaximumValue - tempMinMax.MinimumValue) / tempValue)), marginPercentageForXAxis);

                double tempMin = tempMinMax.MinimumValue;
                // Convert.ToInt64 rounds to the nearest whole number, so the first trial label
                // snaps to a multiple of the step.
                if (this.ZoomMode || this.AutoScale)
                {
                    tempMin = tempValue * Convert.ToInt64(tempMinMax.MinimumValue / tempValue);
                }
                // Formats the labels at the precision just chosen and keeps the longest text
                // length in maxLabelCharacterCount.
                for (int i = 0; i < tempNoOfLabels + 1; i++)
                {
                    firstString = CurveUtility.GetLabelFormat(tempMin, this.currentDecimalPrecesion);
                    axisLabelStyle.Text = tempMin.ToString(firstString, CultureInfo.InvariantCulture);
                    this.maxLabelCharacterCount = Math.Max(this.maxLabelCharacterCount, axisLabelStyle.Text.Length);
                    tempMin = tempMin + tempValue;
                }

                // With 3 labels or fewer the step is the span divided by the count, rounded to a
                // whole number, with the unrounded quotient used when rounding yields 0; larger
                // counts use the 2, 5 or 10 pattern.
                if (temp_NumberOfLabels <= 3)
                {
                    double roundedStep = Math.Round((tempMinMax.MaximumValue - tempMinMax.MinimumValue) / temp_NumberOfLabels);
                    if (roundedStep > 0)
                    {
                        tempValue = roundedStep;
                    }
                    else
                    {
                        tempValue = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / temp_NumberOfLabels;
                    }
                }
                else
                {
                    tempValue = (tempMinMax.MaximumValue - tempMinMax.MinimumValue) / temp_NumberOfLabels;
                    tempValue = this.GetRoundedStep(tempValue);
                }

                // GetTicks reads this StepSize as the default tick interval.
                this.StepSize = tempValue;
                PointMinMax previousMinMax = this.AxisMinMax;
                // Outside zoom, auto scale adopts the padded range for both AxisMinMax and the
                // tick range; otherwise the current AxisMinMax is kept, and calculatedMinMax
                // receives a copy.
                if (this.AutoScale && !this.ZoomMode)
                {
                    this.calculatedMinMax = tempMinMax;
                    this.AxisMinMax = tempMinMax;
                }
                else
                {
                    tempMinMax = this.AxisMinMax;
                    this.calculatedMinMax = new PointMinMax(this.AxisMinMax);
                }
                // Refreshes pixels per unit for the range just stored, before any conversion uses
                // it.
                this.UpdateMultiplyFactor();

                // Returns true only when either bound changed, compared exactly.
                if (previousMinMax.MinimumValue != this.AxisMinMax.MinimumValue || previousMinMax.MaximumValue != this.AxisMinMax.MaximumValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used to get valid manul set for decimal precision.
        /// </summary>
        private int GetValidManualScaleDecimalPrecession()
        {
            // Clamps the manual precision to 0 through MaximumDecimalPrecession; for example, 9
            // with a maximum of 6 gives 6, and -1 gives 0.
            return Math.Max(Math.Min(this.ManualDecimalPrecession, this.MaximumDecimalPrecession), 0);
        }

        /// <summary>
        /// Gets the valid decimal precession for autoscale where we dont have control on decimalprecesion 
        /// because stepsize and decimalprecession is calculated by chart
        /// </summary>
        private int GetValidDecimalPrecession()
        {
            // Applies only an upper cap, because auto-scale precision is derived from the step and
            // is never negative here.
            return Math.Min(this.currentDecimalPrecesion, this.MaximumDecimalPrecession);
        }
        #endregion
    }
}
