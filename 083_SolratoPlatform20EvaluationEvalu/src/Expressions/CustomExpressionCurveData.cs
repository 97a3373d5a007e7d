/*
 * Checks two equal-length lists of x and y values, pairs them by index and stores both sorted by
 * x, with ties broken by y, so each y stays with its x. For example, x {3,1,1} with y {5,9,2}
 * becomes x {1,1,3} with y {2,9,5}.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class CustomExpressionCurveData
    {
        public IReadOnlyList<double> XValuesSorted { get; }

        public IReadOnlyList<double> YValuesSorted { get; }

        public CustomExpressionCurveData(IReadOnlyList<double> xValues, IReadOnlyList<double> yValues)
        {
            CustomExpressionValidator.ValidateValues(xValues);
            CustomExpressionValidator.ValidateValues(yValues);

            // The validator runs first, so a null or empty list throws there before lengths are
            // compared.
            if (xValues.Count != yValues.Count) throw new ArgumentException("Values have different lengths.", nameof(xValues));

            var valuePair = Enumerable.Range(0, xValues.Count)
                .Select(i => new
                {
                    X = xValues[i],
                    Y = yValues[i]
                })
                .OrderBy(p => p.X)
                .ThenBy(p => p.Y)
                .ToArray();

            XValuesSorted = valuePair.Select(p => p.X).ToArray();
            YValuesSorted = valuePair.Select(p => p.Y).ToArray();
        }
    }
}
