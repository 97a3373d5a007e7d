/*
 * Reads the stored penalty for one curve from a map of penalty results keyed by curve. It returns
 * null when the map is null or the key is absent. Several other feature classes delegate to this
 * Calculate.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class ContinuousOrderPenalty : IFeature
    {
#region constants

        public const string NameConst = "Continuous order penalty";
        #endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> penaltyResults,
            IKey curveKey)
        {
            // A null map is treated as no data rather than an error.
            if (penaltyResults == null)
                return null;

            if (!penaltyResults.TryGetValue(curveKey, out ContinuousOrderPenaltyAndIsValid data))
                return null;

            // Only Penalty is read; the validity flag carried by the same value is not checked
            // here.
            return data.Penalty;
        }
    }
}
