/*
 * Turns stored evaluation entities into models, reports them to a callback and checks whether the
 * features they use are available. LoadEvaluation goes through EvaluationFactory and hands the
 * evaluation model to the callback. It then primes EvaluationMethodFeatureChecker with the
 * template and asks IFeatureManager about both the model and the checker as feature owners.
 * PreviewEvaluationMethod builds a preview model from an optional template and optional report
 * point definitions, with no feature check. GetUsedFeaturesOfLoadedEvaluation reads its model from
 * IEvaluationModelProvider rather than keeping one itself. EvaluationLoaderConnector forwards
 * every call to a loader attached through Connect.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using ReportPointDefinitionsModel = Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition.ReportPointDefinitionsModel;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class EvaluationLoader : IEvaluationLoader
    {
        private readonly EvaluationFactory _evaluationFactory;
        private readonly IFeatureManager _featureManager;
        private readonly IEvaluationModelProvider _evaluationModelProvider;
        private readonly IEvaluationLoaderCallback _callback;
        private readonly EvaluationMethodFeatureChecker _evaluationMethodFeatureChecker;

        public EvaluationLoader(EvaluationFactory evaluationFactory, 
            IFeatureManager featureManager, 
            IEvaluationModelProvider evaluationModelProvider, 
            IEvaluationLoaderCallback callback, 
            EvaluationMethodFeatureChecker evaluationMethodFeatureChecker)
        {
            _evaluationFactory = evaluationFactory;
            _featureManager = featureManager;
            _evaluationModelProvider = evaluationModelProvider;
            _callback = callback;
            _evaluationMethodFeatureChecker = evaluationMethodFeatureChecker;
        }

        public LoadEvaluationResponse LoadEvaluation(
            EvaluationEntity evaluationEntity,
            EvaluationEntity evaluationTemplateEntity)
        {
            var loadedEvaluationAndTemplate = _evaluationFactory.LoadEvaluation(evaluationEntity, evaluationTemplateEntity);
            var evaluationModel = loadedEvaluationAndTemplate.EvaluationModel;
            var evaluationTemplateModel = loadedEvaluationAndTemplate.EvaluationTemplateModel;
            // Listeners are notified before the feature check, so the model counts as loaded even
            // when the result is UnavailableFeaturesUsed.
            _callback.EvaluationModelLoaded(evaluationModel);
            // The template has to be set before the availability check, because the checker is
            // passed as one of the feature owners that IsUsedFeaturesAvailable is given.
            _evaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);

            // The evaluation model and the checker go into one call, so the single result covers
            // the features of both.
            var usedFeatureOwner = new List<IFeatureOwner> { evaluationModel , _evaluationMethodFeatureChecker};
            if (!_featureManager.IsUsedFeaturesAvailable(usedFeatureOwner))
            {
                _evaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);
                // Both outcomes return only the model's audit trail logger, so the model itself
                // reaches callers solely through the callback above.
                return new LoadEvaluationResponse(LoadEvaluationResult.UnavailableFeaturesUsed, evaluationModel.AuditTrailLogger);
            }

            return new LoadEvaluationResponse(LoadEvaluationResult.OK, evaluationModel.AuditTrailLogger);
        }

        /// <summary>
        /// A null template entity gives a null template model, and a null definitions model gives
        /// null definitions. Both are passed unchanged to EvaluationMethodPreviewModel, and the
        /// callback receives the preview in every case.
        /// </summary>
        [SuppressMessage("ReSharper", "InvertIf")]
        public void PreviewEvaluationMethod(
            EvaluationEntity evaluationTemplateEntity, 
            ReportPointDefinitionsModel reportPointDefinitionsModel,
            string name,
            string description)
        {
            // This uses the static EvaluationFactory method, not the injected factory instance
            // that LoadEvaluation uses.
            var evaluationTemplateModel = evaluationTemplateEntity != null 
                ? EvaluationFactory.CreateEvaluationTemplateModel(evaluationTemplateEntity) 
                : null;

            var reportPointDefinitionModels = reportPointDefinitionsModel?.ReportPointDefinitions;
            var evaluationMethodPreviewModel =
                new EvaluationMethodPreviewModel(evaluationTemplateModel, reportPointDefinitionModels, name, description);
            _callback.EvaluationMethodPreviewModelLoaded(evaluationMethodPreviewModel);
        }

        /// <summary>
        /// The result follows whichever evaluation model the provider holds at call time.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeaturesOfLoadedEvaluation()
        {
            return _featureManager.UsedFeatures(_evaluationModelProvider.EvaluationModel);
        }
    }

    /// <summary>
    /// Forwards each IEvaluationLoader call to the implementation given to Connect. Any call made
    /// before Connect throws NullReferenceException, because the field is still null.
    /// </summary>
    public class EvaluationLoaderConnector : IEvaluationLoader
    {
        private IEvaluationLoader _evaluationLoaderImplementation;
        public void Connect(IEvaluationLoader evaluationLoaderImplementation)
        {
            _evaluationLoaderImplementation = evaluationLoaderImplementation;
        }

        public LoadEvaluationResponse LoadEvaluation(
            EvaluationEntity evaluationEntity,
            EvaluationEntity evaluationTemplateEntity)
        {
            return _evaluationLoaderImplementation.LoadEvaluation(evaluationEntity,
                evaluationTemplateEntity);
        }

        public void PreviewEvaluationMethod(
            EvaluationEntity evaluationTemplateEntity, 
            ReportPointDefinitionsModel reportPointDefinitionsModel,
            string name, string description)
        {
            _evaluationLoaderImplementation.PreviewEvaluationMethod(evaluationTemplateEntity, 
                reportPointDefinitionsModel, name, description);
        }

        public IEnumerable<Feature> GetUsedFeaturesOfLoadedEvaluation()
        {
            return _evaluationLoaderImplementation.GetUsedFeaturesOfLoadedEvaluation();
        }
    }
}
