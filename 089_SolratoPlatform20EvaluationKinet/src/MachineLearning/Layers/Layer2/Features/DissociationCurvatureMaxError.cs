/*
 * Scales the maximum absolute residual of an exponential fit by a normalization factor floored at
 * 1, giving null if either input is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal class DissociationCurvatureMaxError : IFeature
    {
#region constants

        public const string NameConst = "Dissociation curvature max error";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(double? normalizationFactor, DataModels.ExpFitResults expFitResults)
        {
            double? maxAbsoluteResidual = expFitResults.MaxAbsoluteResidual;

            if (!maxAbsoluteResidual.HasValue || !normalizationFactor.HasValue)
                return null;

            // A residual of 8 with a factor of 4 gives 2. Any factor below 1 leaves the residual
            // unscaled.
            return maxAbsoluteResidual.Value / Math.Max(1, normalizationFactor.Value);
        }
    }
}
