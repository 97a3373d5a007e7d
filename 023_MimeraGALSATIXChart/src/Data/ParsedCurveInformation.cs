namespace Mimera.GALSATIX.Chart.Data
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Class ParsedCurveInformation
    /// </summary>
    public class ParsedCurveInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParsedCurveInformation"/> class.
        /// </summary>
        public ParsedCurveInformation()
        {
            // All ranges start at zero rather than at infinities, so a caller computing a minimum
            // from points must not take this initial value into account.
            this.MinimumXValue = 0.0;
            this.MinimumYValue = 0.0;
            this.MaximumXValue = 0.0;
            this.MaximumYValue = 0.0;

            // DataPoints stays null until a caller sets it; code reading it must check for null.
            this.DataPoints = null;
        }

        /// <summary>
        /// Gets or sets the data points.
        /// </summary>
        /// <value>The data points.</value>
        public List<Point> DataPoints { get; set; }

        /// <summary>
        /// Gets or sets the name of the curve.
        /// </summary>
        /// <value>
        /// The name of the curve.
        /// </value>
        public string CurveName { get; set; }

        /// <summary>
        /// Gets or sets the minimum X value.
        /// </summary>
        /// <value>
        /// The minimum X value.
        /// </value>
        public double MinimumXValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum X value.
        /// </summary>
        /// <value>
        /// The maximum X value.
        /// </value>
        public double MaximumXValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum Y value.
        /// </summary>
        /// <value>
        /// The minimum Y value.
        /// </value>
        public double MinimumYValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum Y value.
        /// </summary>
        /// <value>
        /// The maximum Y value.
        /// </value>
        public double MaximumYValue { get; set; }
    }
}
