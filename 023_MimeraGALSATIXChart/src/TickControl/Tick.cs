namespace Mimera.GALSATIX.Chart.TickControl
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Mimera.GALSATIX.Chart.PointLabels;
    using Mimera.GALSATIX.Chart.Utility;

    /// <summary>
    /// This abstract class that represents a behaviour for drawing Ticks on a chart axes
    /// </summary>
    public abstract class Tick : IDisposable
    {
        /// <summary>
        /// Holds ticks collection required for displaying on axis
        /// </summary>
        internal readonly IList<TickItem> LstTicks = null;

        /// <summary>
        /// This variable holds the placmentLevelLocation of all four edges of a Grid region
        /// </summary>
        protected BackCanvasDrawingLevelLocation PlacementLevelLocation;

        /// <summary>
        /// Holds the placementposition of labels
        /// </summary>
        protected PlacementPosition Position;

        /// <summary>
        /// Holds the interval between major Ticks
        /// </summary>
        private double interval;

        /// <summary>
        /// To check the disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Used to calculate the tick 
        /// </summary>
        /// <param name="calculatedMinMax">Min and max value</param>
        /// <param name="axisMinMax">Axis value</param>
        /// <param name="multiplyFactor">Value to multiply</param>
        /// <param name="stepSize">Size per step</param>
        /// <param name="ticksCountBetweenGrids">Number of Ticks count</param>
        /// <param name="axisLabel">Label in Axis</param>
        /// <param name="axisTickLabelTextPosition">Location</param>
        /// <param name="labelStyle">Label style to format the label</param>
        /// <param name="factor">To factor of the Minimum and maximum value</param>
        /// <param name="isZoomedInAutoMode">To ensure the zoomin Auto</param>
        public abstract void Calculate(
            PointMinMax calculatedMinMax,
            PointMinMax axisMinMax,
            double multiplyFactor,
            double stepSize,
            int ticksCountBetweenGrids,
            string axisLabel,
            AxisTickLabelPositionEnum axisTickLabelTextPosition,
            LabelStyle labelStyle,
            int factor = 0,
            bool isZoomedInAutoMode = true);

        /// <summary>
        /// This variable holds number of digits to be displayed after decimal point
        /// </summary>
        internal int PRECISION = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tick" /> class.
        /// </summary>
        /// <param name="placementLevelLocation">Placement Level Location</param>
        /// <param name="position">Position of the Tick</param>
        /// <param name="interval">Interval between Ticks</param>
        /// <param name="precision">Precision of the easl</param>
        protected Tick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, double interval, int precision)
        {
            // Subclasses read PlacementLevelLocation when placing ticks, so it must not be null
            // when Calculate runs.
            this.PlacementLevelLocation = placementLevelLocation;
            this.Position = position;
            this.interval = interval;
            this.PRECISION = precision;
            this.LstTicks = new List<TickItem>();
            // LargestString starts as one space so length comparisons work before any tick is
            // made.
            this.LargestString = " ";
        }

        /// <summary>
        /// gets list of ticks of this Axis
        /// </summary>
        public virtual IList<TickItem> Ticks
        {
            get
            {
                return this.LstTicks;
            }
        }

        /// <summary>
        /// Gets the Largest label text that this Axis can hold based on calcuted ticks
        /// <para> please note that this property value is not valid until Calculate() method is called. Used 
        /// primarily to calculate the Axis margin </para>
        /// </summary>
        internal string LargestString { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the interval on this Axis that Major ticks should be drawn
        /// </summary>
        public virtual double Interval
        {
            get
            {
                return this.interval;
            }

            set
            {
                // IntervalChanged is raised only on a real change; setting the same value does
                // nothing.
                if (this.interval != value)
                {
                    this.interval = value;
                    this.IntervalChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets precision of this Axis.
        /// <para> Precision (number of digits to be displayed after decimal) is used to display 
        /// double labels (e.g. 1.2, 809.23, 74.33) etc, lower value means than number of labels 
        /// displayed after decimal pointion will be less and vice-versa </para>
        /// </summary>
        public virtual int Precision
        {
            get
            {
                return this.PRECISION;
            }

            set
            {
                // Setting a new precision relabels existing ticks right away through
                // PrecisionChanged.
                if (this.PRECISION != value)
                {
                    this.PRECISION = value;
                    this.PrecisionChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this tick object is disposed
        /// </summary>
        protected bool Disposed
        {
            get
            {
                return this.disposed;
            }

            set
            {
                this.disposed = value;
            }
        }

        /// <summary>
        /// To dispose the tick object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To dispose the tick object
        /// </summary>
        /// <param name="disposing">True/False</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (this.Disposed)
                {
                    return;
                }

                if (disposing && this.LstTicks != null)
                {
                    this.LstTicks.Clear();
                }

                this.Disposed = true;
            }
        }

        /// <summary>
        /// Interval changed
        /// </summary>
        public virtual void IntervalChanged()
        {
        }

        /// <summary>
        /// Precision changed
        /// </summary>
        public virtual void PrecisionChanged()
        {
            // Labels are rebuilt from Value only, so axis prefix or suffix text added by
            // GetFormatedLabelText is not kept, and LargestString only grows.
            foreach (TickItem item in this.LstTicks)
            {
                item.Label = CurveUtility.GetFormattedLabel(item.Value, this.PRECISION);

                if (this.LargestString.Length < item.Label.Length)
                {
                    this.LargestString = item.Label;
                }
            }
        }

        /// <summary>
        /// To Get the formated label
        /// </summary>
        /// <param name="axisLabel">Label of Axis</param>
        /// <param name="axisTickLabelTextPosition">Location of the Label</param>
        /// <param name="label">Label</param>
        /// <returns>/// Returns the Formated Label</returns>
        protected virtual string GetFormatedLabelText(string axisLabel, AxisTickLabelPositionEnum axisTickLabelTextPosition, string label)
        {
            // A null axisLabel leaves the number label as it is; with Complete every tick shows
            // only the axis label.
            if (axisLabel != null)
            {
                switch (axisTickLabelTextPosition)
                {
                    case AxisTickLabelPositionEnum.Prefix:

                        label = axisLabel + label;
                        break;
                    case AxisTickLabelPositionEnum.Suffix:

                        label = label + axisLabel;
                        break;
                    case AxisTickLabelPositionEnum.Complete:

                        label = axisLabel;
                        break;
                    default:
                        break;
                }

                if (this.LargestString.Length < label.Length)
                {
                    this.LargestString = label;
                }
            }

            return label;
        }

        /// <summary>
        /// To ensure whether the tick is in the drawing region
        /// </summary>
        /// <param name="currPoint">Present point of the ticks</param>
        /// <param name="position">Position of the Tick</param>
        /// <param name="labelStyle">Label style to update the ticks</param>
        /// <returns>Returns true/false</returns>
        internal protected bool IsTickInDrawingRegion(Point currPoint, PlacementPosition position, LabelStyle labelStyle)
        {
            // definitely this is the last tick item at this point
            if (this.Ticks.Count >= 1)
            {
                // The width of the previous label plus two characters, measured as the letter M,
                // is the space a new tick needs; with a previous label of "10.5" the text is six M
                // characters.
                var text = string.Empty.PadRight(this.Ticks[this.Ticks.Count - 1].Label.Length + 2, 'M');

                var ft = LabelGeometry.GetFormattedText(new LabelStyle(labelStyle)
                {
                    Text = text
                });

                if (position == PlacementPosition.Bottom || position == PlacementPosition.Top)
                {
                    // Only horizontal axes are thinned; vertical axes always accept the tick.
                    if (currPoint.X - this.Ticks[this.Ticks.Count - 1].Location.X <= ft.Width)
                    {
                        return false;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }
    }
}
