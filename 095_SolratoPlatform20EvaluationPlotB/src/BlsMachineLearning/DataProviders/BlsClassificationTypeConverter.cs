/*
 * Maps each internal Bls classification type to its binding-level-screen prediction model
 * classification type through one fixed lookup table.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

    public static class BlsClassificationTypeConverter
    {
        public static PredictionModelClassificationType ConvertToExternal(BlsClassificationTypes internalClassificationType)
        {
            // Uses the dictionary indexer, so a type with no entry, such as Binder, throws
            // KeyNotFoundException; BlsClassificationInfoProvider handles Binder before calling
            // this.
            return InternalToExternalMap[internalClassificationType];
        }

        /// <summary>
        /// Seven entries, one per mapped type; the table is static readonly, so it is built once
        /// and only read afterwards.
        /// </summary>
        private static readonly IReadOnlyDictionary<BlsClassificationTypes, PredictionModelClassificationType> InternalToExternalMap = new Dictionary<BlsClassificationTypes, PredictionModelClassificationType>
        {
            {BlsClassificationTypes.SlowDissociation, PredictionModelClassificationType.BindingLevelScreenSlowDissociation},
            {BlsClassificationTypes.BaselineShift, PredictionModelClassificationType.BindingLevelScreenBaselineShift},
            {BlsClassificationTypes.BindingToReference, PredictionModelClassificationType.BindingLevelScreenBindingToReference},
            {BlsClassificationTypes.Atypical, PredictionModelClassificationType.BindingLevelScreenAtypical},
            {BlsClassificationTypes.NegativeSlope, PredictionModelClassificationType.BindingLevelScreenNegativeSlope},
            {BlsClassificationTypes.PositiveSlope, PredictionModelClassificationType.BindingLevelScreenPositiveSlope},
            {BlsClassificationTypes.SuperStoichiometric, PredictionModelClassificationType.BindingLevelScreenSuperStoichiometric}
        };
    }
}
