namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class ParsedCurvesInformation.
    /// </summary>
    public class ParsedCurvesInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParsedCurvesInformation" /> class.
        /// </summary>
        /// <param name="curvesName">Name of the curves.</param>
        /// <exception cref="System.ArgumentNullException">curvesName</exception>
        public ParsedCurvesInformation(IEnumerable<string> curvesName)
        {
            // The overall ranges start at zero and are not derived from the curves here; callers
            // fill them in.
            this.MinimumXValue = 0.0;
            this.MinimumYValue = 0.0;
            this.MaximumXValue = 0.0;
            this.MaximumYValue = 0.0;

            // ParsedCurves is created before the null check, but an exception leaves the object
            // unusable anyway since the constructor does not complete.
            this.ParsedCurves = new List<ParsedCurveInformation>();

            if (curvesName == null)
            {
                throw new ArgumentNullException("curvesName");
            }

            // One entry per name is created in input order, each with an empty point list;
            // duplicate names give separate entries.
            foreach (var curveName in curvesName)
            {
                var curve = new ParsedCurveInformation
                {
                    CurveName = curveName,
                    DataPoints = new List<System.Windows.Point>()
                };
                this.ParsedCurves.Add(curve);
            }
        }

        /// <summary>
        /// Gets or sets the parsed curves.
        /// </summary>
        /// <value>
        /// The parsed curves.
        /// </value>
        public List<ParsedCurveInformation> ParsedCurves { get; set; }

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
