/*
 * Turns a curve's x and y lists into evenly sampled data. The first x value becomes the start
 * timestamp, the first x step sets the sampling frequency, and every y value is copied into a
 * double array.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class CurveSampleData : ISampleData
    {
        public double SamplingFrequency { get; }
        public double FirstSampleTimestamp { get; }
        public double[] SamplesPoints { get; }

        public CurveSampleData(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues)
        {
            var isSingleValue = xValues.Count > 0;
            var isMoreThanOneValue = xValues.Count > 1;

            FirstSampleTimestamp = isSingleValue ? xValues[0] : 0;
            // X values 0.0 and 0.5 give a frequency of 1 / 0.5 = 2. With fewer than two x values
            // the frequency falls back to 1.
            SamplingFrequency = isMoreThanOneValue ? 1 / (xValues[1] - xValues[0]) : 1;
            SamplesPoints = yValues.Select(v => (double)v).ToArray();
        }
    }
}
