/*
 * Scales the association exponential fit's average absolute residual by a normalization factor,
 * returning null when either value is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal class AssocCurvatureAverageError : IFeature
    {
        public const string NameConst = "Association curvature average error";

        public string Name => NameConst;

        /// <summary>
        /// expFitResults itself must be non-null, because only its residual is checked for null.
        /// </summary>
        public static double? Calculate(double? normalizationFactor, ExpFitResults expFitResults)
        {
            double? averageAbsoluteResidual = expFitResults.AverageAbsoluteResidual;
            if (!averageAbsoluteResidual.HasValue || !normalizationFactor.HasValue)
                return null;

            // The divisor is clamped to at least 1, so factors below 1, including zero and
            // negatives, leave the residual unscaled: residual 2 with factor 0.5 gives 2, and with
            // factor 4 gives 0.5.
            return averageAbsoluteResidual.Value / Math.Max(1, normalizationFactor.Value);
        }
    }
}
