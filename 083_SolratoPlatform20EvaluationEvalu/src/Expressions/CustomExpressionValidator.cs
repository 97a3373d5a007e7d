/*
 * Throws ArgumentException for a null or empty list, or for one containing NaN or infinity; it is
 * applied to curve x and y data and to x values passed to Calculate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public static class CustomExpressionValidator
    {
        public static void ValidateValues(IReadOnlyList<double> values)
        {
            if (values == null || values.Count == 0 || 
                values.Any(double.IsInfinity) || values.Any(double.IsNaN))
            {
                throw new ArgumentException("Invalid values.", nameof(values));
            }
        }
    }
}
