/*
 * Resolves the shown name of a Bls classification type for the current prediction model. Without a
 * prediction model id the name is empty, and Binder gets a fixed name. Every other type is
 * converted to its external prediction-model classification. A user-defined name is then looked up
 * for that model and type, with the optional entity handed to the lookup as is. Finally the
 * predefined classification info combines that name with the supported application version into
 * the result.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    using System;

    using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

    public sealed class BlsClassificationInfoProvider : IBlsClassificationInfoProvider
    {
        private readonly IPredictionModelIdProvider _predictionModelIdProvider;
        private readonly IClassificationInfoProvider _classificationInfoProvider;
        private readonly ClassificationInfoEntity? _entity;

        public BlsClassificationInfoProvider(IPredictionModelIdProvider predictionModelIdProvider, IClassificationInfoProvider classificationInfoProvider, ClassificationInfoEntity? entity)
        {
            _predictionModelIdProvider = predictionModelIdProvider;
            _classificationInfoProvider = classificationInfoProvider;
            _entity = entity;
        }

        public string GetName(BlsClassificationTypes internalClassificationType)
        {
            var predictionModelId = _predictionModelIdProvider.PredictionModelId;

            // Guid.Empty counts as no model selected, so no lookup is attempted at all.
            if(predictionModelId == Guid.Empty)
            {
                return string.Empty;
            }

            // Binder has no entry in BlsClassificationTypeConverter's table, so it must be
            // answered here before conversion is reached.
            if(internalClassificationType == BlsClassificationTypes.Binder)
            {
                return "Binder";
            }

            var externalClassificationType = BlsClassificationTypeConverter.ConvertToExternal(internalClassificationType);
            var userDefinedName = _classificationInfoProvider.GetUserDefinedNameFromEntityOrCacheOrDatabase(predictionModelId, externalClassificationType, _entity);
            return PredefinedClassificationInfoProvider.Instance.GetName(externalClassificationType, BlsMachineLearningModel.SupportedApplicationVersion, userDefinedName);
        }
    }
}
