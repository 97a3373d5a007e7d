/*
 * Turns a stored evaluation entity, and optionally a template entity, into an EvaluationModel
 * together with its collaborating models. LoadEvaluation is the entry point. CreateEvaluationModel
 * first trims the default fit model settings to the installed features. It then builds the marker,
 * audit trail, export, report point, solvent correction and edit models around the shared
 * evaluation data, and only then creates the model. Two connectors let objects built earlier reach
 * the model; they are connected only after the model's constructor returns. The entity may be
 * changed in place, because missing marker definitions are written into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    /// <summary>
    /// Builds the evaluation model and its template model from stored entities. Fit model settings
    /// are limited to the installed features.
    /// </summary>
    public class EvaluationFactory
    {
        private readonly IEvaluationDataManager _dataManager;
        private readonly IReportPointGenerator _reportPointGenerator;
        private readonly IDespiker _despiker;
        private readonly ICurveRelationships _curveRelationships;
        private readonly IEvaluationMethodSaveManager _evaluationMethodSaveManager;
        private readonly IFeatureManager _featureManager;
        /// <summary>
        /// This is the application mode. Whether the loaded evaluation itself is GxP comes from its
        /// entity in CreateEvaluationModel, and the two flags are passed on separately.
        /// </summary>
        private readonly bool _isGxPMode;
        private readonly bool _isDataIntegrationMode;
        private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationDataManager;
        private readonly IMachineLearningForPredictionModelsEditorDataManager _machineLearningForPredictionModelsEditorDataManager;
        private readonly IMachineLearningConfiguration _machineLearningConfiguration;

        /// <summary>
        /// Takes the concrete EvaluationMethodSaveManager but keeps it only through
        /// IEvaluationMethodSaveManager.
        /// </summary>
        public EvaluationFactory(IEvaluationDataManager dataManager, IReportPointGenerator reportPointGenerator, IDespiker despiker,
            ICurveRelationships curveRelationships, EvaluationMethodSaveManager evaluationMethodSaveManager, IFeatureManager featureManager,
            bool isGxPMode, bool isDataIntegrationMode,
            IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager,
            IMachineLearningForPredictionModelsEditorDataManager machineLearningForPredictionModelsEditorDataManager,
            IMachineLearningConfiguration machineLearningConfiguration)
        {
            _dataManager = dataManager;
            _reportPointGenerator = reportPointGenerator;
            _despiker = despiker;
            _curveRelationships = curveRelationships;
            _evaluationMethodSaveManager = evaluationMethodSaveManager;
            _featureManager = featureManager;
            _isGxPMode = isGxPMode;
            _isDataIntegrationMode = isDataIntegrationMode;
            _machineLearningForEvaluationDataManager = machineLearningForEvaluationDataManager;
            _machineLearningForPredictionModelsEditorDataManager = machineLearningForPredictionModelsEditorDataManager;
            _machineLearningConfiguration = machineLearningConfiguration;
        }

        /// <summary>
        /// Without a template entity an empty template model is returned and no global template
        /// items are applied.
        /// </summary>
        public LoadedEvaluationAndTemplate LoadEvaluation(EvaluationEntity evaluationEntity, EvaluationEntity evaluationTemplateEntity)
        {
            // The evaluation model is built first, and a template's global items are then applied
            // to that finished model.
            EvaluationModel evaluationModel = CreateEvaluationModel(evaluationEntity);
            EvaluationTemplateModel evaluationTemplateModel = new EmptyEvaluationTemplateModel();
            if (evaluationTemplateEntity != null)
            {
                evaluationTemplateModel = CreateEvaluationTemplateModel(evaluationTemplateEntity);
                evaluationModel.ApplyGlobalItemsEvaluationTemplate(evaluationTemplateModel);
            }

            return new LoadedEvaluationAndTemplate(evaluationModel, evaluationTemplateModel);
        }

        /// <summary>
        /// Static, so a template can be mapped without a factory instance; it delegates to
        /// EvaluationTemplateMapper.
        /// </summary>
        public static EvaluationTemplateModel CreateEvaluationTemplateModel(EvaluationEntity evaluationTemplateEntity)
        {
            return EvaluationTemplateMapper.MapToModel(evaluationTemplateEntity);
        }

        private EvaluationModel CreateEvaluationModel(EvaluationEntity evaluationEntity)
        {
            // Default fit model settings are trimmed to the available features before anything
            // else. Fit settings stored in the entity's kinetics children are then updated against
            // the same creator.
            var fitModelCreator = new FitModelCreator(GetDefaultFitModelSettingsDependentOnAvailableFeatures());
            FitModelSettingsUpdater.UpdateFitModelSettingsDependingOnAvailableFeatures(fitModelCreator, evaluationEntity.Children.OfType<KineticsEntity>());

            // One instance is shared by the item factory and the evaluation model.
            var curveFilterManager = new CurveFilterManager();
            // The marker templates are used by the marker manager and the evaluation model, and
            // also supply missing definitions just below.
            var markerTemplatesModel = new MarkerTemplatesModel(_dataManager.MarkerTemplates);
            // An evaluation stored without marker definitions takes those of the last used template.
            if (evaluationEntity.MarkerDefinitions == null)
            {
                // The definitions are written onto the entity itself, so they stay on it after
                // loading.
                evaluationEntity.MarkerDefinitions = markerTemplatesModel.CreateMarkerDefinitionsFromLastUsedTemplate();
            }
            // The marker manager is shared by the marker model factory, the solvent correction
            // model and the evaluation model.
            var markerManager = new MarkerManager(markerTemplatesModel, new MarkerDefinitionsModel(evaluationEntity.MarkerDefinitions),
                new MarkerAssignmentsModel(evaluationEntity.MarkerAssignments));

            // When _reportPointGenerator is null, null definitions are passed; the same applies to
            // the report point editor below.
            var evaluationMethodCreator = new EvaluationMethodCreator(_evaluationMethodSaveManager, evaluationEntity,
                _reportPointGenerator?.ReportPointDefinitions);

            // The checker needs the status provider before the model exists; it is connected below.
            var pendingResultStatusProviderConnector = new PendingResultStatusProviderConnector();
            // This flag belongs to the stored evaluation and is distinct from the application-wide
            // _isGxPMode.
            var isGxPEvaluation = evaluationEntity.IsGxPPublishedProcedure;
            var evaluationUnsavedChangesChecker = new EvaluationUnsavedChangesChecker(_dataManager, isGxPEvaluation, pendingResultStatusProviderConnector);

            // A single logger instance goes to the audit trail model, the variable editor factory,
            // the item factory and the evaluation model.
            IAuditTrailLogger auditTrailLogger = new AuditTrailLoggerFactory(isGxPEvaluation).LoggerInstance;
            IAuditTrailProvider auditTrailModel = new AuditTrailModel(_dataManager, auditTrailLogger);

            // The evaluation data from the data manager backs most of the providers built below.
            var evaluationData = _dataManager.EvaluationData;
            var variableEditorFactory = new VariableEditorModelFactory(_featureManager, auditTrailLogger);
            var evaluationExportModel = new EvaluationExportModel(evaluationEntity.EvaluationExport);
            // Support for dual injection is read from the feature manager once, at creation time.
            var reportPointDefinitionsEditorModel = new ReportPointDefinitionsEditorModel(new ReportPointDefinitionsEditorDataProvider(evaluationData),
                _reportPointGenerator?.ReportPointDefinitions, _featureManager.IsAvailableFeature(InjectionFeatureValue.Dual));
            // There is one report tool model per output kind, PowerPoint and PDF, both over the
            // same entity.
            var reportToolDataModels = new[]
            {
                new ReportToolDataModel(ReportToolReportType.PowerPoint, evaluationEntity),
                new ReportToolDataModel(ReportToolReportType.PortableDocumentFormat, evaluationEntity)
            };

            // The item factory needs the evaluation model and the model needs the item factory, so
            // the callback connector is closed once the model is built.
            var callback = new EvaluationItemModelFactoryCallbackConnector();
            // One updater instance is shared by the item factory, the chip edits updater and the
            // variable edits provider.
            var injectionAssignmentsUpdater = new InjectionAssignmentsUpdater();
            var evaluationItemModelFactory = new EvaluationItemModelFactory(callback, new MarkerModelFactory(markerManager, _curveRelationships),
                evaluationData, curveFilterManager, _reportPointGenerator, _despiker, fitModelCreator, injectionAssignmentsUpdater, _featureManager,
                _isGxPMode, isGxPEvaluation, auditTrailLogger, _machineLearningForEvaluationDataManager, _machineLearningConfiguration);

            // Built after the marker manager, which it needs. See CreateSolventCorrection for the
            // recompute that happens on load.
            var solventCorrectionModel = CreateSolventCorrection(evaluationData, _curveRelationships, _despiker, evaluationEntity.SolventCorrectionEntity, markerManager);

            // One RunCurvesProvider backs both the chip edits and the variable edits providers.
            var runCurvesProvider = new RunCurvesProvider(evaluationData);
            var chipEditsProvider = new ChipEditsProvider(runCurvesProvider,
                new ChipEditsUpdater(new ChipEditsCallbackHandler(evaluationData), injectionAssignmentsUpdater));
            var variableEditsProvider = new VariableEditsProvider(runCurvesProvider, new DataEditsProvider(evaluationData), injectionAssignmentsUpdater);

            var newEvaluationItemModel = new NewEvaluationItemModel(new RunStatusProvider(evaluationData), evaluationItemModelFactory, solventCorrectionModel,
                _isGxPMode, isGxPEvaluation, _isDataIntegrationMode);

            // The evaluation's GxPFeature is derived from both the application mode and the
            // evaluation's own GxP flag.
            var evaluationModel = new EvaluationModel(evaluationEntity, new EvaluationModelDataProvider(evaluationData),
                _machineLearningForPredictionModelsEditorDataManager, _machineLearningForEvaluationDataManager, curveFilterManager, markerTemplatesModel,
                markerManager, solventCorrectionModel, evaluationItemModelFactory, newEvaluationItemModel, evaluationUnsavedChangesChecker,
                reportPointDefinitionsEditorModel, variableEditorFactory, evaluationMethodCreator, evaluationExportModel, reportToolDataModels,
                chipEditsProvider, variableEditsProvider, _isGxPMode, GxPFeature.CreateGxPFeatureForEvaluation(_isGxPMode, isGxPEvaluation),
                auditTrailLogger, auditTrailModel);

            // Neither connector reaches the model before these two calls.
            callback.Connect(evaluationModel);
            pendingResultStatusProviderConnector.Connect(evaluationModel);
            return evaluationModel;
        }

        /// <summary>
        /// Fit options are removed while every fit model is still in the list; only then are the
        /// fit models whose feature is not available dropped.
        /// </summary>
        private IEnumerable<FitSettingsEntity> GetDefaultFitModelSettingsDependentOnAvailableFeatures()
        {
            // Option removal below changes the setting entities in this list in place. Model
            // removal instead replaces the list with a filtered one.
            List<FitSettingsEntity> defaultFitModelSettings = _dataManager.ReadDefaultFitModelSettings().ToList();
            // Each fit option whose feature is not available is removed from its model's
            // parameter.
            foreach (FitModelFitOption fitModelFitOption in FitModelFitOptionFeature.FitOptionFeatureToModelParametersMapping()
                .Where(o => !_featureManager.IsAvailableFeature(o.FitModelFitOptionFeatureValue)))
            {
                RemoveFitModelFitOption(defaultFitModelSettings, fitModelFitOption);
            }

            // For each unavailable fit model feature, every setting whose Identifier equals that
            // feature's model identifier is filtered out.
            foreach (KeyValuePair<FitModelFeatureValue, string> featureToIdentifier in FitModelFeature.CreateFitModelFeatureToModelIdentifierDictionary())
            {
                if (!_featureManager.IsAvailableFeature(featureToIdentifier.Key))
                {
                    defaultFitModelSettings = defaultFitModelSettings.Where(m => !m.Identifier.Equals(featureToIdentifier.Value)).ToList();
                }
            }

            return defaultFitModelSettings;
        }

        /// <summary>
        /// Fit and StartValue are parallel lists, so the option is removed at the same index from both.
        /// </summary>
        private static void RemoveFitModelFitOption(IEnumerable<FitSettingsEntity> defaultFitModelSettings, FitModelFitOption fitModelFitOption)
        {
            // Single throws unless the fit model and the parameter are each found exactly once, so
            // every mapped option has to name an existing model and parameter.
            var parameter = defaultFitModelSettings.Single(s => s.Identifier.Equals(fitModelFitOption.FitModelIdentifier)).TemplateParameters.Items
                .Single(p => p.Name.Equals(fitModelFitOption.Parameter));
            // The option text is parsed into ParameterFitDal. Enum.Parse throws if the text names
            // no member, and Single throws unless Fit holds that value exactly once.
            var parameterFitDal = parameter.FitOptions.Fit.Single(f => f.Equals(Enum.Parse(typeof(ParameterFitDal), fitModelFitOption.FitOption)));
            // For example, with Fit [A, B, C] and StartValue [a, b, c], removing B finds index 1
            // and leaves [A, C] and [a, c].
            var index = parameter.FitOptions.Fit.IndexOf(parameterFitDal);
            parameter.FitOptions.Fit.RemoveAt(index);
            parameter.FitOptions.StartValue.RemoveAt(index);
        }

        /// <summary>
        /// A correction stored as performed is recomputed on load with its markers disabled.
        /// </summary>
        public static SolventCorrectionModel CreateSolventCorrection(EvaluationData evaluationData, ICurveRelationships curveRelationships,
            IDespiker despiker, SolventCorrectionEntity solventCorrectionEntity, MarkerManager markerManager)
        {
            // The model is built from the stored entity and shares the marker manager passed in.
            var solventCorrectionModel = new SolventCorrectionModel(new SolventCorrectionDataProvider(evaluationData), curveRelationships, despiker,
                solventCorrectionEntity, markerManager);
            if (solventCorrectionModel.SolventCorrectionPerformed)
            {
                solventCorrectionModel.PerformSolventCorrection(SolventCorrectionMarkerMode.NeverMarkCurves);
            }

            return solventCorrectionModel;
        }
    }
}
