/*
 * Builds evaluation item models of five kinds (epitope binning, concentration, sensorgram,
 * kinetics/affinity and plot), either new with default values or rebuilt from stored item
 * entities. It hands each business factory the shared evaluation data, curve filter, marker
 * factory, injection assignments and logging services it holds. New items requested by type or by
 * kinetics purpose are registered through the callback under a default name. The Rmax control
 * model and models rebuilt from entities are returned without registration. The constructor
 * prepares two injection assignment providers over one run-curves provider.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using KineticsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsEntity;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationItemFactory
{
    public class EvaluationItemModelFactory : IEvaluationItemModelFactory
    {
        #region Private member fields

        private readonly IMarkerModelFactory _markerModelFactory;
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;
        private readonly EpitopeBinningInjectionAssignmentsProvider _epitopeBinningInjectionAssignmentsProvider;
        private readonly IDespiker _despiker;

        /// <summary>
        /// These two flags are used only when rebuilding models from entities; new items use the
        /// IGxPFeature the caller passes in.
        /// </summary>
        private readonly bool _isGxPMode;
        private readonly bool _isGxPEvaluation;
        private readonly IAuditTrailLogger _auditTrailLogger;
        private readonly IAffinityEvaluationItemModelFactory _affinityEvaluationItemModelFactory;
        private readonly IMachineLearningForEvaluationItemDataManager _machineLearningForEvaluationDataManager;
        private readonly IMachineLearningConfiguration _machineLearningConfiguration;

        #endregion

        #region Private properties

        private IEvaluationItemModelFactoryCallback Callback { get; }
        private EvaluationData EvaluationData { get; }
        private CurveFilterManager CurveFilterManager { get; }
        private IReportPointGenerator ReportPointGenerator { get; }
        private FitModelCreator FitModelCreator { get; }
        private IFeatureManager FeatureManager { get; }

        #endregion

        #region Constructor

        public EvaluationItemModelFactory(IEvaluationItemModelFactoryCallback callback, IMarkerModelFactory markerModelFactory, EvaluationData evaluationData, CurveFilterManager curveFilterManager, 
            IReportPointGenerator reportPointGenerator, IDespiker despiker, FitModelCreator fitModelCreator, InjectionAssignmentsUpdater injectionAssignmentsUpdater, IFeatureManager featureManager, bool isGxPMode, bool isGxPEvaluation, 
            IAuditTrailLogger auditTrailLogger, IMachineLearningForEvaluationItemDataManager machineLearningForEvaluationDataManager, IMachineLearningConfiguration machineLearningConfiguration)
        {
            _markerModelFactory = markerModelFactory;
            // Dual-injection availability is read once here and passed to the general provider.
            var isInjectionAssignmentsFeatureEnabled = featureManager.IsAvailableFeature(InjectionFeatureValue.Dual);
            // Both injection assignment providers read from this one run-curves provider over the
            // evaluation data.
            var runCurvesProvider = new RunCurvesProvider(evaluationData);
            _injectionAssignmentsProvider = new InjectionAssignmentsProvider(runCurvesProvider, isInjectionAssignmentsFeatureEnabled);
            // The general provider is filled at once and always registered with the updater,
            // whatever the feature flag says.
            _injectionAssignmentsProvider.UpdateInjectionAssignments();
            injectionAssignmentsUpdater.AddInjectionAssignmentsProvider(_injectionAssignmentsProvider);

            _epitopeBinningInjectionAssignmentsProvider = new EpitopeBinningInjectionAssignmentsProvider(runCurvesProvider);
            // The epitope binning provider is kept even when it is not valid, but it is then
            // neither filled nor registered. IsEpitopeBinningItemEnabled reports the same check.
            if (_epitopeBinningInjectionAssignmentsProvider.IsValid)
            {
                _epitopeBinningInjectionAssignmentsProvider.UpdateInjectionAssignments();
                injectionAssignmentsUpdater.AddInjectionAssignmentsProvider(_epitopeBinningInjectionAssignmentsProvider);
            }

            _despiker = despiker;
            _isGxPMode = isGxPMode;
            _isGxPEvaluation = isGxPEvaluation;
            _auditTrailLogger = auditTrailLogger;
            // The affinity item factory receives this instance before Callback, EvaluationData and
            // the other properties below are assigned. Anything it reads back from this factory
            // during its own construction would find them unset.
            _affinityEvaluationItemModelFactory = new AffinityEvaluationItemModelFactory(this);
            _machineLearningForEvaluationDataManager = machineLearningForEvaluationDataManager;
            _machineLearningConfiguration = machineLearningConfiguration;

            Callback = callback;
            EvaluationData = evaluationData;
            CurveFilterManager = curveFilterManager;
            ReportPointGenerator = reportPointGenerator;
            FitModelCreator = fitModelCreator;
            FeatureManager = featureManager;
        }

        #endregion

        #region IEvaluationItemModelFactory implementation

        #region Query

        /// <summary>
        /// Gets whether it is possible to add a prediction models item.
        /// </summary>
        public bool IsPredictionModelsItemAvailable => FeatureManager.IsAvailableFeature(MachineLearningFeatureValue.PredictionModelsEditor);

        /// <summary>
        /// Gets whether it is possible to add a concentration item.
        /// </summary>
        public bool IsConcentrationItemAvailable => FeatureManager.IsAvailableFeature(ConcentrationFeatureValue.EvaluationItem);

        /// <summary>
        /// Gets whether it is possible to add an epitope binning item.
        /// </summary>
        public bool IsEpitopeBinningItemAvailable => FeatureManager.IsAvailableFeature(EpitopeBinningFeatureValue.EvaluationItem);

        /// <summary>
        /// Differs from IsEpitopeBinningItemAvailable. That property checks the feature flag, while
        /// this one checks whether the run data gave a valid epitope binning provider.
        /// </summary>
        public bool IsEpitopeBinningItemEnabled => _epitopeBinningInjectionAssignmentsProvider.IsValid;

        #endregion

        /// <summary>
        /// Creates a new evaluation item model with default values and adds it to the evaluation document.
        /// </summary>
        public EvaluationItemModel CreateEvaluationItemModel(Type itemType, IGxPFeature gxPFeature)
        {
            // Types are compared with ==, so only these exact model classes match. A derived class
            // falls through to the InvalidOperationException at the end.
            if (itemType == typeof(EpitopeBinningModel))
            {
                var epitopeBinningModel = EpitopeBinningModelFactory.CreateEpitopeBinningModelWithDefaultValues(EvaluationData, _epitopeBinningInjectionAssignmentsProvider, CurveFilterManager,
                    _markerModelFactory, ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);

                // Each new model is passed to Callback.AddNewEvaluationItem with a fixed default
                // name before it is returned.
                Callback.AddNewEvaluationItem(epitopeBinningModel, "Epitope binning");
                return epitopeBinningModel;
            }

            if (itemType == typeof(ConcentrationModel))
            {
                // Unlike the sensorgram and epitope binning items, a concentration item takes
                // neither the report point generator nor the despiker.
                var concentrationModel = ConcentrationModelFactory.CreateConcentrationModelWithDefaultValues(EvaluationData, CurveFilterManager, _injectionAssignmentsProvider, _markerModelFactory, gxPFeature, _auditTrailLogger);
                Callback.AddNewEvaluationItem(concentrationModel, "Concentration");
                return concentrationModel;
            }

            if (itemType == typeof(SensorgramModel))
            {
                var sensorgramModel = SensorgramModelFactory.CreateSensorgramModelWithDefaultValues(EvaluationData, _injectionAssignmentsProvider, CurveFilterManager, _markerModelFactory, FeatureManager,
                    ReportPointGenerator, _despiker, gxPFeature, _auditTrailLogger);
                
                Callback.AddNewEvaluationItem(sensorgramModel, "Sensorgram");
                return sensorgramModel;
            }

            // A kinetics/affinity model needs a purpose that this signature cannot carry. It is
            // refused here with ArgumentException rather than falling through to the generic
            // InvalidOperationException.
            if (itemType == typeof(KineticsAffinityModel))
                throw new ArgumentException($"For {nameof(KineticsAffinityModel)}, call separate CreateKineticsAffinityEvaluationItemModel method.", nameof(itemType));

            if (itemType == typeof(PlotModel))
            {
                var plotModel = PlotModelFactory.CreateNewPlotModelWithDefaultValues(EvaluationData, _injectionAssignmentsProvider, CurveFilterManager, FeatureManager, _markerModelFactory,
                                                                                     gxPFeature, _auditTrailLogger, _machineLearningForEvaluationDataManager, ReportPointGenerator, _despiker, _machineLearningConfiguration);
                Callback.AddNewEvaluationItem(plotModel, "Plot");
                return plotModel;
            }
            
            // Thrown, without a message, for any type not matched above.
            throw new InvalidOperationException();
        }

        /// <inheritdoc />
        public EvaluationItemModel CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose, IGxPFeature gxPFeature)
        {
            // False is passed where the Rmax control path passes true. The item name comes from
            // ToText; for example, KineticsAffinityPurpose.Kinetics is added as "Kinetics".
            var kineticsAffinityModel = KineticsAffinityModelFactory.KineticsAffinityModelWithDefaultValues(kineticsAffinityPurpose, EvaluationData, _injectionAssignmentsProvider, CurveFilterManager, _markerModelFactory, FitModelCreator,
                _despiker, gxPFeature, _auditTrailLogger, _affinityEvaluationItemModelFactory, _machineLearningForEvaluationDataManager, _machineLearningConfiguration, false, FeatureManager);
            var defaultModelItemName = ToText(kineticsAffinityPurpose);
            Callback.AddNewEvaluationItem(kineticsAffinityModel, defaultModelItemName);
            return kineticsAffinityModel;
        }

        /// <inheritdoc />
        public KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel()
        {
            // Always builds an Affinity-purpose model with a non-GxP feature, passing true where
            // the other call sites pass false.
            var kineticsAffinityModel = KineticsAffinityModelFactory.KineticsAffinityModelWithDefaultValues(KineticsAffinityPurpose.Affinity, EvaluationData, _injectionAssignmentsProvider, CurveFilterManager, _markerModelFactory, FitModelCreator,
                _despiker, GxPFeature.CreateNonGxPFeature(), _auditTrailLogger, _affinityEvaluationItemModelFactory, _machineLearningForEvaluationDataManager, _machineLearningConfiguration, true, FeatureManager);

            // Unlike the other public create methods, this one does not pass the model to
            // Callback.AddNewEvaluationItem, so adding it anywhere is left to the caller.
            return kineticsAffinityModel;
        }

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
            }
            // A purpose not listed above gives an empty string, which
            // CreateKineticsAffinityEvaluationItemModel then uses as the item name.
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds a model from a stored entity without registering it through Callback.
        /// entityBase must not be null, because its GxP flag is read before the switch.
        /// </summary>
        internal EvaluationItemModel CreateEvaluationItemModel(ItemEntityBase entityBase)
        {
            var isGxPItem = entityBase.IsGxPPublishedProcedure;
            // The per-item GxP feature combines this factory's mode and evaluation flags with the
            // entity's own published-procedure flag. In the public create methods the caller
            // supplies it instead.
            var itemGxPFeature = GxPFeature.CreateGxPFeatureForEvaluationItem(_isGxPMode, _isGxPEvaluation, isGxPItem);

            switch (entityBase)
            {
                case ConcentrationEntity concentrationEntity:
                    return ConcentrationModelFactory.CreateConcentrationModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager,
                        concentrationEntity, _markerModelFactory, itemGxPFeature, _auditTrailLogger);

                case SensorgramEntity sensorgramEntity:
                    return SensorgramModelFactory.CreateSensorgramModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager, sensorgramEntity, _markerModelFactory, FeatureManager,
                        ReportPointGenerator, _despiker, itemGxPFeature, _auditTrailLogger);

                // KineticsEntity is the aliased kinetics/affinity settings entity. It is rebuilt
                // with false in the same position as the default kinetics/affinity path.
                case KineticsEntity kinetics:
                    return KineticsAffinityModelFactory.KineticsAffinityModelFromEntity(EvaluationData,
                        _injectionAssignmentsProvider, CurveFilterManager, kinetics, _markerModelFactory, FitModelCreator, _despiker,
                        itemGxPFeature, _auditTrailLogger, _affinityEvaluationItemModelFactory, _machineLearningForEvaluationDataManager, _machineLearningConfiguration, false, FeatureManager);

                case PlotEntity plotEntity:
                    return PlotModelFactory.CreatePlotModelFromEntity(CurveFilterManager, FeatureManager, EvaluationData,
                        _injectionAssignmentsProvider, plotEntity, _markerModelFactory, itemGxPFeature, _auditTrailLogger,
                        _machineLearningForEvaluationDataManager, ReportPointGenerator, _despiker, _machineLearningConfiguration);

                // Uses the epitope binning provider whether or not it was valid when the factory
                // was constructed.
                case EpitopeBinningEntity epitopeBinningEntity:
                    return EpitopeBinningModelFactory.CreateEpitopeBinningModelFromEntity(EvaluationData, _epitopeBinningInjectionAssignmentsProvider, 
                        CurveFilterManager, epitopeBinningEntity, _markerModelFactory, ReportPointGenerator, _despiker, itemGxPFeature, _auditTrailLogger);

            }
         
            // Any entity type not matched above ends here, and the exception carries no message.
            throw new InvalidOperationException();
        }
        #endregion
    }
}
