namespace Mimera.GALSATIX.Chart.TickControl
{
    using System;
    using Mimera.GALSATIX.Chart.Utility;
    using System.Windows;

    /// <summary>
    /// A class to handle Small Incremental lines on the Chart Axis 
    /// </summary>
    public class CategoryMinorTick : Tick
    {
        /// <summary>
        /// To check the disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryMinorTick" /> class.
        /// </summary>
        /// <param name="placementLevelLocation">Placement Level Location</param>
        /// <param name="position">Position of the Tick Label</param>
        /// <param name="interval">Interval between Major Ticks</param>
        /// <param name="precision">Precision of the label</param>
        public CategoryMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
            : base(placementLevelLocation, position, interval, precision)
        {
        }

        /// <summary>
        /// To calculate the minortick
        /// </summary>
        /// <param name="calculatedMinMax">Min and max value</param>
        /// <param name="axisMinMax">Axis value</param>
        /// <param name="multiplyFactory">Value to multiply</param>
        /// <param name="stepSize">Size per step</param>
        /// <param name="ticksCountBetweenGrids">Number of Ticks count</param>
        /// <param name="axisLabel">Label in Axis</param>
        /// <param name="axisTickLabelTextPosition">Location of the Tick</param>
        /// <param name="labelStyle">Label style to format the label</param>
        /// <param name="factor">To factor of the minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To ensure the zoomin status</param>
        public override void Calculate(PointMinMax calculatedMinMax, PointMinMax axisMinMax, double multiplyFactory, double stepSize, int ticksCountBetweenGrids, string axisLabel, AxisTickLabelPositionEnum axisTickLabelTextPosition, LabelStyle labelStyle, int factor = 0, bool isZoomedInAutoMode = true)
        {
            // The list is cleared first so a repeat Calculate does not add to earlier ticks, also
            // when stepSize is rejected.
            this.LstTicks.Clear();
            if (stepSize <= 0)
            {
                return;
            }

            var totalDivisions = Convert.ToInt32((axisMinMax.MaximumValue - axisMinMax.MinimumValue) / stepSize);

            // Unlike the major ticks, a rounded-down count of zero adds nothing here.
            for (int majorCount = 0; majorCount < totalDivisions; majorCount++)
            {
                for (int tickCount = 0; tickCount < ticksCountBetweenGrids + 1; tickCount++)
                {
                    // Each step is split into ticksCountBetweenGrids + 1 parts; with step 10 and 4
                    // minors the ticks fall at 0, 2, 4, 6, 8 and so on, and index 0 is the major
                    // position itself.
                    double calculatedLocation = (stepSize * majorCount) + (stepSize / (ticksCountBetweenGrids + 1) * tickCount) + axisMinMax.MinimumValue;
                    // The range check drops points past the axis maximum that rounding of the
                    // division count can produce.
                    if (calculatedLocation <= axisMinMax.MaximumValue && calculatedLocation >= axisMinMax.MinimumValue)
                    {
                        Point presentPoint = new Point();

                        switch (this.Position)
                        {
                            case PlacementPosition.Left:

                                presentPoint = new Point(
                                                    PlacementLevelLocation.BottomLeft.X,
                                                    PlacementLevelLocation.BottomLeft.Y - ((calculatedLocation - axisMinMax.MinimumValue) * multiplyFactory));
                                break;
                            case PlacementPosition.Right:

                                presentPoint = new Point(
                                                      PlacementLevelLocation.TopRight.X,
                                                      PlacementLevelLocation.BottomLeft.Y - ((calculatedLocation - axisMinMax.MinimumValue) * multiplyFactory));
                                break;
                            case PlacementPosition.Bottom:

                                presentPoint = new Point(
                                    (calculatedLocation - axisMinMax.MinimumValue) * multiplyFactory + PlacementLevelLocation.BottomLeft.X,
                                     PlacementLevelLocation.BottomLeft.Y);
                                break;
                            case PlacementPosition.Top:

                                presentPoint = new Point(
                                    (calculatedLocation - axisMinMax.MinimumValue) * multiplyFactory + PlacementLevelLocation.BottomLeft.X,
                                    PlacementLevelLocation.TopRight.Y);
                                break;
                        }

                        var label = Utility.CurveUtility.GetFormattedLabel(calculatedLocation, this.PRECISION);
                        var text = this.GetFormatedLabelText(axisLabel, axisTickLabelTextPosition, label);

                        var item = new TickItem(calculatedLocation, text, presentPoint, TickType.Minor, LogicalAxisType.Category);

                        // This uses the same spacing check as the major ticks, so dense minor
                        // labels on horizontal axes are thinned.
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
        }

        /// <summary>
        /// To dispose the object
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
