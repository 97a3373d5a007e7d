/*
 * Turns a measured response y into a concentration by inverting a fitted expression. It returns
 * not-available when the fit failed or no x is found. When extrapolation is off and y or x falls
 * outside the calibrated range, it returns a less-than or greater-than bound instead.
 */
using System;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public static class ConcentrationEstimator
    {
        public static ConcentrationValueModel EstimateConcentration(this IExpressionModel expressionModel, double y,
            bool allowExtrapolation)
        {
            if (expressionModel.Message != ExpressionMessage.FitSuccessful)
            {
                return ConcentrationValueModel.CreateNotAvailable();
            }

            var xMin = expressionModel.XMin ?? 0;
            var xMax = expressionModel.XMax ?? 0;
            // The search window reaches half the calibrated width past each end. For example, XMin
            // 2 and XMax 10 give a delta of 4 and a window from 1E-15 (floored, since 2 - 4 is
            // negative) to 14.
            var delta = (xMax - xMin) / 2.0;
            
            // x values from 0 do not work adequately, they could even result in NaN
            // Use really small number greater than zero instead
            var from = Math.Max(xMin - delta, 1E-15);
            var to = xMax + delta;

            var v = expressionModel.Calculate(new[] { from, to });
            var minY = Math.Min(v[0], v[1]);
            var maxY = Math.Max(v[0], v[1]);

            var isIncreasing = v[0] < v[1];

            var isTooLow = y < minY;
            var isTooHigh = y > maxY;

            // Which bound a y outside the range maps to depends on the curve direction: on an
            // increasing curve a too-low response means a low concentration, and on a decreasing
            // one a too-high response does.
            if (!allowExtrapolation && ((isTooLow && isIncreasing) || (isTooHigh && !isIncreasing)))
            {
                return ConcentrationValueModel.CreateLessThan((float)xMin);
            }

            if (!allowExtrapolation && (isTooLow || isTooHigh))
            {
                return ConcentrationValueModel.CreateGreaterThan((float)xMax);
            }

            var estimatedX = expressionModel.EstimateX(y, from, to);

            var result = (float?)estimatedX;
            if (result == null)
            {
                return ConcentrationValueModel.CreateNotAvailable();
            }

            if (!allowExtrapolation && result < xMin)
            {
                return ConcentrationValueModel.CreateLessThan((float)xMin);
            }

            if (!allowExtrapolation && result > xMax)
            {
                return ConcentrationValueModel.CreateGreaterThan((float)xMax);
            }

            return ConcentrationValueModel.CreateEqualTo(result.Value);
        }
    }
}
