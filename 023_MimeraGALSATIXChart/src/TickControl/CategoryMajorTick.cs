namespace Mimera.GALSATIX.Chart.TickControl
{
    using System;
    using System.Windows;

    /// <summary>
    ///  To represent the Category Major Tick System
    /// </summary>
    public class CategoryMajorTick : Tick
    {
        /// <summary>
        /// To check the disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryMajorTick" /> class.
        /// </summary>
        /// <param name="placementLevelLocation">The placement level location.</param>
        /// <param name="position">The position.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="precision">The precision.</param>
        public CategoryMajorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// Used to Calculate the majortick
        /// </summary>
        /// <param name="calculatedMinMax">Min and Max value</param>
        /// <param name="axisMinMax">Axis value</param>
        /// <param name="multiplyFactor">Value to multiply</param>
        /// <param name="stepSize">Size per step</param>
        /// <param name="ticksCountBetweenGrids">Number of Ticks count</param>
        /// <param name="axisLabel">Label in Axis</param>
        /// <param name="axisTickLabelTextPosition">Location</param>
        /// <param name="labelStyle">Label style to format the label</param>
        /// <param name="factor">To factor of the Minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To ensure the zoomin Auto</param>
        public override void Calculate(PointMinMax calculatedMinMax, PointMinMax axisMinMax, double multiplyFactor, double stepSize, int ticksCountBetweenGrids, string axisLabel, AxisTickLabelPositionEnum axisTickLabelTextPosition, LabelStyle labelStyle, int factor = 0, bool isZoomedInAutoMode = true)
        {
            if (stepSize <= 0)
            {
                return;
            }

            // The step count is rounded to the nearest integer, so a range of 10 with step 3 gives
            // 3 divisions, and 0 or less adds no ticks.
            var totalDivisions = Convert.ToInt32((axisMinMax.MaximumValue - axisMinMax.MinimumValue) / stepSize);

            if (totalDivisions > 0)
            {
                // Divisions plus one ticks are made so both ends get a tick; range 0..10 with step
                // 2 gives ticks at 0, 2, 4, 6, 8 and 10.
                for (int majorCount = 0; majorCount < totalDivisions + 1; majorCount++)
                {
                    double calculatedLocation = (stepSize * majorCount) + axisMinMax.MinimumValue;

                    Point presentPoint = new Point();
                    // Vertical axes grow upward from the bottom-left Y; horizontal axes grow
                    // rightward from the bottom-left X.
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

                    var label = Utility.CurveUtility.GetFormattedLabel(calculatedLocation, this.PRECISION);
                    var text = this.GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, label);

                    var item = new TickItem(calculatedLocation, text, presentPoint, TickType.Major, LogicalAxisType.Category);
                    // A tick is kept only when it lies far enough from the previous tick; this
                    // check reads LstTicks, so ticks must be added in increasing order.
                    if (this.IsTickInDrawingRegion(presentPoint, this.Position, labelStyle))
                    {
                        this.LstTicks.Add(item);
                        if (this.LargestString.Length < item.Label.Length)
                        {
                            this.LargestString = item.Label;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To Dispose the class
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
                // The guard and the flag are set under one lock so Dispose from two threads clears
                // the list only once.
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
                // Base Dispose always runs, even on an early return, so the base flag is also set.
                base.Dispose(disposing);
            }
        }
    }
}
