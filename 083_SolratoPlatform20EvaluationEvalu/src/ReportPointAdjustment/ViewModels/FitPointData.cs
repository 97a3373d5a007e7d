/*
 * Turns an ordered collection of chart points into evenly sampled data. The first X becomes the
 * start time, the Y values become the samples, and the rate is the point count over the X span.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    public class FitPointdata : ISampleData
    {
        public double SamplingFrequency { get; }

        public double FirstSampleTimestamp { get; }

        public double[] SamplesPoints { get; }

        public FitPointdata(IReadOnlyCollection<Point> points)
        {
            // An empty collection makes First throw InvalidOperationException.
            var firstPoint = points.First();
            var lastPoint = points.Last();

            FirstSampleTimestamp = firstPoint.X;
            // Counts intervals per unit of X. For example, five points from X=0 to X=2 give
            // (5-1)/2 = 2. A single point gives 0/0, which is NaN.
            SamplingFrequency = (points.Count - 1) / (lastPoint.X - firstPoint.X);
            SamplesPoints = points.Select(p => p.Y).ToArray();
        }
    }
}
