/*
 * Scales the association exponential fit's maximum absolute residual by a normalization factor,
 * giving null when the residual or the factor is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal class AssocCurvatureMaxError : IFeature
    {
        public const string NameConst = "Association curvature max error";

        public string Name => NameConst;

        public static double? Calculate(double? normalizationFactor, ExpFitResults expFitResults)
        {
            double? maxAbsoluteResidual = expFitResults.MaxAbsoluteResidual;
            if (!maxAbsoluteResidual.HasValue || !normalizationFactor.HasValue)
                return null;

            // The divisor never drops below 1, which avoids division by zero: max residual 6 with
            // factor 3 gives 2, while factor 0 gives 6.
            return maxAbsoluteResidual.Value / Math.Max(1, normalizationFactor.Value);
        }
    }
}
