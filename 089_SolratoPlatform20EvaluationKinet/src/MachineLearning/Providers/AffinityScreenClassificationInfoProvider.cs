/*
 * Answers questions about a classification type by converting the internal ClassificationType to
 * the external prediction model type and asking the shared PredefinedClassificationInfoProvider
 * instance. The questions are its display name, compare index, availability and read-only state.
 * The model id and application version are read from the id provider on each call, so results
 * follow its current values. Only the name lookup also uses the classification info provider and
 * the entity passed at construction, to fetch a user-defined name. With an empty model id, the
 * name is empty and no type is read-only.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public sealed class AffinityScreenClassificationInfoProvider : IAffinityScreenClassificationInfoProvider
    {
        private readonly IPredictionModelIdProvider _predictionModelIdProvider;
        private readonly IClassificationInfoProvider _classificationInfoProvider;
        /// <summary>
        /// Passed to the user-defined name lookup together with the model id; this class does not
        /// read it itself.
        /// </summary>
        private readonly ClassificationInfoEntity _entity;

        public AffinityScreenClassificationInfoProvider(
            IPredictionModelIdProvider predictionModelIdProvider,
            IClassificationInfoProvider classificationInfoProvider,
            ClassificationInfoEntity entity)
        {
            _predictionModelIdProvider = predictionModelIdProvider;
            _classificationInfoProvider = classificationInfoProvider;
            _entity = entity;
        }

        public string GetName(ClassificationType internalClassificationType)
        {
            var predictionModelId = _predictionModelIdProvider.PredictionModelId;
            // Without a prediction model there is nothing to look up, so the predefined and
            // user-defined lookups are skipped.
            if (predictionModelId == Guid.Empty)
            {
                return string.Empty;
            }

            var applicationVersion = _predictionModelIdProvider.ApplicationVersion;
            // Throws KeyNotFoundException for an internal type that has no entry in the
            // converter's map.
            var externalClassificationType = AffinityScreenClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            var userDefinedName = _classificationInfoProvider.GetUserDefinedNameFromEntityOrCacheOrDatabase(
                predictionModelId,
                externalClassificationType,
                _entity);
            // The user-defined name goes to the predefined provider with the version instead of
            // being returned directly.
            return PredefinedClassificationInfoProvider.Instance.GetName(
                externalClassificationType,
                applicationVersion,
                userDefinedName);
        }

        /// <summary>
        /// Static variant for callers without a model: the caller passes the version, and null is
        /// passed as the user-defined name.
        /// </summary>
        public static string GetPredefinedName(ClassificationType internalClassificationType, int applicationVersion)
        {
            var externalClassificationType = AffinityScreenClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            return PredefinedClassificationInfoProvider.Instance.GetName(externalClassificationType, applicationVersion, null);
        }

        /// <summary>
        /// Unlike GetName and IsClassificationTypeReadOnly, this method and
        /// IsClassificationTypeAvailable do not check for an empty model id.
        /// </summary>
        public int GetCompareIndex(ClassificationType internalClassificationType)
        {
            var externalClassificationType = AffinityScreenClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            return PredefinedClassificationInfoProvider.Instance.GetCompareIndex(externalClassificationType, _predictionModelIdProvider.ApplicationVersion);
        }

        public bool IsClassificationTypeAvailable(ClassificationType internalClassificationType)
        {
            var externalClassificationType = AffinityScreenClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            return PredefinedClassificationInfoProvider.Instance.IsClassificationTypeAvailable(
                externalClassificationType,
                _predictionModelIdProvider.ApplicationVersion);
        }

        public bool IsClassificationTypeReadOnly(ClassificationType internalClassificationType)
        {
            if (_predictionModelIdProvider.PredictionModelId == Guid.Empty)
            {
                return false;
            }

            var externalClassificationType = AffinityScreenClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            return PredefinedClassificationInfoProvider.Instance.GetIsReadOnly(
                externalClassificationType,
                _predictionModelIdProvider.ApplicationVersion);
        }
    }
}
