namespace Mimera.GALSATIX.Chart.TickControl
{
    using System.Windows;

    /// <summary>
    /// This class holds information to draw a single tick in screen
    /// </summary>
    public class TickItem
    {
        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/>
        /// </summary>
        public TickItem() : this(string.Empty) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/>
        /// </summary>
        /// <param name="label">label of a tick</param>
        public TickItem(string label) : this(label, new Point()) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/> with specified label and location
        /// </summary>
        /// <param name="label">tick label</param>
        /// <param name="location">coordinates of a tick</param>
        public TickItem(string label, Point location) : this(label, location, TickType.Major) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/> with specified label, location and tick type
        /// </summary>
        /// <param name="label">label of a tick</param>
        /// <param name="location">coordinates of a tick</param>
        /// <param name="tickType">type of a tick (i.e. major or minor)</param>
        public TickItem(string label, Point location, TickType tickType) : this(label, location, tickType, LogicalAxisType.Linear) { }

        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/> with specified label, location, 
        /// tick type and logical axis type
        /// </summary>
        /// <param name="label">label of a tick</param>
        /// <param name="location">coordinats of a tick</param>
        /// <param name="tickType">type of a tick (i.e. major or minor)</param>
        /// <param name="axisType">logical type of an axis</param>
        public TickItem(string label, Point location, TickType tickType, LogicalAxisType axisType)
        {
            // Value keeps its default of zero in this overload, so PrecisionChanged would format
            // such a tick as zero.
            this.Label = label;
            this.Location = location;
            this.TickType = tickType;
            this.AxisType = axisType;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TickItem"/> with specified label, location, 
        /// tick type and logical axis type
        /// </summary>
        /// <param name="value">Value of the tick</param>
        /// <param name="label">label of a tick</param>
        /// <param name="location">coordinats of a tick</param>
        /// <param name="tickType">type of a tick (i.e. major or minor)</param>
        /// <param name="axisType">logical type of an axis</param>
        public TickItem(double value, string label, Point location, TickType tickType, LogicalAxisType axisType)
        {
            // Value keeps the numeric position so the label can be rebuilt when precision changes.
            this.Label = label;
            this.Location = location;
            this.TickType = tickType;
            this.AxisType = axisType;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the coordinates of a tick
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// Gets or sets the label of a tick
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the tick type
        /// </summary>
        public TickType TickType { get; set; }

        /// <summary>
        /// Gets or sets the logical type of an axis
        /// </summary>
        public LogicalAxisType AxisType { get; set; }

        /// <summary>
        /// Gets or sets the value of tick
        /// </summary>
        public double Value { get; set; }
    }
}
