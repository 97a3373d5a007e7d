namespace Mimera.GALSATIX.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Media;
    using Mimera.GALSATIX.Chart.ExceptionAndResources;
    using Mimera.GALSATIX.Chart.TickControl;

    /// <summary>
    /// Class for Category Axis Information
    /// </summary>
    public sealed class CategoryAxis : AxisInformation
    {
        /// <summary>
        /// Dictionary containing categories present in category axis
        /// </summary>
        private readonly Dictionary<string, CategoryDetail> categories;

        /// <summary>
        /// number of ticks count in between grids
        /// </summary>
        private int ticksCountBetweenGrids;

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryAxis" /> class.
        /// </summary>
        /// <param name="unitName">The unit.</param>
        /// <param name="axis">The axis.</param>
        /// <exception cref="System.ArgumentException">In Argument exception message</exception>
        public CategoryAxis(string unitName, AxisType axis)
            : base(unitName, axis)
        {
            this.categories = new Dictionary<string, CategoryDetail>();
            this.LabelMargin = 5;
            this.ticksCountBetweenGrids = 1;
        }        

        #region Properties

        /// <summary>
        /// Gets CategoryCount
        /// </summary>
        public int CategoryCount
        {
            get { return this.categories.Count; }
        }

        #endregion Properties

        /// <summary>
        /// Add the Categories to axis
        /// </summary>
        /// <param name="categoryName">name of the category to be added to axis</param>
        /// <exception cref="System.NullReferenceException">In NullReferenceException exception message</exception>
        public void AddCategory(string categoryName)
        {
            // An empty or null name is rejected before anything else changes, so a failed call
            // never removes the placeholder category.
            if (string.IsNullOrEmpty(categoryName))
            {
                LoggerProvider.Logger.Error("category name null or empty : AddCategory");
                throw new ArgumentNullException("categoryName");
            }

            // The placeholder added by AddDefaultCategory has an empty name. It is dropped as soon
            // as a real category arrives, so it never takes a slot next to real data. A "Default"
            // key whose name is not empty is left alone.
            if (this.categories.ContainsKey("Default") && this.categories["Default"].CategoryName != null &&
                string.IsNullOrEmpty(this.categories["Default"].CategoryName))
            {
                this.categories.Remove("Default");
            }

            // Adding a name that already exists replaces its detail instead of throwing. The
            // replacement starts with an inverted global range and auto scale on, and it has no
            // axis range or multiply factor until the next update pass.
            if (this.categories.ContainsKey(categoryName))
            {   // In case of HighPerformance Column Chart, invoking the Add Category method once causes the Columns to overlap.
                CategoryDetail categortDetail = new CategoryDetail(categoryName);
                this.categories[categoryName] = categortDetail;
            }
            else
            {
                this.categories.Add(categoryName, new CategoryDetail(categoryName));
            }
        }

        /// <summary>
        /// Add the Categories to axis
        /// </summary>
        /// <param name="categoryName">name of the category to be added to axis</param>
        /// <param name="tickLabel">customize label to display for category</param>
        /// <exception cref="System.NullReferenceException">In NullReferenceException exception message</exception>
        public void AddCategory(string categoryName, string tickLabel)
        {
            // The same rules apply as in the single-argument overload. The tick label is stored
            // only on the new detail.
            if (string.IsNullOrEmpty(categoryName))
            {
                LoggerProvider.Logger.Error("category name null or empty : AddCategory");
                throw new ArgumentNullException("categoryName");
            }

            // The empty-named placeholder is removed before the first real category is inserted.
            if (this.categories.ContainsKey("Default") && this.categories["Default"].CategoryName != null &&
                string.IsNullOrEmpty(this.categories["Default"].CategoryName))
            {
                this.categories.Remove("Default");
            }

            // Re-adding an existing name also replaces its tick label and resets its scaling
            // state.
            if (this.categories.ContainsKey(categoryName))
            {   // In case of HighPerformance Column Chart, invoking the Add Category method once causes the Columns to overlap.
                CategoryDetail categortDetail = new CategoryDetail(categoryName, tickLabel);
                this.categories[categoryName] = categortDetail;
            }
            else
            {
                this.categories.Add(categoryName, new CategoryDetail(categoryName, tickLabel));
            }
        }

        /// <summary>
        /// Remove the Category
        /// </summary>
        /// <param name="categoryName">name of the category to be removed</param>
        /// <exception cref="System.ArgumentNullException">In Arugument exception message</exception>
        public void RemoveCategory(string categoryName)
        {
            if (string.IsNullOrEmpty(categoryName))
            {
                LoggerProvider.Logger.Error("category name null or empty : AddCategory");
                throw new ArgumentNullException("categoryName");
            }

            // Removing an unknown name is a silent no-op. Removing the last category inserts the
            // placeholder, so the axis is never left with zero slots and the range width stays at
            // least one.
            if (this.categories.ContainsKey(categoryName))
            {
                this.categories.Remove(categoryName);

                if (this.categories.Count == 0)
                {
                    this.AddDefaultCategory();
                }
            }
        }

        /// <summary>
        /// Removes all category from the axis
        /// </summary>
        public void RemoveAllCategory()
        {
            // Clearing always leaves exactly one slot, the empty-named placeholder.
            this.categories.Clear();
            this.AddDefaultCategory();
        }

        #region IAxis Members

        /// <summary>
        /// Gets the incremental property of axis
        /// </summary>
        public override bool IncrementalScale
        {
            get
            {
                return this.AxisIncrementalScale;
            }

            set
            {
                this.AxisIncrementalScale = value;
            }
        }

        /// <summary>
        /// Checks the Axis value is valid
        /// </summary>
        /// <param name="source">Axis values</param>
        /// <returns>Retruns value of boolen type</returns>
        internal override bool IsValid(double source)
        {
            // Valid positions run from 0 to the category count inclusive, because the count is the
            // right edge of the last slot. For example, with 3 categories, 3.0 is valid and 3.01
            // is not. NaN and infinities fail explicitly, since the range comparisons alone would
            // let NaN through.
            if (source < 0 || source > this.categories.Count || double.IsNaN(source) || double.IsInfinity(source))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the global min max
        /// </summary>
        internal override void ResetGlobalMinMax()
        {
            //// Default implementaion
            base.ResetGlobalMinMax();

            //// CategoryAxis contains GlobalMinMax for respective category
            foreach (KeyValuePair<string, CategoryDetail> key in this.categories)
            {
                // Each category gets an inverted range (MaxValue, MinValue), which means "no data
                // yet". The first Min/Max merge then replaces both ends with real values.
                key.Value.CategoryGlobalMinMax = new PointMinMax(double.MaxValue, double.MinValue);
            }
        }

        /// <summary>
        /// Updates the Axis Information Global MinMax propert based on the value provided to it.
        /// </summary>
        /// <param name="minMax">value to be updated with Global Minmax</param>
        /// <param name="category">category the value is related to.</param>
        /// <exception cref="System.ArgumentException">In ArguemntException exceptio message</exception>
        internal override void UpdateGlobalMinMaxValues(PointMinMax minMax, string category)
        {
            // Values for an unknown or null category throw instead of being dropped. The caller
            // must register the category first.
            if (category != null && this.categories.ContainsKey(category))
            {
                PointMinMax catrgoryMinMax = this.categories[category].CategoryGlobalMinMax;

                // The incoming range is merged into the stored one. For example, stored 2..8
                // merged with 1..5 gives 1..8.
                catrgoryMinMax = new PointMinMax(
                                     Math.Min(minMax.MinimumValue, catrgoryMinMax.MinimumValue),
                                     Math.Max(minMax.MaximumValue, catrgoryMinMax.MaximumValue));
                this.categories[category].CategoryGlobalMinMax = catrgoryMinMax;
            }
            else
            {
                LoggerProvider.Logger.Error("Category not defined : UpdateGlobalMinMaxValues");
                throw new ArgumentException("category not defined");
            }

            ////Similar to Category axis, Global min max values are (0,no of category) 
            this.AxisGlobalValues = new PointMinMax(0, this.categories.Count);
        }

        /// <summary>
        /// Checks whether update is required to chart based on newly updated value
        /// </summary>
        /// <param name="newValue">new value which updates axis</param>
        /// <param name="category">category the values are related to.</param>
        /// <returns>returns true if update is required for new min / max value else returns false.</returns>
        internal override bool IsUpdateRequired(PointMinMax newValue, string category)
        {
            // In incremental auto scale outside zoom, new values never force a redraw from here.
            if (!this.AxisZoomMode && this.AxisIncrementalScale && this.AxisAutoScale)
            {
                return false;
            }

            if (!this.AxisZoomMode && this.AxisAutoScale)
            {
                // This branch indexes the dictionary directly, so an unknown category throws
                // KeyNotFoundException.
                PointMinMax minMax = this.categories[category].CategoryAxisMinMax;

                // A redraw is needed only when the new values fall outside the category's current
                // displayed range.
                if (newValue.MinimumValue < minMax.MinimumValue || newValue.MaximumValue > minMax.MaximumValue)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// set axis min max values without validation. Use carefully.
        /// </summary>
        /// <param name="minMax">point min max values to set into axis</param>
        /// <param name="category">category the values are related to.</param>
        /// <exception cref="System.ArgumentException">In argumentException exception messges</exception>
        public override void SetAxisMinMax(PointMinMax minMax, string category)
        {
            // This throws the same "not defined" exception when the category exists but still auto
            // scales. Call SetCategoryAutoScale(category, false) first.
            if (this.categories.ContainsKey(category) && !this.categories[category].IsAutoScale)
            {
                this.categories[category].CategoryAxisMinMax = minMax;
            }
            else
            {
                LoggerProvider.Logger.Error("Category not defined : SetAxisMinMax");
                throw new ArgumentException("category not defined");
            }
        }

        #endregion IAxis Members

        #region public methods

        /// <summary>
        /// set category auto scale property.
        /// </summary>
        /// <param name="category">category for which to set the property.</param>
        /// <param name="isAutoScale">turn on / off the autoscale.</param>
        /// <exception cref="System.ArgumentException">In ArgumentException exception message</exception>
        public void SetCategoryAutoScale(string category, bool isAutoScale)
        {
            // Turning auto scale off keeps the category's current axis range. The next update pass
            // keeps that range unless its global range is empty or a single value.
            if (this.categories.ContainsKey(category))
            {
                this.categories[category].IsAutoScale = isAutoScale;
            }
            else
            {
                LoggerProvider.Logger.Error("Category not defined : SetCategoryAutoScale");
                throw new ArgumentException("category not defined");
            }
        }

        /// <summary>
        /// return axis min max values based on provided category
        /// </summary>
        /// <param name="category">return based on category</param>
        /// <returns>retrun axis min max</returns>
        /// <exception cref="System.ArgumentException">In argumentException exception messges</exception>
        public override PointMinMax GetAxisMinMax(string category)
        {
            if (this.categories.ContainsKey(category))
            {
                return this.categories[category].CategoryAxisMinMax;
            }

            LoggerProvider.Logger.Error("Category not defined : SetCategoryAutoScale : GetAxisMinMax");
            throw new ArgumentException("category not defined");
        }

        /// <summary>
        /// Updating the Axis min max values .
        /// </summary>
        /// <param name="leftOrBottomSidePixelRequirment">specified margin left or bottom side (in pixels)</param>
        /// <param name="rightOrTopSidePixelRequirment">specified margin right or top side (in pixels)</param>
        /// <param name="category">category to which min max values belongs</param>
        /// <returns>An updated axis min max values</returns>
        /// <exception cref="System.ArgumentException">In Arugument exception meessage</exception>
        internal override PointMinMax GetUpdatedAxisMinMaxForExtraGeometrySize(
                                    double leftOrBottomSidePixelRequirment,
                                    double rightOrTopSidePixelRequirment,
                                    string category)
        {
            PointMinMax modifiedAxisMinMax;

            if (this.categories.ContainsKey(category))
            {
                // This widens a category's value range so that the given pixel margins fit inside
                // its slot while the original range keeps its on-screen extent. referenceDimension
                // is the pixel width of one unit of the axis, which is one category slot when the
                // axis shows whole slots.
                modifiedAxisMinMax = this.categories[category].CategoryAxisMinMax;

                ////reference canvas width for X-Axis
                double referenceDimension = DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);

                // The margin signs are ignored; only their magnitudes in pixels count.
                leftOrBottomSidePixelRequirment = Math.Abs(leftOrBottomSidePixelRequirment);
                rightOrTopSidePixelRequirment = Math.Abs(rightOrTopSidePixelRequirment);

                double requirment = leftOrBottomSidePixelRequirment + rightOrTopSidePixelRequirment;

                if (this.SelectedAxisType == AxisType.X)
                {
                    // If the two margins together would fill the slot, the range is returned
                    // unchanged, which avoids a negative or zero span.
                    if (requirment < referenceDimension)
                    {
                        double minimum, maximum;
                        double factor1, factor2;

                        // A zero margin gives a factor of 0 and is handled by the branches below,
                        // so there is no division by zero here.
                        factor1 = leftOrBottomSidePixelRequirment != 0 ? referenceDimension / leftOrBottomSidePixelRequirment : 0;
                        factor2 = rightOrTopSidePixelRequirment != 0 ? referenceDimension / Math.Abs(referenceDimension - rightOrTopSidePixelRequirment) : 0;

                        if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment != 0)
                        {
                            // This solves for a range in which the old minimum lies the left
                            // margin in from the slot edge and the old maximum lies the right
                            // margin in from the other edge.
                            minimum = ((factor1 * modifiedAxisMinMax.MinimumValue) - (factor2 * modifiedAxisMinMax.MaximumValue)) / (factor1 - factor2);
                            maximum = (factor2 * modifiedAxisMinMax.MaximumValue) - ((factor2 - 1) * minimum);
                        }
                        else if (leftOrBottomSidePixelRequirment == 0 && rightOrTopSidePixelRequirment != 0)
                        {
                            // Right margin only. For example, with a slot of 100 px, a range of
                            // 0..10 and a right margin of 10 px, factor2 is 100/90 and the maximum
                            // becomes 11.11, which puts 10 at 90 px.
                            minimum = modifiedAxisMinMax.MinimumValue;
                            maximum = (factor2 * modifiedAxisMinMax.MaximumValue) - ((factor2 - 1) * minimum);
                        }
                        else if (leftOrBottomSidePixelRequirment != 0 && rightOrTopSidePixelRequirment == 0)
                        {
                            // Left margin only. For example, with a slot of 100 px, a range of
                            // 0..10 and a left margin of 10 px, factor1 is 10 and the minimum
                            // becomes -10/9, about -1.11, which puts 0 at 10 px.
                            maximum = modifiedAxisMinMax.MaximumValue;
                            minimum = ((factor1 * modifiedAxisMinMax.MinimumValue) - maximum) / (factor1 - 1);
                        }
                        else
                        {
                            minimum = modifiedAxisMinMax.MinimumValue;
                            maximum = modifiedAxisMinMax.MaximumValue;
                        }

                        modifiedAxisMinMax = new PointMinMax(minimum, maximum);
                    }

                    return modifiedAxisMinMax;
                }
                else
                {
                    ///Not Applicable for y-axis
                    return modifiedAxisMinMax;
                }
            }

            LoggerProvider.Logger.Error("Category not defined : SetCategoryAutoScale : GetUpdatedAxisMinMaxForExtraGeometrySize");
            throw new ArgumentException("category not defined");
        }

        /// <summary>
        /// Return avaiable size for axis strategy.
        /// </summary>
        /// <param name="category">The name of the category to return available space for axis strategy.</param>
        /// <returns>Retruns Non category avaiablities of length</returns>
        internal override double GetAvailabelSpace(string category)
        {
            // This returns pixels per axis unit along the axis direction. For example, a width of
            // 1000 with an axis of 0..4 gives 250 per slot.
            if (this.SelectedAxisType == AxisType.X)
            {
                return DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            }
            else
            {
                return DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            }
        }

        /// <summary>
        /// Get Major Ticks for CategoryAxis.
        /// </summary>
        /// <param name="placementLevelLocation">left / right for x and for y axis left, center, right</param>
        /// <param name="position">either up / down for X-Axis ; left and righ for y-axis</param>
        /// <returns>retruns list of ticks interms of tick class</returns>
        protected internal override Tick GetMajorTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            double majorInterval = this.MajorTickStyle.Interval;
            Tick tick = TickFactory.CreateTick(placementLevelLocation, position, TickType.Major, LogicalAxisType.Category, majorInterval, this.MajorTickStyle.TickLabelPrecision);

            //// Calculation of Major Tick values for respective Category
            double majorTickInterval = this.StepSize;
            // A configured interval greater than zero overrides the step size, which the min/max
            // update sets to one slot.
            if (majorInterval > 0)
            {
                majorTickInterval = majorInterval;
            }

            // The tick calculation receives the category count so that it can lay out one group
            // per category.
            this.ticksCountBetweenGrids = this.categories.Count;

            tick.Calculate(
                default(PointMinMax), 
                this.AxisMinMax, 
                this.MultiplyFactorForConversion, 
                majorTickInterval,
                this.ticksCountBetweenGrids,
                this.MajorTickLabel,
                this.AxisTickLabelTextPosition,
                this.MajorTickLabelStyle, 
                0, 
                true);

            return tick;
        }

        /// <summary>
        /// Get Minor Ticks for CategoryAxis.
        /// </summary>
        /// <param name="placementLevelLocation">left / right for x and for y axis left, center, right</param>
        /// <param name="position">either up / down for X-Axis ; left and righ for y-axis</param>
        /// <returns>retruns list of ticks interms of tick class</returns>
        protected internal override Tick GetMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            ////Minor Tick intiallization based on configuration provided.
            double minorInterval = this.MinorTickStyle.Interval;
            Tick tick = TickFactory.CreateTick(placementLevelLocation, position, TickType.Minor, LogicalAxisType.Category, minorInterval, this.MinorTickStyle.TickLabelPrecision);

            //// Calculation of Minor Tick values for respective Category
            double minorTickInterval = this.StepSize;
            if (minorInterval > 0)
            {
                minorTickInterval = minorInterval;
            }

            this.ticksCountBetweenGrids = this.categories.Count;

            tick.Calculate(
                default(PointMinMax), 
                this.AxisMinMax, 
                this.MultiplyFactorForConversion, 
                minorTickInterval, 
                this.ticksCountBetweenGrids,
                this.MinorTickLabel, 
                this.AxisTickLabelTextPosition,
                this.MinorTickLabelStyle, 
                0, 
                true);

            return tick;
        }

        /// <summary>
        /// Get All ticks of major and minor.
        /// </summary>
        /// <param name="placementLevelLocation">left / right for x and for y axis left, center, right</param>
        /// <param name="position">either up / down for X-Axis ; left and righ for y-axis</param>
        /// <returns>retruns list of ticks interms of tick class</returns>
        protected internal override List<Tick> GetAllTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            Tick majorTick, minorTick;

            // The major ticks are computed before the minor ones. Both calls overwrite
            // ticksCountBetweenGrids with the same category count.
            majorTick = this.GetMajorTicks(placementLevelLocation, position);

            minorTick = this.GetMinorTick(placementLevelLocation, position);

            return new List<Tick>() {majorTick, minorTick};
        }

        /// <summary>
        /// Sets the axis min max values without validating.
        /// </summary>
        /// <param name="minMax">provided axis min max values.</param>
        public override void SetAxisMinMax(PointMinMax minMax)
        {
            // Before a drawing handler is attached, the call is ignored.
            if (this.DrawingHandler == null)
            {
                return;
            }

            // A manual range is ignored while the axis auto scales or the chart is zoomed. An
            // invalid range throws from ValidateAxisMinMax rather than returning false.
            if (!this.ValidateAxisMinMax(minMax) || this.AxisAutoScale || this.ChartObj.IsChartZoomed)
            {
                return;
            }

            this.AxisMinMax = minMax;
        }

        /// <summary>
        /// Gets the Relative axis minimum maximum value in ZoomMode
        /// </summary>
        /// <param name="requiredAxisfullMinMax">The value of minimum and maximum values of point cordinates</param>
        /// <param name="isUpdateAxisMinMax">Update the axis mix and max value based on previous zoom state</param>
        internal override void GetRelativeAxisMinMaxValueInZoomMode(PointMinMax requiredAxisfullMinMax, bool isUpdateAxisMinMax)
        {
            //// No need to implement for CategoryAxis
        }

        /// <summary>
        /// Updates the axis min max values as per category type.
        /// </summary>
        /// <param name="considerBackCanvasSize">check wheher configuration based on BackCanvaSize</param>
        /// <returns>returns true if minmax is updated else return false</returns>
        internal override bool UpdateAxisMinMaxValues(bool considerBackCanvasSize = false)
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                return this.UpdateAxisMinMaxForXAxis();
            }
            else
            {
                return this.UpdateAxisMinMaxForYAxis();
            }
        }

        /// <summary>
        /// Validates the axis min max values with valid range values as category based.
        /// </summary>
        /// <param name="minMax">point minimum and maximum value</param>
        /// <returns>returns true if updation of minmax happens else false</returns>
        /// <exception cref="InvalidMinMaxValueException">In InvalidMinMaxValuge exception message</exception>
        internal override bool ValidateAxisMinMax(PointMinMax minMax)
        {
            // A minimum equal to the maximum is also rejected, because a zero span would make the
            // multiply factors divide by zero.
            if (minMax.MinimumValue >= minMax.MaximumValue)
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidMinMaxValueException(minMax);
            }

            if (!this.IsValid(minMax.MinimumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(CategoryAxis), minMax.MinimumValue, ChartMessageStrings.INVALID_SCALE_VALUE);
            }

            if (!this.IsValid(minMax.MaximumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(CategoryAxis), minMax.MaximumValue, ChartMessageStrings.INVALID_SCALE_VALUE);
            }

            return true;
        }

        /// <summary>
        /// Checks New MinMax variable to validate minimum and maximum value.
        /// </summary>
        /// <param name="newMinMax">new minimum and maximum values.</param>
        /// <returns>returns true if minimum value required updation else returns false</returns>
        internal override bool IsUpdateRequired(PointMinMax newMinMax)
        {
            // No update is needed only when the new range lies fully within the current axis
            // range. Touching an edge counts as inside.
            if (newMinMax.MinimumValue >= this.AxisMinMax.MinimumValue)
            {
                if (newMinMax.MaximumValue <= this.AxisMinMax.MaximumValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the Multiplier factor to convert real values to DPI mode.
        /// </summary>
        internal override void UpdateMultiplyFactor()
        {
            // Both factors are pixels per slot. Each category's factor then divides that by the
            // span of the category's own value range. For example, with a width of 1000, an axis
            // of 0..4 and a category range of 0..10, the category factor is 250 / 10 = 25 px per
            // unit.
            double xAxisMultFactor = DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            double yAxisMultFactor = DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);

            foreach (KeyValuePair<string, CategoryDetail> category in this.categories)
            {
                if (this.SelectedAxisType == AxisType.X)
                {
                    // The category axis range must already have a nonzero span. The update passes
                    // ensure this before calling.
                    category.Value.MultiplyFactor = xAxisMultFactor / (category.Value.CategoryAxisMinMax.MaximumValue - category.Value.CategoryAxisMinMax.MinimumValue);
                }
                else
                {
                    category.Value.MultiplyFactor = yAxisMultFactor / (category.Value.CategoryAxisMinMax.MaximumValue - category.Value.CategoryAxisMinMax.MinimumValue);
                }
            }

            if (this.SelectedAxisType == AxisType.X)
            {
                // This is the factor for slot positions, which ConvertToDpiValue and the tick
                // calculation use.
                this.MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            }
            else
            {
                this.MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            }
        }

        /// <summary>
        /// Converts the source value to real mode.
        /// </summary>
        /// <param name="source">provided source value</param>
        /// <returns>returns source value</returns>
        internal override double ConvertTo(double source)
        {
            return source;
        }

        /// <summary>
        /// Converts the source value to DPI mode.
        /// </summary>
        /// <param name="source">provided souce value</param>
        /// <returns>returns source dpi value</returns>
        internal override double ConvertToDpiValue(double source)
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                // X grows to the right: the axis minimum maps to 0 px. For example, with 250 px
                // per slot and an axis of 0..4, position 2 maps to 500 px.
                source = (source - this.AxisMinMax.MinimumValue) * this.MultiplyFactorForConversion;
                return source;
            }

            // Y is flipped because screen coordinates grow downwards, so the axis minimum maps to
            // the full reference height.
            source = DrawingHandler.FrontCanvasReferenceHeight - ((source - this.AxisMinMax.MinimumValue) * this.MultiplyFactorForConversion);
            return source;
        }

        /// <summary>
        /// Converts the source value to DPI mode.
        /// </summary>
        /// <param name="sourceList">provided source value</param>
        /// <returns>returns source dpi value</returns>
        internal override List<double> ConvertToDpiValue(List<double> sourceList)
        {
            List<double> list = new List<double>();
            // The height and minimum are read once, and each value uses the same mapping as the
            // single-value overload.
            double height = DrawingHandler.FrontCanvasReferenceHeight;
            double axisMinMax = this.AxisMinMax.MinimumValue;

            foreach (double source in sourceList)
            {
                if (this.SelectedAxisType == AxisType.X)
                {
                    list.Add((source - axisMinMax) * this.MultiplyFactorForConversion);
                }
                else
                {
                    list.Add(height - ((source - axisMinMax) * this.MultiplyFactorForConversion));
                }
            }

            return list;
        }

        /// <summary>
        /// Converts the source value to real mode.
        /// </summary>
        /// <param name="source">provided source value</param>
        /// <returns>returns source value</returns>
        internal override double ConvertDPItoRealValue(double source)
        {
            if (this.SelectedAxisType == AxisType.X)
            {
                // This is the inverse of ConvertToDpiValue. For example, 500 px at 250 px per slot
                // with minimum 0 gives 2.
                source = (source / this.MultiplyFactorForConversion) + this.AxisMinMax.MinimumValue;
                return source;
            }

            source = ((DrawingHandler.FrontCanvasReferenceHeight - source) / this.MultiplyFactorForConversion) + this.AxisMinMax.MinimumValue;
            return source;
        }

        /// <summary>
        /// Converts the source value to real mode.
        /// </summary>
        /// <param name="source">provided source value</param>
        /// <param name="multFact">provided multiplier value</param>
        /// <param name="axisMin">provided min axis value</param>
        /// <returns>returns source value</returns>
        internal override double ConvertDPItoRealValue(double source, double multFact, double axisMin)
        {
            // The same inverse as above, but with a caller-supplied factor and minimum, for
            // converting against a previous scale.
            if (this.SelectedAxisType == AxisType.X)
            {
                source = (source / multFact) + axisMin;
                return source;
            }

            source = ((DrawingHandler.FrontCanvasReferenceHeight - source) / multFact) + axisMin;
            return source;
        }

        /// <summary>
        /// Converts the given source value as per Category
        /// </summary>
        /// <param name="source">provided  source value</param>
        /// <param name="category">provided category</param>
        /// <returns>Returns converted value</returns>
        internal override double ConvertTo(double source, string category)
        {
            return source;
        }

        /// <summary>
        /// Converts the Source Value to DPI Value for particular category
        /// </summary>
        /// <param name="source">source value</param>
        /// <param name="category">category to which source belongs</param>
        /// <returns>returns converted dpi value </returns>
        /// <exception cref="System.ArgumentException">In Argument exception message</exception>
        internal override double ConvertToDpiValue(double source, string category)
        {
            double xAxisMultFactor = DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            double yAxisMultFactor = DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);


            // The slot index is the number of entries enumerated before this key. A category's
            // position therefore follows the dictionary's enumeration order, and removing a
            // category shifts the slots after it.
            if (this.categories.ContainsKey(category))
            {
                int count = this.categories.TakeWhile(tmpCategory => tmpCategory.Key != category).Count();
                CategoryDetail detail = this.categories[category];

                if (this.SelectedAxisType == AxisType.X)
                {
                    // The slot's left edge is added to the value's offset inside the slot. For
                    // example, with 250 px per slot, an axis of 0..4, slot 2, a category range of
                    // 0..10 and a factor of 25, the value 4 maps to 500 + 100 = 600 px.
                    source = (xAxisMultFactor * (count - this.AxisMinMax.MinimumValue)) + ((source - detail.CategoryAxisMinMax.MinimumValue) * detail.MultiplyFactor);
                    return source;
                }

                // The Y result is flipped like the slot mapping, so larger values within the
                // category are drawn higher.
                source = DrawingHandler.FrontCanvasReferenceHeight -
                                  ((yAxisMultFactor * (count - this.AxisMinMax.MinimumValue)) +
                                  ((source - detail.CategoryAxisMinMax.MinimumValue) * detail.MultiplyFactor));
                return source;
            }

            LoggerProvider.Logger.Error("category not defined : ConvertToDpiValue");
            throw new ArgumentException("category not defined");
        }

        /// <summary>
        /// Converts the Source DPI Value to real mode for particular category
        /// </summary>
        /// <param name="source">source dpi value</param>
        /// <param name="category">category to which source belongs</param>
        /// <returns>returns converted real value </returns>
        /// <exception cref="System.ArgumentException">In Argument exception message</exception>
        internal override double ConvertDPItoRealValue(double source, string category)
        {
            double xAxisMultFactor = DrawingHandler.FrontCanvasReferenceWidth / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);
            double yAxisMultFactor = DrawingHandler.FrontCanvasReferenceHeight / (this.AxisMinMax.MaximumValue - this.AxisMinMax.MinimumValue);

            if (this.categories.ContainsKey(category))
            {
                // The slot index must be found the same way as in ConvertToDpiValue for the round
                // trip to hold.
                int count = this.categories.TakeWhile(key => key.Key != category).Count();
                CategoryDetail detail = this.categories[category];

                if (this.SelectedAxisType == AxisType.X)
                {
                    // The slot offset is shifted by the axis minimum, as in ConvertToDpiValue.
                    source = ((source - (xAxisMultFactor * (count - this.AxisMinMax.MinimumValue))) / detail.MultiplyFactor) + detail.CategoryAxisMinMax.MinimumValue;
                    return source;
                }

                source = ((DrawingHandler.FrontCanvasReferenceHeight - source - (yAxisMultFactor * (count - this.AxisMinMax.MinimumValue))) / detail.MultiplyFactor) +
                            detail.CategoryAxisMinMax.MinimumValue;
                return source;
            }
            LoggerProvider.Logger.Error("category not defined : ConvertDPItoRealValue");
            throw new ArgumentException("category not defined");
        }
        #endregion internal methods

        /// <summary>
        /// Method that adds default category to dictionary
        /// </summary>
        private void AddDefaultCategory()
        {
            // The empty name is the marker that AddCategory uses to recognise and drop this
            // placeholder.
            this.categories.Add("Default", new CategoryDetail(string.Empty));
        }

        /// <summary>
        /// Updates the Axis min max values for X Axis
        /// </summary>
        /// <returns>returns true if is there is change in minmax else returns false</returns>
        private bool UpdateAxisMinMaxForXAxis()
        {
            // The X axis does not measure labels: the width is reset and stays 0, and labels are
            // kept inside the boundary.
            this.MaxAxisLabelWidth = 0;
            this.StepSize = 1;
            this.CanLabelCanGoOutsideBoundary = false;

            PointMinMax matchingPointMinMax;
            bool modified = false;

            // Without zoom, auto scale shows every slot (0 to the count). Zoom, or a manual range,
            // is snapped outward to whole slots within 0 to the count.
            if (this.AxisAutoScale || this.AxisZoomMode)
            {
                matchingPointMinMax = this.AxisZoomMode ? this.GetNearestMinMaxValues(this.AxisMinMax) : new PointMinMax(0, this.categories.Count);
            }
            else
            {
                matchingPointMinMax = this.GetNearestMinMaxValues(this.AxisMinMax);
            }

            if (matchingPointMinMax != this.AxisMinMax)
            {
                modified = true;
            }

            this.AxisMinMax = matchingPointMinMax;

            foreach (KeyValuePair<string, CategoryDetail> category in this.categories)
            {
                PointMinMax minMax = category.Value.CategoryGlobalMinMax;

                // An auto-scaled category with no data falls back to 0..1, so its span is never
                // zero.
                if (category.Value.IsAutoScale)
                {
                    if (minMax.MinimumValue > minMax.MaximumValue)
                    {
                        matchingPointMinMax.MinimumValue = 0;
                        matchingPointMinMax.MaximumValue = 1;
                        modified = true;
                    }
                    else if (minMax.MinimumValue == minMax.MaximumValue)
                    {
                        if (minMax.MinimumValue == 0)
                        {
                            matchingPointMinMax.MinimumValue = 0;
                            matchingPointMinMax.MaximumValue = 1;
                        }
                        else
                        {
                            // A single value v becomes v-|v|..v+|v|. For example, 5 becomes 0..10
                            // and -5 becomes -10..0. Zero is handled above because this would give
                            // a zero span.
                            matchingPointMinMax.MinimumValue = minMax.MinimumValue - Math.Abs(minMax.MinimumValue);
                            matchingPointMinMax.MaximumValue = minMax.MinimumValue + Math.Abs(minMax.MinimumValue);
                        }

                        modified = true;
                    }
                    else
                    {
                        // A real spread is padded by 5% on each side. For example, 10..20 becomes
                        // 9.5..20.5.
                        matchingPointMinMax = this.GetRoundValue(minMax);
                        if (category.Value.CategoryAxisMinMax != matchingPointMinMax)
                        {
                            modified = true;
                        }
                    }

                    category.Value.CategoryAxisMinMax = matchingPointMinMax;
                }
                else
                {
                    // A fixed-scale category keeps its set range unless it has no data or a single
                    // value, in which case it falls back to 0..1. It is always reported as
                    // modified.
                    if (minMax.MinimumValue > minMax.MaximumValue || minMax.MinimumValue == minMax.MaximumValue)
                    {
                        matchingPointMinMax.MinimumValue = 0;
                        matchingPointMinMax.MaximumValue = 1;
                        category.Value.CategoryAxisMinMax = matchingPointMinMax;
                    }
                    modified = true;      
                }
            }

            // The multiply factors depend on the ranges just set, so they must be recomputed last.
            this.UpdateMultiplyFactor();
            return modified;
        }

        /// <summary>
        /// Updates the Axis min max values for Y Axis
        /// </summary>
        /// <returns>returns true if is there is change in minmax else returns false</returns>
        private bool UpdateAxisMinMaxForYAxis()
        {
            // The label width is rebuilt from zero in the loop below, so a removed long label
            // stops affecting the layout.
            this.MaxAxisLabelWidth = 0;
            this.StepSize = 1;

            PointMinMax matchingPointMinMax;
            bool modified = false;

            // This uses the same whole-slot snapping as the X axis.
            if (this.AxisAutoScale || this.AxisZoomMode)
            {
                matchingPointMinMax = this.AxisZoomMode ? this.GetNearestMinMaxValues(this.AxisMinMax) : new PointMinMax(0, this.categories.Count);
            }
            else
            {
                matchingPointMinMax = this.GetNearestMinMaxValues(this.AxisMinMax);
            }

            if (matchingPointMinMax != this.AxisMinMax)
            {
                modified = true;
            }

            this.AxisMinMax = matchingPointMinMax;

            foreach (KeyValuePair<string, CategoryDetail> category in this.categories)
            {
                PointMinMax minMax = category.Value.CategoryGlobalMinMax;

                // The per-category range rules are the same as for the X axis.
                if (category.Value.IsAutoScale)
                {
                    if (minMax.MinimumValue > minMax.MaximumValue)
                    {
                        matchingPointMinMax.MinimumValue = 0;
                        matchingPointMinMax.MaximumValue = 1;
                        modified = true;
                    }
                    else if (minMax.MinimumValue == minMax.MaximumValue)
                    {
                        if (minMax.MinimumValue == 0)
                        {
                            matchingPointMinMax.MinimumValue = 0;
                            matchingPointMinMax.MaximumValue = 1;
                        }
                        else
                        {
                            matchingPointMinMax.MinimumValue = minMax.MinimumValue - Math.Abs(minMax.MinimumValue);
                            matchingPointMinMax.MaximumValue = minMax.MinimumValue + Math.Abs(minMax.MinimumValue);
                        }

                        modified = true;
                    }
                    else
                    {
                        matchingPointMinMax = this.GetRoundValue(minMax);
                        if (category.Value.CategoryAxisMinMax != matchingPointMinMax)
                        {
                            modified = true;
                        }
                    }

                    category.Value.CategoryAxisMinMax = matchingPointMinMax;
                }
                else
                {
                    if (minMax.MinimumValue > minMax.MaximumValue || minMax.MinimumValue == minMax.MaximumValue)
                    {
                        matchingPointMinMax.MinimumValue = 0;
                        matchingPointMinMax.MaximumValue = 1;
                        category.Value.CategoryAxisMinMax = matchingPointMinMax;
                    }
                    modified = true;
                }

                // The widest category name, measured in Verdana at the axis font size, sets the
                // label width used for layout. The custom tick label is not measured.
                FormattedText formattedText = new FormattedText(
                                category.Value.CategoryName, 
                                System.Globalization.CultureInfo.CurrentCulture, 
                                System.Windows.FlowDirection.LeftToRight, 
                                new Typeface("Verdana"), 
                                this.AxisFontSize, 
                                Brushes.Black);
                this.MaxAxisLabelWidth = Math.Max(formattedText.Width, this.MaxAxisLabelWidth);
            }

            // This runs after all ranges are set because the factors divide by their spans.
            this.UpdateMultiplyFactor();
            return modified;
        }

        /// <summary>
        /// Gets the Round floor and ceiling of the value 
        /// </summary>
        /// <param name="minMax">provides min max value</param>
        /// <returns>returns calculated nearnest value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private PointMinMax GetRoundValue(PointMinMax minMax)
        {
            PointMinMax modifiedMinMax = new PointMinMax(minMax);

            double differnece = Math.Abs(minMax.MaximumValue - minMax.MinimumValue);

            // A zero span is returned unpadded. The callers handle equal ends before calling, so
            // this is a guard only.
            if (differnece != 0)
            {
                modifiedMinMax.MinimumValue = minMax.MinimumValue - (0.05 * differnece);
                modifiedMinMax.MaximumValue = minMax.MaximumValue + (0.05 * differnece);
            }

            return modifiedMinMax;
        }

        /// <summary>
        /// Method to get nearest Min and Max values
        /// </summary>
        /// <param name="minMax">provides min max value</param>
        /// <returns>returns calculated nearnest value</returns>
        private PointMinMax GetNearestMinMaxValues(PointMinMax minMax)
        {
            // An empty or inverted range collapses to the first slot.
            if (minMax.MinimumValue >= minMax.MaximumValue)
            {
                return new PointMinMax(0, 1);
            }

            // A negative maximum becomes 1 rather than 0, so the range keeps a nonzero span.
            if (minMax.MinimumValue < 0)
            {
                minMax.MinimumValue = 0;
            }

            if (minMax.MaximumValue < 0)
            {
                minMax.MaximumValue = 1;
            }

            // The ends are snapped outward to slot boundaries and clamped to 0..count. For
            // example, 0.4..2.6 with 3 categories gives 0..3.
            minMax.MinimumValue = this.GetNearestMinimumValue(minMax.MinimumValue);
            minMax.MaximumValue = this.GetNearestMaximumValue(minMax.MaximumValue);
            
            return minMax;
        }

        /// <summary>
        /// Method to get nearest Minimum axis Value
        /// </summary>
        /// <param name="source">provided axis value</param>
        /// <returns>returns floored value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private double GetNearestMinimumValue(double source)
        {
            return Math.Max(Math.Floor(source), 0);
        }
    
        /// <summary>
        /// Method to get nearest Maximum Axis Value
        /// </summary>
        /// <param name="source">provided axis value</param>
        /// <returns>returns ceil value</returns>
        private double GetNearestMaximumValue(double source)
        {
            // Clamping to the count keeps the range within the existing slots. With no categories
            // this would give 0, but the placeholder prevents that.
            return Math.Min(Math.Ceiling(source), this.categories.Count);
        }
    }
}
