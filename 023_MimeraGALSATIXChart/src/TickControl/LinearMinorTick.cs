namespace Mimera.GALSATIX.Chart.TickControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Windows;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    /// This class holds the Linear Minor Tick functionality
    /// </summary>
    public class LinearMinorTick : Tick
    {
        /// <summary>
        /// Boolean value to determine whether minortick was disposed or not
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearMinorTick" /> class.
        /// </summary>
        /// <param name="placementLevelLocation">Placement Level Location</param>
        /// <param name="position">Axis position</param>
        /// <param name="interval">Interval between Minumum and Maximum</param>
        /// <param name="precision">Precision of the Tick</param>
        public LinearMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// Calculates the minor tick for given input location points
        /// </summary>
        /// <param name="calculatedMinMax">Minimum and Maximum available points</param>
        /// <param name="axisMinMax">Input field value from the user</param>
        /// <param name="multiplyFactor">Factor for multiplying for calculating the axis tick</param>
        /// <param name="stepSize">Distance between two axis lines</param>
        /// <param name="ticksCountBetweenGrids">Number of Tick count</param>
        /// <param name="axisLabel">Axis Label</param>
        /// <param name="axisTickLabelTextPosition">Horizontal Alignment of the Label</param>
        /// <param name="labelStyle">Label style to hold the formated label</param>
        /// <param name="factor">Factor for Range calculation of Minimum and Maximum value</param>
        /// <param name="isZoomedInAutoMode">To ensure whether the axis is Zoomedin</param>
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
            List<double> actualPositionLabel = new List<double>();
            List<double> tickValues = new List<double>();
            // Same precision loop as the major ticks, with minor positions between the grid lines.
            while (GetTickValues(calculatedMinMax, stepSize, ref paramPrecision, ticksCountBetweenGrids, ref actualPositionLabel, ref tickValues, factor, isZoomedInAutoMode))
            {
                paramPrecision++;
            }

            this.PRECISION = paramPrecision;

            for (int majorCount = 0; majorCount < actualPositionLabel.Count; majorCount++)
            {
                var actualCalculatedLocation = actualPositionLabel[majorCount];

                Point presentPoint = new Point();

                switch (this.Position)
                {
                    case PlacementPosition.Left:

                        presentPoint = new Point(
                                            PlacementLevelLocation.BottomLeft.X,
                                            PlacementLevelLocation.BottomLeft.Y - ((actualCalculatedLocation - axisMinMax.MinimumValue) * multiplyFactor));
                        break;
                    case PlacementPosition.Right:

                        presentPoint = new Point(
                                              PlacementLevelLocation.TopRight.X,
                                              PlacementLevelLocation.BottomLeft.Y - ((actualCalculatedLocation - axisMinMax.MinimumValue) * multiplyFactor));
                        break;
                    case PlacementPosition.Bottom:

                        presentPoint = new Point(
                            (actualCalculatedLocation - axisMinMax.MinimumValue) * multiplyFactor + PlacementLevelLocation.BottomLeft.X,
                             PlacementLevelLocation.BottomLeft.Y);
                        break;
                    case PlacementPosition.Top:

                        presentPoint = new Point(
                            (actualCalculatedLocation - axisMinMax.MinimumValue) * multiplyFactor + PlacementLevelLocation.BottomLeft.X,
                            PlacementLevelLocation.TopRight.Y);
                        break;
                }

                // Labels come from tickValues, filled in the same order as the positions, so index
                // majorCount matches.
                var label = tickValues[majorCount].ToString(CurveUtility.GetLabelFormat(tickValues[majorCount], paramPrecision), CultureInfo.InvariantCulture);
                var text = this.GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, label);

                var item = new TickItem(actualCalculatedLocation, text, presentPoint, TickType.Minor, LogicalAxisType.Linear);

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
            PointMinMax toReturn = calculatedMinMax;

            if ((calculatedMinMax.MaximumValue - calculatedMinMax.MinimumValue) > 0.009) // if diff is less than 0.009, worrant for zoom degeneration       
            {
                //// extend down
                int count = 1;
                double temp = 0 - (stepSize * count);

                while (true)
                {
                    if (calculatedMinMax.MinimumValue > temp)
                    {
                        toReturn.MinimumValue = temp;  
                        break;
                    }

                    count++;
                    temp = 0 - (stepSize * count);
                }

                count = 1;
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
        /// <param name="ticksCountBetweenGrids">Number of Tick count</param>
        /// <param name="lstActualPositions">read-write-list which holds actual tick positions</param>
        /// <param name="lstTickLabels">read-write- list which holds tick label positions</param>
        /// <param name="factor">To factor the minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To identify whether the axis is ZoomedIn</param>
        /// <returns>The Tick values with Axis minimum and Maximum values</returns>
        private static bool GetTickValues(
            PointMinMax calculatedMinMax,
            double stepSize,
            ref int paramPrecision,
            int ticksCountBetweenGrids,
            ref List<double> lstActualPositions,
            ref List<double> lstTickLabels,
            int factor,
            bool isZoomedInAutoMode)
        {
            int count = 0;

            lstActualPositions.Clear();
            lstTickLabels.Clear();

            // Fewer than one minor tick per grid leaves both lists empty and stops the precision
            // loop.
            if (ticksCountBetweenGrids < 1)
            {
                return false;
            }

            PointMinMax minMaxRange = GetDisplayableAxisMinMaxForTicks( // need to refer the calculated minmax to know if someone has set a two digit value as minimum value of an axis
                calculatedMinMax,
                factor,
                stepSize);

            double tickValue = 0;
            while (true)
            {
                // Break when Value is more than maximum value
                for (int i = 1; i < ticksCountBetweenGrids + 1; i++)
                {
                    // Each step is split into ticksCountBetweenGrids + 1 parts, skipping i = 0 so
                    // major positions are not repeated; with step 10 and 4 minors from 0 they are
                    // 2, 4, 6 and 8.
                    tickValue = (stepSize * count) + ((stepSize / (ticksCountBetweenGrids + 1)) * i) + minMaxRange.MinimumValue;
                    if (tickValue > calculatedMinMax.MaximumValue)
                    {
                        break;
                    }

                    if (tickValue >= calculatedMinMax.MinimumValue && tickValue <= calculatedMinMax.MaximumValue)
                    {
                        lstActualPositions.Add(tickValue);
                        lstTickLabels.Add(tickValue);
                    }
                }

                // The outer loop stops only after the inner loop has passed the data maximum.
                if (tickValue > calculatedMinMax.MaximumValue)
                {
                    break;
                }

                count++;
            }

            int roundingDigits = Math.Min(Math.Max(paramPrecision, 0), 15);
            int distinctCount = lstTickLabels.Select(v => Math.Round(v, roundingDigits)).Distinct().Count();
            if (distinctCount != lstTickLabels.Count && paramPrecision < 15)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// To dispose the class
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To dispose the object
        /// </summary>
        /// <param name="disposing">Is disposed or not</param>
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
    }
}
