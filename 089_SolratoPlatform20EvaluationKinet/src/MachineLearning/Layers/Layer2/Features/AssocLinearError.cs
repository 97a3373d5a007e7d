/*
 * Scales the association linear fit's average absolute residual by a normalization factor,
 * returning null when either value is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal sealed class AssocLinearError : IFeature
    {
        public const string NameConst = "Association linear curve error";

        public string Name => NameConst;

        /// <summary>
        /// assocLinearResults must be non-null; only its residual and the factor are null-checked.
        /// </summary>
        public static double? Calculate(double? normalizationFactor, AssociationLinearFitResults assocLinearResults)
        {
            double? averageAbsoluteResidual = assocLinearResults.AverageAbsoluteResidual;
            if (!averageAbsoluteResidual.HasValue || !normalizationFactor.HasValue)
                return null;

            // Clamping the divisor to at least 1 keeps small or zero factors from inflating the
            // error: residual 3 with factor 0.2 stays 3, and with factor 6 it becomes 0.5.
            return averageAbsoluteResidual.Value / Math.Max(1, normalizationFactor.Value);
        }
    }
}
