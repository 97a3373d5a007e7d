/*
 * Scales the average absolute residual of an exponential fit by a normalization factor floored at
 * 1, giving null if either input is missing.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class DissociationCurvatureAverageError : IFeature
    {
#region constants

        public const string NameConst = "Dissociation curvature average error";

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
            double? averageAbsoluteResidual = expFitResults.AverageAbsoluteResidual;

            if (!averageAbsoluteResidual.HasValue || !normalizationFactor.HasValue)
                return null;

            // The floor stops small, zero or negative factors from inflating or flipping the
            // value. A residual of 3 with a factor of 0.2 gives 3; with a factor of 6, it gives
            // 0.5.
            return averageAbsoluteResidual.Value / Math.Max(1, normalizationFactor.Value);
        }
    }
}
