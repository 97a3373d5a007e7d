/*
 * Computes minor ticks for a logarithmic axis. For each whole decade in the range, it produces ten
 * values at 1 to 10 times that decade's start. It places them by log10 distance from the axis
 * minimum and keeps only those in the drawing region, as major ticks do. The spacing always comes
 * from LogBase; stepSize only decides whether any ticks are produced.
 */
using System;
using System.Windows;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart.TickControl
{
    public class LogMinorTick : Tick
    {
        private bool disposed;
        private const double LogBase = 10;

        public LogMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// The same as log10, since Math.Log10(10) is 1.
        /// </summary>
        private static double ConvertTo(double source)
        {
            return Math.Log10(source) / Math.Log10(LogBase);
        }

        public override void Calculate(PointMinMax calculatedMinMax, PointMinMax axisMinMax, double multiplyFactor, double stepSize, int ticksCountBetweenGrids, string axisLabel, AxisTickLabelPositionEnum axisTickLabelTextPosition, LabelStyle labelStyle, int factor = 0, bool isZoomedInAutoMode = true)
        {
            if (stepSize <= 0) return;

            // This counts whole decades in the range. For example, min 1 and max 100 give floor(2
            // / 1) = 2. Convert.ToInt32 throws OverflowException when the ratio is infinite or
            // NaN, such as with a zero minimum.
            int stepCountInEachPowMajorTick = Convert.ToInt32(Math.Floor(ConvertTo(calculatedMinMax.MaximumValue / calculatedMinMax.MinimumValue) / ConvertTo(LogBase)));
            // A range shorter than one decade still gets one decade of ticks.
            stepCountInEachPowMajorTick = Math.Max(stepCountInEachPowMajorTick, 1);

            for (int majorStep = 0; majorStep < stepCountInEachPowMajorTick; majorStep++)
            {
                for (int stepIndex = 0; stepIndex < LogBase; stepIndex++)
                {
                    // With min 1, decade 0 gives 1 to 10 and decade 1 gives 10 to 100. A value at
                    // a decade boundary, such as 10, is produced by both decades.
                    double tickValue = calculatedMinMax.MinimumValue * Math.Pow(LogBase, majorStep) * (1 + stepIndex);

                    Point screenLocation = new Point();

                    switch (Position)
                    {
                        case PlacementPosition.Left:
                            // The position math matches LogMajorTick. Left and Right measure up
                            // from the bottom edge, and Bottom and Top measure right from the left
                            // edge.
                            screenLocation = new Point(PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.BottomLeft.Y - ((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor));
                            break;
                        case PlacementPosition.Right:
                            screenLocation = new Point(PlacementLevelLocation.TopRight.X, PlacementLevelLocation.BottomLeft.Y - ((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor));
                            break;
                        case PlacementPosition.Bottom:
                            screenLocation = new Point((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor + PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.BottomLeft.Y);
                            break;
                        case PlacementPosition.Top:
                            screenLocation = new Point((ConvertTo(tickValue) - ConvertTo(axisMinMax.MinimumValue)) * multiplyFactor + PlacementLevelLocation.BottomLeft.X, PlacementLevelLocation.TopRight.Y);
                            break;
                    }

                    string labelString = CurveUtility.GetFormattedLabel(tickValue, PRECISION);
                    string labelText = GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, labelString);


                    TickItem tick = new TickItem(tickValue, labelText, screenLocation, TickType.Minor, LogicalAxisType.Log);

                    // Values above the range are not filtered by value. IsTickInDrawingRegion
                    // alone decides which ticks are kept.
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
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clearing happens once, and base.Dispose runs on every call through the finally block.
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
