/*
 * Creates evaluation item models for the evaluation home. Each model is either new with default
 * values or restored from a stored entity, and the per-kind model factories build it from the
 * shared evaluation services held here. The constructor builds one run-curves provider over the
 * evaluation data and two injection-assignment providers on top of it. The general provider feeds
 * concentration, sensorgram, kinetics/affinity and plot models, and the other feeds only epitope
 * binning models. New items are announced through the callback with a default name, while restored
 * models and the Rmax control model are returned without it.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Manager;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models.EvaluationItemFactory
{
    public class EvaluationItemModelFactory : IEvaluationItemModelFactory
    {
        private readonly IMarkerModelFactory _markerModelFactory;
        /// <summary>
        /// Shared by concentration, sensorgram, kinetics/affinity and plot models. Its assignments
        /// are computed once in the constructor, and it is then handed to the injection assignments
        /// updater passed in.
        /// </summary>
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;
        /// <summary>
        /// Used only for epitope binning models. It is always created, but it is updated and
        /// registered only when IsValid is true at construction, and IsEpitopeBinningItemEnabled
        /// reads its current IsValid.
        /// </summary>
        private readonly EpitopeBinningInjectionAssignmentsProvider _epitopeBinningInjectionAssignmentsProvider;
        private readonly IDespiker _despiker;
        /// <summary>
        /// These two flags are combined with each entity's published-procedure flag to build the
        /// GxP feature when an item is restored from an entity. New items get their GxP feature
        /// from the caller instead.
        /// </summary>
        private readonly bool _isGxPMode;
        private readonly bool _isGxPEvaluation;
        private readonly EvaluationManagement.AuditTrail.IAuditTrailLogger _auditTrailLogger;
        private readonly IAffinityEvaluationItemModelFactory _affinityEvaluationItemModelFactory;
        private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationDataManager;
        private readonly IIntelligentAnalysisDebugConfiguration _intelligentAnalysisDebugConfiguration;
        private readonly IMachineLearningConfiguration _machineLearningConfiguration;
        private readonly IXyValuesBeforeDespikingProvider _xyValuesBeforeDespikingProvider;
        private readonly IClassificationInfoProvider _classificationInfoProvider;
        private readonly IConcentrationUnitProvider _concentrationUnitProvider;
        private readonly IConcentrationUnitDisplayNameProvider _concentrationUnitDisplayNameProvider;
        private readonly IServiceModeManager _serviceModeManager;

        private IEvaluationItemModelFactoryCallback Callback { get; }
        private EvaluationData EvaluationData { get; }
        private CurveFilterManager CurveFilterManager { get; }
        private IReportPointGenerator ReportPointGenerator { get; }
        private FitModelCreator FitModelCreator { get; }
        private IFeatureManager FeatureManager { get; }

        public EvaluationItemModelFactory(
            IEvaluationItemModelFactoryCallback callback,
            IMarkerModelFactory markerModelFactory,
            EvaluationData evaluationData,
            CurveFilterManager curveFilterManager,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            FitModelCreator fitModelCreator,
            InjectionAssignmentsUpdater injectionAssignmentsUpdater,
            IFeatureManager featureManager,
            bool isGxPMode,
            bool isGxPEvaluation,
            IAuditTrailLogger auditTrailLogger,
            IServiceModeManager serviceModeManager,
            IConcentrationUnitProvider concentrationUnitProvider,
            IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider,
            IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager,
            IIntelligentAnalysisDebugConfiguration intelligentAnalysisDebugConfiguration,
            IXyValuesBeforeDespikingProvider xyValuesBeforeDespikingProvider,
            IClassificationInfoProvider classificationInfoProvider
            )
        {
            _markerModelFactory = markerModelFactory;
            _serviceModeManager = serviceModeManager;
            _concentrationUnitProvider = concentrationUnitProvider;
            _concentrationUnitDisplayNameProvider = concentrationUnitDisplayNameProvider;

            // The general provider takes dual injections into account only when the feature
            // manager makes the Dual injection feature available.
            var isDualInjectionFeatureAvailable = featureManager.IsAvailableFeature(InjectionFeatureValue.Dual);
            // Both assignment providers read curves through this single provider over the same
            // evaluation data.
            var runCurvesProvider = new RunCurvesProvider(evaluationData);
            _injectionAssignmentsProvider = new InjectionAssignmentsProvider(runCurvesProvider, isDualInjectionFeatureAvailable);
            // Assignments are computed before the provider is registered, so they are already
            // filled when the first model is created from it.
            _injectionAssignmentsProvider.UpdateInjectionAssignments();
            injectionAssignmentsUpdater.AddInjectionAssignmentsProvider(_injectionAssignmentsProvider);

            _epitopeBinningInjectionAssignmentsProvider = new EpitopeBinningInjectionAssignmentsProvider(runCurvesProvider);
            // When the run data is not valid for epitope binning, the provider is neither updated
            // nor registered, and IsEpitopeBinningItemEnabled reports false. Creating an epitope
            // binning model still passes this provider along.
            if (_epitopeBinningInjectionAssignmentsProvider.IsValid)
            {
                _epitopeBinningInjectionAssignmentsProvider.UpdateInjectionAssignments();
                injectionAssignmentsUpdater.AddInjectionAssignmentsProvider(_epitopeBinningInjectionAssignmentsProvider);
            }

            _despiker = despiker;
            _isGxPMode = isGxPMode;
            _isGxPEvaluation = isGxPEvaluation;
            // Every model factory below receives this adapter rather than the logger given to the
            // constructor.
            _auditTrailLogger = new AuditTrailLoggerAdapter(auditTrailLogger);
            // The affinity item factory receives this instance while it is still being
            // constructed. Fields assigned after this line, such as Callback and EvaluationData,
            // are still unset at that moment.
            _affinityEvaluationItemModelFactory = new AffinityEvaluationItemModelFactory(this);
            _machineLearningForEvaluationDataManager = machineLearningForEvaluationDataManager;
            _intelligentAnalysisDebugConfiguration = intelligentAnalysisDebugConfiguration;
            // Built once from the debug configuration's auto-export and distance-probability
            // settings. Every plot and kinetics/affinity model created or restored here shares
            // this one configuration.
            _machineLearningConfiguration = new MachineLearningConfiguration(intelligentAnalysisDebugConfiguration.AutoExportTrainPredict, intelligentAnalysisDebugConfiguration.DistinctDistanceToTrainingDataProbabilities);
            _xyValuesBeforeDespikingProvider = xyValuesBeforeDespikingProvider;
            _classificationInfoProvider = classificationInfoProvider;

            Callback = callback;
            EvaluationData = evaluationData;
            CurveFilterManager = curveFilterManager;
            ReportPointGenerator = reportPointGenerator;
            FitModelCreator = fitModelCreator;
            FeatureManager = featureManager;
        }

        #region IEvaluationItemModelFactory Members

        /// <summary>
        /// These availability checks ask the feature manager each time they are read, so they
        /// follow the current feature state rather than a value cached at construction.
        /// </summary>
        public bool IsPredictionModelsItemAvailable
            => FeatureManager.IsAvailableFeature(MachineLearningFeatureValue.PredictionModelsEditor);

        public bool IsConcentrationItemAvailable => FeatureManager.IsAvailableFeature(ConcentrationFeatureValue.EvaluationItem);

        public bool IsEpitopeBinningItemAvailable => FeatureManager.IsAvailableFeature(EpitopeBinningFeatureValue.EvaluationItem);

        public bool IsEpitopeBinningItemEnabled => _epitopeBinningInjectionAssignmentsProvider.IsValid;

        /// <summary>
        /// Dispatches on the exact requested type, so a subclass of a listed model type falls
        /// through to the final InvalidOperationException. Each created model is announced to the
        /// callback with a fixed default name before it is returned. Kinetics and affinity items
        /// need a purpose, so they must go through CreateKineticsAffinityEvaluationItemModel.
        /// </summary>
        public EvaluationItemModel CreateEvaluationItemModel(Type itemType, IGxPFeature gxPFeature)
        {
            if (itemType == typeof(EpitopeBinningModel))
            {
                // Epitope binning is the only kind built on the epitope-binning assignments
                // provider rather than the general one.
                var model = EpitopeBinningModelFactory.CreateEpitopeBinningModelWithDefaultValues(EvaluationData,
                    _epitopeBinningInjectionAssignmentsProvider, CurveFilterManager, _markerModelFactory,
                    ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);
                Callback.AddNewEvaluationItem(model, "Epitope binning");
                return model;
            }
            else if (itemType == typeof(ConcentrationModel))
            {
                var model = ConcentrationModelFactory.CreateConcentrationModelWithDefaultValues(EvaluationData,
                    CurveFilterManager, _injectionAssignmentsProvider, _markerModelFactory, gxPFeature,
                    _auditTrailLogger);
                Callback.AddNewEvaluationItem(model, "Concentration");
                return model;
            }
            else if (itemType == typeof(SensorgramModel))
            {
                var model = SensorgramModelFactory.CreateSensorgramModelWithDefaultValues(EvaluationData,
                    _injectionAssignmentsProvider, CurveFilterManager,
                    _markerModelFactory, FeatureManager, ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);
                Callback.AddNewEvaluationItem(model, "Sensorgram");
                return model;
            }
            else if (itemType == typeof(KineticsAffinityModel))
            {
                throw new ArgumentException("For KineticsAffinityModel, call separate CreateKineticsAffinityEvaluat" +
                                            "ionItemModel method.", nameof(itemType));
            }
            else if (itemType == typeof(PlotModel))
            {
                var model = PlotModelFactory.CreateNewPlotModelWithDefaultValues(EvaluationData,
                    _injectionAssignmentsProvider,
                    CurveFilterManager, FeatureManager,
                    _markerModelFactory, gxPFeature, _auditTrailLogger,
                    _machineLearningForEvaluationDataManager, ReportPointGenerator, _despiker,
                    _machineLearningConfiguration);
                Callback.AddNewEvaluationItem(model, "Plot");
                return model;
            }
            else
            {
                // Any type not listed above ends here, including a null type, since null never
                // equals a typeof result.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds a new kinetics, affinity or combined item for the given purpose, using the
        /// caller's GxP feature, and names it from that purpose. For example, Kinetics gives the
        /// default name "Kinetics".
        /// </summary>
        public EvaluationItemModel CreateKineticsAffinityEvaluationItemModel(
            KineticsAffinityPurpose kineticsAffinityPurpose, IGxPFeature gxPFeature)
        {
            var model = KineticsAffinityModelFactory.KineticsAffinityModelWithDefaultValues(kineticsAffinityPurpose,
                EvaluationData, _injectionAssignmentsProvider,
                CurveFilterManager, _markerModelFactory, FitModelCreator, _despiker, gxPFeature, _auditTrailLogger,
                _affinityEvaluationItemModelFactory,
                _machineLearningForEvaluationDataManager, _machineLearningConfiguration,
                createForRmaxControl: false, FeatureManager);
            var defaultName = ToText(kineticsAffinityPurpose);
            Callback.AddNewEvaluationItem(model, defaultName);
            return model;
        }

        /// <summary>
        /// Builds an affinity model flagged for Rmax control, always with a non-GxP feature. Unlike
        /// the other creation methods, it is not passed to the callback, so it is not added as a
        /// new evaluation item here.
        /// </summary>
        public KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel()
        {
            var model = KineticsAffinityModelFactory.KineticsAffinityModelWithDefaultValues(
                KineticsAffinityPurpose.Affinity,
                EvaluationData, _injectionAssignmentsProvider,
                CurveFilterManager, _markerModelFactory, FitModelCreator, _despiker, GxPFeature.CreateNonGxPFeature(),
                _auditTrailLogger,
                _affinityEvaluationItemModelFactory,
                _machineLearningForEvaluationDataManager, _machineLearningConfiguration,
                createForRmaxControl: true, FeatureManager);
            return model;
        }

        /// <summary>
        /// Forwards to the callback, because this factory keeps no list of items itself.
        /// </summary>
        public void RemoveHiddenItem(EvaluationItemModel item)
        {
            Callback.RemoveHiddenItem(item);
        }
        #endregion

        /// <summary>
        /// Maps a purpose to its default item name. A purpose value not listed yields an empty
        /// name.
        /// </summary>
        private static string ToText(KineticsAffinityPurpose defaultPurpose)
        {
            switch (defaultPurpose)
            {
                case KineticsAffinityPurpose.KineticsAffinity:
                    return "Kinetics and affinity";
                case KineticsAffinityPurpose.Kinetics:
                    return "Kinetics";
                case KineticsAffinityPurpose.Affinity:
                    return "Affinity";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Restores a model from a stored entity. The GxP feature is derived from the factory's GxP
        /// mode and evaluation flags together with the entity's published-procedure flag. Restored
        /// models are not passed to the callback. A null entity fails with NullReferenceException
        /// when its flag is read, before the type switch runs.
        /// </summary>
        internal EvaluationItemModel CreateEvaluationItemModel(ItemEntityBase entityBase)
        {
            var isGxPPublishedProcedure = entityBase.IsGxPPublishedProcedure;
            var gxPFeature = GxPFeature.CreateGxPFeatureForEvaluationItem(_isGxPMode, _isGxPEvaluation,
                isGxPPublishedProcedure);
            // Type patterns are tried top to bottom and the first match wins. An entity type that
            // derives from another listed type must therefore come before its base to reach its
            // own branch.
            switch (entityBase)
            {
                case ConcentrationEntity concentrationEntity:
                    return ConcentrationModelFactory.CreateConcentrationModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager, concentrationEntity, _markerModelFactory,
                        gxPFeature, _auditTrailLogger);
                case SensorgramEntity sensorgramEntity:
                    return SensorgramModelFactory.CreateSensorgramModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager, sensorgramEntity, _markerModelFactory,
                        FeatureManager, ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);
                // No purpose is passed when restoring, unlike new kinetics/affinity items, and
                // restored kinetics models are always built with createForRmaxControl false.
                case KineticsEntity kineticsEntity:
                    return KineticsAffinityModelFactory.KineticsAffinityModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager, kineticsEntity, _markerModelFactory,
                        FitModelCreator, _despiker, gxPFeature, _auditTrailLogger,
                        _affinityEvaluationItemModelFactory,
                        _machineLearningForEvaluationDataManager, _machineLearningConfiguration,
                        createForRmaxControl: false, FeatureManager);
                case PlotEntity plotEntity:
                    return PlotModelFactory.CreatePlotModelFromEntity(CurveFilterManager, FeatureManager,
                        EvaluationData, _injectionAssignmentsProvider, plotEntity, _markerModelFactory,
                        gxPFeature, _auditTrailLogger, _machineLearningForEvaluationDataManager,
                        ReportPointGenerator,
                        _despiker, _machineLearningConfiguration);
                case EpitopeBinningEntity epitopeBinningEntity:
                    return EpitopeBinningModelFactory.CreateEpitopeBinningModelFromEntity(EvaluationData,
                        _epitopeBinningInjectionAssignmentsProvider, CurveFilterManager, epitopeBinningEntity,
                        _markerModelFactory, ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);
                default:
                    // Entity kinds without a branch above end here, including any other
                    // ItemEntityBase subtype.
                    throw new InvalidOperationException();
            }
        }
    }
}
