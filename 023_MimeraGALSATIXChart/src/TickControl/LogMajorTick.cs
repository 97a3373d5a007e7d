/*
 * Computes major ticks for a logarithmic axis. Tick values run from the range minimum upward by
 * powers of stepSize. Each value's screen position is its log10 distance from the axis minimum,
 * scaled by multiplyFactor and measured from the placement corners. Each tick gets a formatted
 * label, and only ticks that pass IsTickInDrawingRegion are added to LstTicks, which also tracks
 * the longest label.
 */
using System;
using System.Windows;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart.TickControl
{
    public class LogMajorTick : Tick
    {
        private const double LogBase = 10;
        private bool disposed;

        public LogMajorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// Dividing by Math.Log10(10), which is 1, leaves log10 of the source. For example,
        /// ConvertTo(1000) is 3.
        /// </summary>
        private static double ConvertTo(double source)
        {
            return Math.Log10(source) / Math.Log10(LogBase);
        }

        public override void Calculate(PointMinMax calculatedMinMax, PointMinMax axisMinMax, double multiplyFactor, double stepSize, int ticksCountBetweenGrids, string axisLabel, AxisTickLabelPositionEnum axisTickLabelTextPosition, LabelStyle labelStyle, int factor = 0, bool isZoomedInAutoMode = true)
        {
            if (stepSize <= 0) return;

            // The count is the number of whole powers of stepSize in the ratio of the range ends. For
            // example, min 1, max 1000 and stepSize 10 give floor(3) = 3.
            double stepCount = Math.Floor(Math.Log10(calculatedMinMax.MaximumValue / calculatedMinMax.MinimumValue) / Math.Log10(stepSize));
            // This adds one when the floor falls a step short. For example, if the logarithm ratio
            // for min 1, max 1000 and step 10 evaluated to 2.9999, the floor would be 2, but 1 *
            // 10^3 <= 1000 lifts the count to 3. An exact count is unaffected, because 1 * 10^4 >
            // 1000.
            if (calculatedMinMax.MinimumValue * Math.Pow(stepSize, stepCount + 1) <= calculatedMinMax.MaximumValue) stepCount += 1;
            // NaN or infinite counts fail both comparisons and become 0. These arise from a zero
            // or negative minimum, or from stepSize 1.
            int stepCountInEachPowMajorTick = stepCount > 0 && stepCount < int.MaxValue ? (int)stepCount : 0;

            if (stepCountInEachPowMajorTick <= 0)
            {
                stepCountInEachPowMajorTick = 1;
            }
            else
            {
                // One tick is produced for each step plus the minimum itself, so a count of 3
                // gives 1, 10, 100 and 1000. A count of 0 gives only the minimum.
                stepCountInEachPowMajorTick += 1;
            }
            for (int stepIndex = 0; stepIndex < stepCountInEachPowMajorTick; stepIndex++)
            {
                double tickValue = calculatedMinMax.MinimumValue * Math.Pow(stepSize, stepIndex);

                Point screenLocation = new Point();

                switch (Position)
                {
                    case PlacementPosition.Left:
                        // With axis minimum 1, tick 100 and multiplyFactor 50, the offset is (2 -
                        // 0) * 50 = 100 units, measured upward from the bottom edge. A Position
                        // other than these four cases leaves the point at (0, 0).
                        screenLocation = new Point(PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.BottomLeft.Y - ((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor));
                        break;
                    case PlacementPosition.Right:
                        screenLocation = new Point(PlacementLevelLocation.TopRight.X, PlacementLevelLocation.BottomLeft.Y - ((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor));
                        break;
                    case PlacementPosition.Bottom:
                        screenLocation = new Point(((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor) + PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.BottomLeft.Y);
                        break;
                    case PlacementPosition.Top:
                        screenLocation = new Point(((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor) + PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.TopRight.Y);
                        break;
                }

                string labelString = CurveUtility.GetFormattedLabel(tickValue, PRECISION);
                string labelText = GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, labelString);

                TickItem tick = new TickItem(tickValue, labelText, screenLocation, TickType.Major, LogicalAxisType.Log);

                // Ticks outside the drawing region are dropped and do not count toward
                // LargestString.
                if (IsTickInDrawingRegion(screenLocation, Position, labelStyle))
                {
                    LstTicks.Add(tick);
                    if (LargestString.Length < tick.Label.Length)
                    {
                        LargestString = tick.Label;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Ticks are cleared only on the first disposing call. Because the return sits inside the
        /// try, base.Dispose still runs on every call, even after the first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                lock (this)
                {
                    if (disposed) return;

                    if (disposing)
                    {
                        if (LstTicks != null)
                        {
                            LstTicks.Clear();
                        }
                    }

                    disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
