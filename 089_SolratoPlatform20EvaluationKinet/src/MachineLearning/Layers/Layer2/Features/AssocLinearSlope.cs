/*
 * Divides the slope of one association linear fit by a caller-supplied normalization factor,
 * giving null when either value is missing.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class AssocLinearSlope : IFeature
    {
#region constants

        public const string NameConst = "Slope based on association linear fit";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
            double? normalizationFactor,
            DataModels.AssociationLinearFitResults assocLinearFitResults)
        {
            double? x = assocLinearFitResults.Slope;
            double? y = normalizationFactor;
            // The guard makes the null case explicit, though lifted division would also give null.
            // A slope of 3 and a factor of 1.5 give 2. A factor of 0 gives infinity.
            return !(x.HasValue && y.HasValue) ? null : x/y;
        }
    }
}
