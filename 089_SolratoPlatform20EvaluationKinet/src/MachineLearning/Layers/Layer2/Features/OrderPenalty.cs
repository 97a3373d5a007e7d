/*
 * Passes an already computed penalty through unchanged as a non-nullable feature value.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class OrderPenalty : IFeature
    {
#region constants

        public const string NameConst = "Order penalty";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion
        
        /// <summary>
        /// Calculation
        /// </summary>
        public static double Calculate(double penalty)
        {
            // A non-nullable double is returned, so this feature cannot report a missing value.
            return penalty;
        }
    }
}
