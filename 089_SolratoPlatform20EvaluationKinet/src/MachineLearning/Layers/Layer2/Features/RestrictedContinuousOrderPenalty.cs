/*
 * Reads the stored penalty for one curve from a mutable dictionary of penalty results keyed by
 * curve. It returns null when the map is null or the key is absent.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class RestrictedContinuousOrderPenalty : IFeature
    {
#region constants

        public const string NameConst = "Restricted continuous order penalty";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
            IDictionary<IKey, ContinuousOrderPenaltyAndIsValid> penaltyMap,
            IKey curveKey)
        {
            if (penaltyMap == null)
                return null;

            if (!penaltyMap.TryGetValue(curveKey, out ContinuousOrderPenaltyAndIsValid data))
                return null;

            // Only Penalty is read; the validity flag alongside it is ignored.
            return data.Penalty;
        }
    }
}
