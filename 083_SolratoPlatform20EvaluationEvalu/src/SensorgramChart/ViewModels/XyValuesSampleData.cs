/*
 * Presents xy values as evenly sampled data. The first x value is the start time, and the gap
 * between the first two x values sets the rate; for example, x values 10.0 and 10.5 give 2 samples
 * per unit. With no x values the start is 0, and with fewer than two the rate is 1.
 */
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public class XyValuesSampleData : ISampleData
    {
        public double SamplingFrequency { get; }
        public double FirstSampleTimestamp { get; }
        public double[] SamplesPoints { get; }

        public XyValuesSampleData(XyValues xyValues)
        {
            var xValues = xyValues.XValues;
            var hasXValues = xValues.Any();
            var hasMultipleElements = xValues.Count > 1;

            FirstSampleTimestamp = hasXValues ? xValues[0] : 0;
            SamplingFrequency = hasMultipleElements ? 1 / (xValues[1] - xValues[0]) : 1;
            SamplesPoints = xyValues.YValues.ToArray();
        }
    }
}
