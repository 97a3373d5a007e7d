namespace Mimera.GALSATIX.Chart.TickControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Windows;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    ///  This class is used to display the major tick in Linear manner
    /// </summary>
    public class LinearMajorTick : Tick
    {
        /// <summary>
        /// Used to dispose the tick
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearMajorTick" /> class.
        /// </summary>
        /// <param name="placementLevelLocation">Placement Level Location</param>
        /// <param name="position">Axis position</param>
        /// <param name="interval">Interval between Minumum and Maximum</param>
        /// <param name="precision">Precision of the field</param>
        public LinearMajorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// To Dispose the major tick
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To Dispose the tick
        /// </summary>
        /// <param name="disposing">True/False</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                lock (this)
                {
                    if (this.disposed)
                    {
                        return;
                    }

                    if (disposing && this.LstTicks != null)
                    {
                        this.LstTicks.Clear();
                    }

                    this.disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        ///  Used to calculate the major tick
        /// </summary>
        /// <param name="calculatedMinMax">Min and max value</param>
        /// <param name="axisMinMax">Axis value</param>
        /// <param name="multiplyFactor">Value to multiply</param>
        /// <param name="stepSize">Size per step</param>
        /// <param name="ticksCountBetweenGrids">Number of Ticks count in between the ticks</param>
        /// <param name="axisLabel">Label in Axis</param>
        /// <param name="axisTickLabelTextPosition">Location of the Label</param>
        /// <param name="labelStyle">Label style to hold the formated Label</param>
        /// <param name="factor">Factor for minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To ensure th zoomin status</param>
        public override void Calculate(
            PointMinMax calculatedMinMax,
            PointMinMax axisMinMax,
            double multiplyFactor,
            double stepSize,
            int ticksCountBetweenGrids,
            string axisLabel,
            AxisTickLabelPositionEnum axisTickLabelTextPosition,
            LabelStyle labelStyle,
            int factor,
            bool isZoomedInAutoMode)
        {
            this.LstTicks.Clear();
            if (stepSize <= 0)
            {
                return;
            }

            int paramPrecision = this.PRECISION;
            var actualPositionLabel = new List<double>();
            var tickValues = new List<double>();
            // Precision goes up until no two tick values repeat; each pass recomputes the lists
            // from the start.
            while (GetTickValues(calculatedMinMax, stepSize, ref paramPrecision, ref actualPositionLabel, ref tickValues, factor, isZoomedInAutoMode))
            {
                paramPrecision++;
            }

            // The raised precision is stored so later labels and PrecisionChanged use it.
            this.PRECISION = paramPrecision;

            foreach (var actualCalculatedLocation in actualPositionLabel)
            {
                var calculatedLocation = actualCalculatedLocation;

                Point presentPoint = new Point();

                switch (this.Position)
                {
                    case PlacementPosition.Left:

                        presentPoint = new Point(
                                            PlacementLevelLocation.BottomLeft.X,
                                            PlacementLevelLocation.BottomLeft.Y - ((calculatedLocation - axisMinMax.MinimumValue) * multiplyFactor));
                        break;
                    case PlacementPosition.Right:

                        presentPoint = new Point(
                                              PlacementLevelLocation.TopRight.X,
                                              PlacementLevelLocation.BottomLeft.Y - ((calculatedLocation - axisMinMax.MinimumValue) * multiplyFactor));
                        break;
                    case PlacementPosition.Bottom:

                        presentPoint = new Point(
                            (calculatedLocation - axisMinMax.MinimumValue) * multiplyFactor + PlacementLevelLocation.BottomLeft.X,
                             PlacementLevelLocation.BottomLeft.Y);
                        break;
                    case PlacementPosition.Top:

                        presentPoint = new Point(
                            (calculatedLocation - axisMinMax.MinimumValue) * multiplyFactor + PlacementLevelLocation.BottomLeft.X,
                            PlacementLevelLocation.TopRight.Y);
                        break;
                }

                // The label is formatted with the invariant culture so the decimal separator does
                // not depend on the user's locale.
                string label = actualCalculatedLocation.ToString(CurveUtility.GetLabelFormat(actualCalculatedLocation, paramPrecision), CultureInfo.InvariantCulture);
                string text = this.GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, label);

                TickItem item = new TickItem(calculatedLocation, text, presentPoint, TickType.Major, LogicalAxisType.Linear);

                this.LstTicks.Add(item);

                if (this.LargestString.Length < item.Label.Length)
                {
                    this.LargestString = item.Label;
                }
            }
        }

        /// <summary>
        /// This method will be used to get min - max range of axis which can be displayed. In this process, 
        /// current zoom out min max value may be expanded to one step extra so that ticks can be calculated
        /// </summary>
        /// <param name="calculatedMinMax">Calculated Data Min Max range</param>
        /// <param name="factor">to factor of the min max</param>
        /// <param name="stepSize">Step size of the given Min and max range</param>
        /// <returns>returns minmax range of axis displayed - it may be zoomin range or zoomout range + equalstepsize</returns>
        private static PointMinMax GetDisplayableAxisMinMaxForTicks(PointMinMax calculatedMinMax, int factor, double stepSize)
        {
            // PointMinMax is copied only when it is a value type; the returned range is used only
            // for its minimum.
            PointMinMax toReturn = calculatedMinMax;

            // For ranges of 0.009 or less the range is returned unchanged so ticks start at the
            // data minimum.
            if ((calculatedMinMax.MaximumValue - calculatedMinMax.MinimumValue) > 0.009) // if diff is less than 0.009, worrant for zoom degeneration       
            {
                //// extend down
                int count = 1;
                // The minimum becomes the first multiple of the step below zero that is under the
                // data minimum; with step 5 and minimum 3 the loop stops at -5.
                double temp = 0 - (stepSize * count);
                while (true)
                {
                    // The loop only ever lowers temp, so any positive minimum yields -step, and
                    // ticks still come from counting upward from there.
                    if (calculatedMinMax.MinimumValue > temp)
                    {
                        toReturn.MinimumValue = temp;             
                        break;
                    }

                    count++;
                    temp = 0 - (stepSize * count);
                }

                count = 1;
                // The maximum becomes the first positive multiple of the step above the data
                // maximum; with step 5 and maximum 12 that is 15.
                temp = 0 + (stepSize * count);
                while (true)
                {
                    if (calculatedMinMax.MaximumValue < temp)
                    {
                        toReturn.MaximumValue = temp; 
                        break;
                    }

                    count++;
                    temp = 0 + (stepSize * count);
                }

                return toReturn;
            }

            return calculatedMinMax;
        }

        /// <summary>
        /// This method gets tick values with actual and label values for ticks.
        /// <para>TickLabels will be expanded</para>
        /// </summary>
        /// <param name="calculatedMinMax">current zoomed in min-max of an axis</param>
        /// <param name="stepSize">current step size between axes ticks</param>
        /// <param name="paramPrecision">current precision value</param>
        /// <param name="lstActualPositions">read-write-list which holds actual tick positions</param>
        /// <param name="lstTickLabels">read-write- list which holds tick label positions</param>
        /// <param name="factor">To factor of the minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To Maintain the Zoomin status</param>
        /// <returns>returns true if ticks need to be called again since precision is higher than 0</returns>
        private static bool GetTickValues(
            PointMinMax calculatedMinMax,
            double stepSize,
            ref int paramPrecision,
            ref List<double> lstActualPositions,
            ref List<double> lstTickLabels,
            int factor,
            bool isZoomedInAutoMode)
        {
            int count = 0;

            lstActualPositions.Clear();
            lstTickLabels.Clear();

            PointMinMax minMaxRange = GetDisplayableAxisMinMaxForTicks( // need to refer the calculated minmax to know if someone has set a two digit value as minimum value of an axis
                calculatedMinMax,
                factor,
                stepSize);

            while (true)
            {
                // Ticks are multiples of the step from the extended minimum, so they line up with
                // zero; with min -5, step 5 and data 3..12 the kept ticks are 5 and 10.
                var currTickValue = minMaxRange.MinimumValue + (stepSize * count);
                if (currTickValue > calculatedMinMax.MaximumValue)
                {
                    break;
                }

                if (currTickValue >= calculatedMinMax.MinimumValue && currTickValue <= calculatedMinMax.MaximumValue)
                {
                    lstActualPositions.Add(currTickValue);
                    lstTickLabels.Add(currTickValue);
                }

                count++;
            }

            // Repeated labels make the caller raise the precision and try again, up to 15 digits.
            int labelPrecision = paramPrecision;
            int distinctCount = lstTickLabels.Select(v => v.ToString(CurveUtility.GetLabelFormat(v, labelPrecision), CultureInfo.InvariantCulture)).Distinct().Count();
            if (distinctCount != lstTickLabels.Count && paramPrecision < 15)
            {
                return true;
            }

            return false;
        }
    }
}
