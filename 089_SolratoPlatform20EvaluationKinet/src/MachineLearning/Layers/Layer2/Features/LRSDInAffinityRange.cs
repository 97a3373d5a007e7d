/*
 * Exposes the Lrsd value of an affinity point as a double feature.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class LRSDInAffinityRange : IFeature
    {
#region constants

        public const string NameConst = "LRSD in affinity range";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(AffinityPoint affinityPoint)
        {
            // The null-conditional read means a null point and a null Lrsd both give null.
            float? lrsd = affinityPoint?.Lrsd;
            // The explicit cast widens the float to double so both branches share the type
            // double?.
            return lrsd == null ? null : (double?)lrsd.Value;
        }
    }
}
