/*
 * Property bags for a fitted curve and its parameters: data points, ranges and restart points, and
 * each parameter's values, fit statistics and covariances, with no logic of their own.
 */
using System.Collections.Generic;

namespace Solrato.BelbeZo.ModelFit.ModelFitData
{
    /// <summary>
    /// Data contract of a FitCurve.
    /// </summary>
    public class FitCurveData
    {
        public List<double> RestartPoints { get; set; }
        public List<FitCurveParameterData> Parameters { get; set; }
        /// <summary>
        /// XArray and YArray are separate arrays, and nothing here keeps their lengths equal.
        /// </summary>
        public double[] XArray { get; set; }
        public double[] YArray { get; set; }
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }
    }

    /// <summary>
    /// Data contract of a FitCurveParameter.
    /// </summary>
    public class FitCurveParameterData
    {
        public double Value { get; set; }
        public double RelativeChange { get; set; }
        public string Name { get; set; }
        public double StartValue { get; set; }
        public double StandardError { get; set; }
        public ParameterNameValuePairData[][] CovariancesByCurve { get; set; }
    }

    /// <summary>
    /// A single name with its double value; the element type of the inner arrays of
    /// CovariancesByCurve.
    /// </summary>
    public class ParameterNameValuePairData
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
