/*
 * Reports a curve's penalty under its own feature name by delegating to
 * ContinuousOrderPenalty.Calculate.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class ContinuousOrderPenaltyStabilityEarly : IFeature
    {
#region constants

        public const string NameConst = "Continuous order penalty stability early";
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
            // The logic is the same as the shared feature, including null for a null map or
            // missing key. Any difference in value comes only from the dictionary the caller
            // passes.
            return ContinuousOrderPenalty.Calculate(penaltyResults, curveKey);
        }
    }
}
