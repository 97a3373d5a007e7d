/*
 * Loads an evaluation and its template through EvaluationFactory, reports the loaded model to the
 * callback, and then checks with the feature manager whether the features in use are available.
 * Both the evaluation model and the method feature checker take part in that check as feature
 * owners, and the checker is given the template first. The result is OK or
 * UnavailableFeaturesUsed, returned with the model's audit trail logger. The class also builds
 * preview models for evaluation methods and lists the used features of whichever model the model
 * provider currently holds.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    public class EvaluationLoader : IEvaluationLoader
    {
        private readonly EvaluationFactory _evaluationFactory;
        private readonly IFeatureManager _featureManager;
        private readonly IEvaluationModelProvider _evaluationModelProvider;
        private readonly IEvaluationLoaderCallback _callback;
        private readonly EvaluationMethodFeatureChecker _evaluationMethodFeatureChecker;

        public EvaluationLoader(
            EvaluationFactory evaluationFactory,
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

        public LoadEvaluationResponse LoadEvaluation(EvaluationEntity evaluationEntity, EvaluationEntity evaluationTemplateEntity)
        {
            // The factory returns the evaluation model and the template model together.
            var loaded = _evaluationFactory.LoadEvaluation(evaluationEntity, evaluationTemplateEntity);

            var evaluationModel = loaded.EvaluationModel;
            var evaluationTemplateModel = loaded.EvaluationTemplateModel;

            // The callback is told about the model before the feature check, so it also hears of
            // loads that end as UnavailableFeaturesUsed.
            _callback.EvaluationModelLoaded(evaluationModel);

            // The checker has to hold the template before it goes into the owner list that is
            // checked below.
            _evaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);
            var featureOwners = new List<IFeatureOwner> { evaluationModel, _evaluationMethodFeatureChecker };

            if (!_featureManager.IsUsedFeaturesAvailable(featureOwners))
            {
                _evaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);
                // The logger is cast to the audit trail interface, and the cast throws
                // InvalidCastException if the model's logger does not implement it.
                return new LoadEvaluationResponse(LoadEvaluationResult.UnavailableFeaturesUsed, (EvaluationManagement.AuditTrail.IAuditTrailLogger)evaluationModel.AuditTrailLogger);
            }

            return new LoadEvaluationResponse(LoadEvaluationResult.OK, (EvaluationManagement.AuditTrail.IAuditTrailLogger)evaluationModel.AuditTrailLogger);
        }

        public void PreviewEvaluationMethod(EvaluationEntity evaluationTemplateEntity, ReportPointDefinitionsModel reportPointDefinitionsModel, string name, string description)
        {
            // A null template entity gives a preview with a null template instead of failing, and
            // a null definitions model likewise gives null definitions.
            EvaluationTemplateModel evaluationTemplate = (null == evaluationTemplateEntity) ? null : EvaluationFactory.CreateEvaluationTemplateModel(evaluationTemplateEntity);
            IEnumerable<ReportPointDefinitionModel> reportPointDefinitions = reportPointDefinitionsModel?.ReportPointDefinitions;
            var model = new EvaluationMethodPreviewModel(evaluationTemplate, reportPointDefinitions, name, description);
            _callback.EvaluationMethodPreviewModelLoaded(model);
        }

        public IEnumerable<Feature> GetUsedFeaturesOfLoadedEvaluation()
        {
            // Reads the model from the provider at call time, not from the last LoadEvaluation
            // result held here.
            return _featureManager.UsedFeatures(_evaluationModelProvider.EvaluationModel);
        }
    }
}
