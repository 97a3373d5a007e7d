/*
 * Builds a fully wired EvaluationModel from a stored EvaluationEntity and, when a template entity
 * is given, applies that template's global items to it. Loading first reads the default fit
 * settings and prunes them in two passes against the installed features. It then creates the
 * marker, audit trail, report, export and editor models and passes them to a second
 * CreateEvaluationModel overload, which builds the item factory, the solvent correction and the
 * model itself. Two connectors, one for pending result status and one for the item factory
 * callback, are created before the model exists and connected to it only after construction. This
 * lets the model and its collaborators refer to each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models {
    /// <summary>
    /// Holds the shared services and mode flags that are passed into every evaluation model it
    /// builds; the flags are fixed at construction and read by each later load.
    /// </summary>
    public class EvaluationFactory {
        private IEvaluationDataManager DataManager { get; }
        public IReportPointGenerator ReportPointGenerator { get; }
        public IDespiker Despiker { get; }
        public ICurveRelationships CurveRelationships { get; }
        private IEvaluationMethodSaveManager EvaluationMethodSaveManager { get; }
        private IFeatureManager FeatureManager { get; }
        /// <summary>
        /// This is the platform-wide GxP flag, distinct from the per-evaluation flag that is read
        /// from each entity's IsGxPPublishedProcedure while loading.
        /// </summary>
        private bool IsGxPMode { get; }

        private readonly bool _isDataIntegrationMode;

        private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationDataManager;
        private readonly IMachineLearningForPredictionModelsEditorDataManager _machineLearningForPredictionModelsEditorDataManager;
        private readonly IIntelligentAnalysisDebugConfiguration _intelligentAnalysisDebugConfiguration;

        private readonly IServiceModeManager _serviceModeManager;
        private readonly IXyValuesBeforeDespikingProvider _xyValuesBeforeDespikingProvider;
        private readonly IClassificationInfoProvider _classificationInfoProvider;

        /// <summary>
        /// Arguments are stored as given. ReportPointGenerator may be null, since every later use
        /// goes through ?. and then passes null report point definitions onward.
        /// </summary>
        public EvaluationFactory(IEvaluationDataManager dataManager, IReportPointGenerator reportPointGenerator, IDespiker despiker, ICurveRelationships curveRelationships, EvaluationMethodSaveManager evaluationMethodSaveManager, IFeatureManager featureManager, bool isGxPMode, bool isDataIntegrationMode,
                IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager,
                IMachineLearningForPredictionModelsEditorDataManager machineLearningForPredictionModelsEditorDataManager,
                IIntelligentAnalysisDebugConfiguration intelligentAnalysisDebugConfiguration,
                IServiceModeManager serviceModeManager, IXyValuesBeforeDespikingProvider xyValuesBeforeDespikingProvider,
                IClassificationInfoProvider classificationInfoProvider) {
            _isDataIntegrationMode = isDataIntegrationMode;
            _machineLearningForEvaluationDataManager = machineLearningForEvaluationDataManager;
            _machineLearningForPredictionModelsEditorDataManager = machineLearningForPredictionModelsEditorDataManager;
            _intelligentAnalysisDebugConfiguration = intelligentAnalysisDebugConfiguration;
            DataManager = dataManager;
            ReportPointGenerator = reportPointGenerator;
            Despiker = despiker;
            CurveRelationships = curveRelationships;
            EvaluationMethodSaveManager = evaluationMethodSaveManager;
            FeatureManager = featureManager;
            IsGxPMode = isGxPMode;
            _serviceModeManager = serviceModeManager;
            _xyValuesBeforeDespikingProvider = xyValuesBeforeDespikingProvider;
            _classificationInfoProvider = classificationInfoProvider;
        }

        /// <summary>
        /// With a null template entity, an EmptyEvaluationTemplateModel is returned and nothing is
        /// applied to the model, so callers receive a template object rather than null.
        /// </summary>
        public LoadedEvaluationAndTemplate LoadEvaluation(EvaluationEntity evaluationEntity, EvaluationEntity evaluationTemplateEntity) {
            EvaluationModel evaluationModel = CreateEvaluationModel(evaluationEntity);
            EvaluationTemplateModel evaluationTemplateModel = new EmptyEvaluationTemplateModel();
            if (evaluationTemplateEntity != null) {
                evaluationTemplateModel = CreateEvaluationTemplateModel(evaluationTemplateEntity);
                // The evaluation model must already be built here, because the template's global
                // items are applied onto it before both are returned together.
                evaluationModel.ApplyGlobalItemsEvaluationTemplate(evaluationTemplateModel);
            }

            return new LoadedEvaluationAndTemplate(evaluationModel, evaluationTemplateModel);
        }
        
        /// <summary>
        /// Static and independent of the factory's services, so callers can map a template without
        /// building an evaluation.
        /// </summary>
        public static EvaluationTemplateModel CreateEvaluationTemplateModel(EvaluationEntity evaluationTemplateEntity) {
            return EvaluationTemplateMapper.MapToModel(evaluationTemplateEntity);
        }

        private EvaluationModel CreateEvaluationModel(EvaluationEntity evaluationEntity) {
            var fitModelCreator = CreateFitModelCreator();
            // The creator's settings are adjusted using only the kinetics children of the entity,
            // before the creator is shared with the item factory.
            FitModelSettingsUpdater.UpdateFitModelSettingsDependingOnAvailableFeatures(fitModelCreator, evaluationEntity.Children.OfType<KineticsEntity>());

            CurveFilterManager curveFilterManager = new CurveFilterManager();
            MarkerTemplatesModel markerTemplatesModel = new MarkerTemplatesModel(DataManager.MarkerTemplates);
        
            // When the entity has no marker definitions, the entity itself is modified to hold
            // definitions made from the last used template, not just the model built from it.
            if (evaluationEntity.MarkerDefinitions == null) {
                evaluationEntity.MarkerDefinitions = markerTemplatesModel.CreateMarkerDefinitionsFromLastUsedTemplate();
            }
            MarkerDefinitionsModel markerDefinitionsModel =
                new MarkerDefinitionsModel(evaluationEntity.MarkerDefinitions);
            MarkerAssignmentsModel markerAssignmentsModel = new MarkerAssignmentsModel(evaluationEntity.MarkerAssignments);
            // One MarkerManager combines templates, definitions and assignments, and the same
            // instance later goes to the marker model factory, the solvent correction and the
            // evaluation model.
            MarkerManager markerManager =
                new MarkerManager(markerTemplatesModel, markerDefinitionsModel, markerAssignmentsModel);

            EvaluationMethodCreator evaluationMethodCreator =
                new EvaluationMethodCreator(EvaluationMethodSaveManager, evaluationEntity,
                    ReportPointGenerator?.ReportPointDefinitions);

            // Created unconnected so that the unsaved changes checker can take it now; it is
            // connected to the model only after the model exists, near the end of this method.
            var pendingResultStatusProviderConnector = new PendingResultStatusProviderConnector();

            // Read per entity. It drives the unsaved changes checker, the audit trail logger, the
            // item factory and the GxP feature, alongside the platform-wide IsGxPMode.
            var isGxPEvaluation = evaluationEntity.IsGxPPublishedProcedure;
            EvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker = new EvaluationUnsavedChangesChecker(DataManager, isGxPEvaluation, pendingResultStatusProviderConnector);

            // A single logger instance is shared by the audit trail model, the variable editor
            // factory, the item factory, the solvent correction and the evaluation model.
            var auditTrailLogger = new EvaluationAuditTrailLogger(isGxPEvaluation);
            IAuditTrailProvider auditTrailModel = new EvaluationAuditTrailModel(DataManager, auditTrailLogger);

            // Evaluation data is read once from the data manager and reused by every provider
            // built below, so all of them see the same instance.
            var evaluationData = DataManager.EvaluationData;
            VariableEditorModelFactory variableEditorFactory = new VariableEditorModelFactory(FeatureManager, auditTrailLogger, evaluationData.IsSingleChannel);

            EvaluationExportModel evaluationExportModel = new EvaluationExportModel(evaluationEntity.EvaluationExport);

            // Availability of the dual injection feature is passed to the report point definitions
            // editor along with the generator's current definitions.
            bool isInjectionFeatureAvailable = FeatureManager.IsAvailableFeature(InjectionFeatureValue.Dual);
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel = new ReportPointDefinitionsEditorModel(new ReportPointDefinitionsEditorDataProvider(evaluationData), ReportPointGenerator?.ReportPointDefinitions, isInjectionFeatureAvailable);

            // Two report tool models, one for PowerPoint and one for PDF output, are built over the
            // same entity.
            ReportToolDataModel[] reportToolDataModels = new[] { new ReportToolDataModel(ReportToolReportType.PowerPoint, evaluationEntity), new ReportToolDataModel(ReportToolReportType.PortableDocumentFormat, evaluationEntity) };

            EvaluationModel evaluationModel = CreateEvaluationModel(evaluationEntity, markerManager, evaluationData, curveFilterManager, fitModelCreator, isGxPEvaluation, auditTrailLogger, markerTemplatesModel, evaluationUnsavedChangesChecker, reportPointDefinitionsEditorModel, variableEditorFactory, evaluationMethodCreator, evaluationExportModel, reportToolDataModels, auditTrailModel, _machineLearningForEvaluationDataManager, _intelligentAnalysisDebugConfiguration,
                _xyValuesBeforeDespikingProvider, _classificationInfoProvider);
            // Connecting after construction closes the loop between the model and the checker that
            // was built before it; until this call, the connector holds no model.
            pendingResultStatusProviderConnector.Connect(evaluationModel);

            return evaluationModel;
        }

        /// <summary>
        /// Builds the item factory, the solvent correction, the new item model and the GxP feature,
        /// then the evaluation model, and finally connects the item factory's callback to that
        /// model.
        /// </summary>
        private EvaluationModel CreateEvaluationModel(EvaluationEntity evaluationEntity, MarkerManager markerManager, EvaluationData evaluationData, CurveFilterManager curveFilterManager, FitModelCreator fitModelCreator, bool isGxPEvaluation, IAuditTrailLogger auditTrailLogger, MarkerTemplatesModel markerTemplateModel, IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel, VariableEditorModelFactory variableEditorFactory, EvaluationMethodCreator evaluationMethodCreator, EvaluationExportModel evaluationExportModel, IEnumerable<ReportToolDataModel> reportToolDataModels,
            IAuditTrailProvider auditTrailModel, IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager,
            IIntelligentAnalysisDebugConfiguration intelligentAnalysisDebugConfiguration,
            IXyValuesBeforeDespikingProvider xyValuesBeforeDespikingProvider,
            IClassificationInfoProvider classificationInfoProvider) {
            // The item factory needs a callback into the model, but the model needs the factory,
            // so this connector is passed in now and connected once the model exists.
            EvaluationItemModelFactoryCallbackConnector callback = new EvaluationItemModelFactoryCallbackConnector();
            MarkerModelFactory markerModelFactory =
                new MarkerModelFactory(markerManager, CurveRelationships);
            // The same updater goes to both the item factory and the factory data provider, so
            // injection assignments are updated through one instance.
            InjectionAssignmentsUpdater injectionAssignmentsUpdater = new InjectionAssignmentsUpdater();

            // The display name provider wraps this unit provider, and both instances are handed to
            // the item factory and to the model.
            var concentrationUnitProvider = new ConcentrationUnitProvider(evaluationData);
            var concentrationUnitDisplayNameProvider = new ConcentrationUnitDisplayNameProvider(concentrationUnitProvider);
            EvaluationItemModelFactory evaluationItemModelFactory = new EvaluationItemModelFactory(callback, markerModelFactory, evaluationData, curveFilterManager, ReportPointGenerator, Despiker, fitModelCreator, injectionAssignmentsUpdater, FeatureManager, IsGxPMode, isGxPEvaluation, auditTrailLogger, _serviceModeManager, concentrationUnitProvider, concentrationUnitDisplayNameProvider,
                machineLearningForEvaluationDataManager, intelligentAnalysisDebugConfiguration, xyValuesBeforeDespikingProvider, classificationInfoProvider);

            // The solvent correction is created, and rerun if needed, before the model exists, so
            // the model receives it in its corrected state.
            SolventCorrectionModel solventCorrectionModel = CreateSolventCorrection(evaluationData, CurveRelationships, Despiker, evaluationEntity.SolventCorrectionEntity, markerManager, auditTrailLogger);
            
            // This provider supplies the run status to the new item model, and the chip and
            // variable edit providers to the evaluation model.
            EvaluationFactoryDataProvider evaluationFactoryDataProvider = EvaluationFactoryDataProvider.Create(evaluationData, injectionAssignmentsUpdater);
            
            NewEvaluationItemModel newEvaluationItemModel = new NewEvaluationItemModel(evaluationFactoryDataProvider.RunStatusProvider, evaluationItemModelFactory, solventCorrectionModel, IsGxPMode, isGxPEvaluation, _isDataIntegrationMode);

            // Combines the platform mode with the per-evaluation flag. For example, a GxP platform
            // loading an entity that is not a published procedure passes true and false.
            GxPFeature gxPFeature = GxPFeature.CreateGxPFeatureForEvaluation(IsGxPMode, isGxPEvaluation);
            
            EvaluationModelDataProvider evaluationModelDataProvider = new EvaluationModelDataProvider(evaluationData);
            EvaluationModel evaluationModel = new EvaluationModel(evaluationEntity, evaluationModelDataProvider, _machineLearningForPredictionModelsEditorDataManager, machineLearningForEvaluationDataManager, curveFilterManager, markerTemplateModel, markerManager, solventCorrectionModel, evaluationItemModelFactory, newEvaluationItemModel, evaluationUnsavedChangesChecker, reportPointDefinitionsEditorModel, variableEditorFactory, evaluationMethodCreator, evaluationExportModel, reportToolDataModels, evaluationFactoryDataProvider.ChipEditsProvider, evaluationFactoryDataProvider.VariableEditsProvider, IsGxPMode, gxPFeature, auditTrailLogger, auditTrailModel, concentrationUnitProvider, concentrationUnitDisplayNameProvider);
            
            callback.Connect(evaluationModel);
           
            return evaluationModel;
        }

        /// <summary>
        /// The creator receives defaults that have already been pruned of unavailable fit options
        /// and fit models.
        /// </summary>
        private FitModelCreator CreateFitModelCreator() {
            return new FitModelCreator(GetDefaultFitModelSettingsDependentOnAvailableFeatures());
        }

        /// <summary>
        /// The order matters. Option removal looks up each fit model with Single, so it runs while
        /// every model read from the data manager is still present. The model pass then returns a
        /// new list, which is why its result is reassigned.
        /// </summary>
        private IEnumerable<FitSettingsEntity> GetDefaultFitModelSettingsDependentOnAvailableFeatures() {
            List<FitSettingsEntity> defaultFitModelSettings = DataManager.ReadDefaultFitModelSettings().ToList();
            RemoveUnavailableFitOptions(defaultFitModelSettings);
            defaultFitModelSettings = RemoveUnavailableFitModelSettings(defaultFitModelSettings);
            return defaultFitModelSettings;
        }

        private void RemoveUnavailableFitOptions(List<FitSettingsEntity> defaultFitModelSettings) {
            List<FitModelFitOption> allFitModelFitOptions = FitModelFitOptionFeature.FitOptionFeatureToModelParametersMapping().ToList();
            // Every mapped option whose feature is not installed is removed. Each mapping is
            // handled once, even if two mappings share one feature value.
            foreach (FitModelFitOption fitModelFitOption in allFitModelFitOptions) {
                if (!FeatureManager.IsAvailableFeature(fitModelFitOption.FitModelFitOptionFeatureValue)) {
                    RemoveFitModelFitOption(defaultFitModelSettings, fitModelFitOption);
                }
            }
        }

        /// <summary>
        /// The method finds the one settings entity by identifier, then its one template parameter
        /// by name, then the fit entry equal to the parsed option. Single throws if any of these
        /// matches zero or several items, and Enum.Parse throws on a name that is not a
        /// ParameterFitDal. Fit and StartValue are parallel lists, so both lose the same index. For
        /// example, Fit [A,B,C] and StartValue [a,b,c] with option B give index 1, leaving [A,C]
        /// and [a,c].
        /// </summary>
        private static void RemoveFitModelFitOption(IEnumerable<FitSettingsEntity> defaultFitModelSettings, FitModelFitOption fitModelFitOption) {
            var fitSettingsEntity = defaultFitModelSettings.Single(s => s.Identifier.Equals(fitModelFitOption.FitModelIdentifier)).TemplateParameters.Items
                .Single(p => p.Name.Equals(fitModelFitOption.Parameter));
            var parameterFitDal = fitSettingsEntity.FitOptions.Fit.Single(f => f.Equals(Enum.Parse(typeof(ParameterFitDal), fitModelFitOption.FitOption)));
            var index = fitSettingsEntity.FitOptions.Fit.IndexOf(parameterFitDal);
            fitSettingsEntity.FitOptions.Fit.RemoveAt(index);
            fitSettingsEntity.FitOptions.StartValue.RemoveAt(index);
        }

        /// <summary>
        /// For each mapped feature that is not installed, the settings carrying that feature's
        /// identifier are filtered out. Because each filter builds a new list, the variable is
        /// reassigned every time, and the caller's original list is left unchanged.
        /// </summary>
        private List<FitSettingsEntity> RemoveUnavailableFitModelSettings(List<FitSettingsEntity> defaultFitModelSettings) {
            Dictionary<FitModelFeatureValue, string> featureToIdentifierDictionary = FitModelFeature.CreateFitModelFeatureToModelIdentifierDictionary();
            foreach (FitModelFeatureValue featureValue in featureToIdentifierDictionary.Keys) {
                if (!FeatureManager.IsAvailableFeature(featureValue)) {
                    string fitModelIdentifier = featureToIdentifierDictionary[featureValue];
                    defaultFitModelSettings = RemoveFitModelSetting(defaultFitModelSettings, fitModelIdentifier);
                }
            }

            return defaultFitModelSettings;
        }

        /// <summary>
        /// All entries with a matching identifier are dropped, not just the first. An identifier
        /// that is absent leaves the contents unchanged, though a new list is still returned.
        /// </summary>
        private static List<FitSettingsEntity> RemoveFitModelSetting(List<FitSettingsEntity> defaultFitModelSettings, string fitModelIdentifier) {
            defaultFitModelSettings = defaultFitModelSettings.Where(m => !m.Identifier.Equals(fitModelIdentifier)).ToList();
            return defaultFitModelSettings;
        }

        /// <summary>
        /// This is public and static so it can be used outside a full load. When the entity records
        /// that a correction was performed, the correction is recomputed at creation with the
        /// NeverMarkCurves mode.
        /// </summary>
        public static SolventCorrectionModel CreateSolventCorrection(EvaluationData evaluationData,
            ICurveRelationships curveRelationships, IDespiker despiker, SolventCorrectionEntity solventCorrectionEntity,
            MarkerManager markerManager, IAuditTrailLogger auditTrailLogger) {
            SolventCorrectionModel solventCorrectionModel = new SolventCorrectionModel(new SolventCorrectionDataProvider(evaluationData), curveRelationships, despiker, solventCorrectionEntity, markerManager);
            if (solventCorrectionModel.SolventCorrectionPerformed) {
                solventCorrectionModel.PerformSolventCorrection(SolventCorrectionMarkerMode.NeverMarkCurves);
            }
            
            return solventCorrectionModel;
        }
    }
}
