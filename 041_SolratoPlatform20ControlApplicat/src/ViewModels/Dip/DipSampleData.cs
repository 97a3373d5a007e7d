/*
 * Turns integer x and y lists into evenly spaced chart samples. The start comes from the first x
 * value and the spacing from the gap between the first two.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    public class DipSampleData : ISampleData
    {
        public DipSampleData(IReadOnlyList<int> xValues, IReadOnlyList<int> yValues)
        {
            var isAnyPointAvailable = xValues.Count > 0;
            var isMoreThanOnePointAvailable = xValues.Count > 1;

            FirstSampleTimestamp = isAnyPointAvailable ? xValues[0] : 0;
            // Example: x values 10, 14 and 18 give 1/(14-10) = 0.25. With fewer than two points
            // the frequency is 1, and only the first gap is ever used.
            SamplingFrequency = isMoreThanOnePointAvailable ? 1.0/(xValues[1] - xValues[0]) : 1;

            SamplesPoints = yValues.Select(v => (double) v).ToArray();
        }


        public double SamplingFrequency { get; }
        public double FirstSampleTimestamp { get; }

        public double[] SamplesPoints { get; }
    }
}
