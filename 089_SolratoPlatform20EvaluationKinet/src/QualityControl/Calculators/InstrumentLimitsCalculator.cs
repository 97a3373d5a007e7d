using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Calculators
{
    /// <summary>
    /// Class to calculate the instrument limits review of the results.
    /// </summary>
    internal static class InstrumentLimitsCalculator
    {
        /// <summary>
        /// Calculates instrument limits for a <paramref name="fit" />.
        /// </summary>
        /// <param name="fit">A quality control fit model.</param>
        /// <param name="constants">Constants for quality control.</param>
        /// <param name="results">The quality control results.</param>
        public static void Calculate(IQualityControlFit fit, IQualityControlConstants constants, QualityControlResults results)
        {
            // Each rate constant is judged over all curves at once, so a single curve outside the
            // limits decides the quality for the whole fit.
            var kaParameterQuality = ParameterQualityCalculator.Calculate(
                fit.Curves.Select(c => c.KaValue).ToList(),
                constants.KaWarningLower,
                constants.KaWarningUpper,
                constants.KaBoundLower,
                constants.KaBoundUpper);
            var kdParameterQuality = ParameterQualityCalculator.Calculate(
                fit.Curves.Select(c => c.KdValue).ToList(),
                constants.KdWarningLower,
                constants.KdWarningUpper,
                constants.KdBoundLower,
                constants.KdBoundUpper);
            // The ka and kd qualities are combined into one colour and message for the results.
            var mapping = InstrumentLimitsMap.GetColorAndMessage(kaParameterQuality, kdParameterQuality);

            results.InstrumentLimitsColor = mapping.Color;
            results.InstrumentLimitsMessage = mapping.Message;
        }
    }

    internal static class ParameterQualityCalculator
    {
        /// <summary>
        /// Calculates quality for parameter values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="warningLower">The lower warning boundary.</param>
        /// <param name="warningUpper">The upper warning boundary.</param>
        /// <param name="boundLower">The lower bound.</param>
        /// <param name="boundUpper">The upper bound.</param>
        /// <returns>The quality.</returns>
        public static ParameterQuality Calculate(IReadOnlyCollection<double> values, double warningLower, double warningUpper, double boundLower, double boundUpper)
        {
            // Min and Max throw on an empty collection, so the fit must have at least one curve.
            var min = values.Min();
            var max = values.Max();

            // The comparisons are strict, so a value equal to a warning or bound limit falls into
            // the worse category. For example, with a lower warning limit of 1e3 and min = 1e3,
            // the result is at best ApproachingLimits.
            if (warningLower < min && max < warningUpper)
            {
                return ParameterQuality.OK;
            }
            if (boundLower < min && max < boundUpper)
            {
                return ParameterQuality.ApproachingLimits;
            }

            return ParameterQuality.OutsideLimits;
        }
    }
}
