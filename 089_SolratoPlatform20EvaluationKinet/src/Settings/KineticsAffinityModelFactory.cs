/*
 * Builds a fully wired kinetics/affinity evaluation item model, either from a fresh default entity
 * or from a stored KineticsEntity. Both public entry points first derive providers from the
 * EvaluationData, a marker model and a curve filter model, then pass everything to
 * CreateKineticsAffinityModel. That method builds the blank subtraction, grouping, chart, series,
 * classifier and calculator sub-models around shared instances, such as the marker model, curve
 * filter model and injection provider, so they all observe the same state. Several connectors are
 * created empty and only linked to the finished KineticsAffinityModel after construction, because
 * that model cannot exist before its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.RmaxLigandDecay;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Stateless factory; every call builds a new object graph, and nothing is cached between
    /// calls.
    /// </summary>
    public static class KineticsAffinityModelFactory
    {
        /// <summary>
        /// Creates a new evaluation item from a default KineticsEntity for the given purpose. A new
        /// Guid becomes its identity, and marker assignments are synchronized with the global ones.
        /// </summary>
        public static KineticsAffinityModel KineticsAffinityModelWithDefaultValues(
            KineticsAffinityPurpose kineticsAffinityPurpose,
            EvaluationData evaluationData,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager,
            IMarkerModelFactory markers,
            FitModelCreator fitModelCreator,
            IDespiker despiker,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger,
            IAffinityEvaluationItemModelFactory affinityEvaluationItemModelFactory,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IMachineLearningConfiguration machineLearningConfiguration,
            bool createForRmaxControl, IFeatureManager featureManager)
        {
            // The id is generated before the model exists because the curve filter model must be
            // keyed by it; the same value is assigned to the finished model at the end, so both
            // agree.
            var kineticsEvaluationItemId = Guid.NewGuid();

            var evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);
            var seriesRunMetadataProvider = new SeriesRunMetadataProvider(evaluationData);
            var featureAvailability = CreateFeatureAvailability(featureManager);
            // The default entity depends on the single run/channel checker, filter data, injection
            // assignments, fit models, purpose and the Rmax control flag; every later sub-model is
            // built from this entity's sections.
            var kineticsEntity = KineticsAffinityModel.CreateDefaultEntity(evaluationItemDataProvider.SingleRunAndChannelChecker, curveFilterDataProvider, injectionAssignmentsProvider, fitModelCreator, kineticsAffinityPurpose, createForRmaxControl);

            var variableAndResponseInjections =
                VariableAndResponseInjectionsModel.Create(kineticsEntity.VariableAndResponseInjections);

            // Created unconnected because the marker model needs an owner, and the owner is the
            // KineticsAffinityModel that is only built further down; ConnectMarkerModelOwner
            // completes the link.
            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            var markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, kineticsEntity.MarkerAssignments);
            // Only the default path makes this call, so a new item starts aligned with the global
            // marker assignments. KineticsAffinityModelFromEntity keeps the stored local
            // assignments as they are.
            markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

            // Uses the same marker model that later goes into the kinetics model, so filtering and
            // marker state are shared rather than duplicated.
            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(kineticsEvaluationItemId,
                curveFilterDataProvider, injectionAssignmentsProvider, markerModel, kineticsEntity.CurveFilter);
            // Resolves parent curves through the filter model's view of the curve relationships.
            // The same instance is reused as the reference curve provider for series models.
            var parentCurveProvider = new ParentCurveProvider(evaluationData.CurveRelationships, curveFilterModel);

            var kineticsModel = CreateKineticsAffinityModel(
                    evaluationItemDataProvider,
                    userDefinedVariableProvider,
                    seriesRunMetadataProvider,
                    markerModel,
                    injectionAssignmentsProvider,
                    variableAndResponseInjections,
                    curveFilterModel,
                    fitModelCreator,
                    despiker,
                    kineticsEntity,
                    gxPFeature,
                    auditTrailLogger,
                    affinityEvaluationItemModelFactory,
                    parentCurveProvider,
                    machineLearningDataManager,
                    machineLearningConfiguration,
                    createForRmaxControl,
                    featureAvailability);

            // Must match the id used for the curve filter model above; a different value would
            // detach the filter model from its item.
            kineticsModel.Id = kineticsEvaluationItemId;
            // Only after this call can the marker model reach its owner. Marker operations that
            // need the owner are not expected to run before this point.
            markerModelOwnerConnector.ConnectMarkerModelOwner(kineticsModel);

            return kineticsModel;
        }

        /// <summary>
        /// Rebuilds an evaluation item from a persisted KineticsEntity. The entity's own Id keys
        /// the curve filter model, and the stored marker assignments are used without global
        /// synchronization.
        /// </summary>
        public static KineticsAffinityModel KineticsAffinityModelFromEntity(
            EvaluationData evaluationData,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager,
            KineticsEntity kineticsEntity,
            IMarkerModelFactory markers,
            FitModelCreator fitModelCreator,
            IDespiker despiker,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger,
            IAffinityEvaluationItemModelFactory affinityEvaluationItemModelFactory,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IMachineLearningConfiguration machineLearningConfiguration,
            bool createForRmaxControl, IFeatureManager featureManager)
        {
            var evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            var userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);
            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            // Same deferred-owner pattern as the default path: the connector is linked to the
            // model only after it is built.
            var markerModel =
                markers.CreateMarkerModel(markerModelOwnerConnector, kineticsEntity.MarkerAssignments);

            var variableAndResponseInjections =
                VariableAndResponseInjectionsModel.Create(kineticsEntity.VariableAndResponseInjections);

            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var seriesRunMetadataProvider = new SeriesRunMetadataProvider(evaluationData);
            // Keyed by the stored entity Id, unlike the default path, which uses a freshly
            // generated Guid.
            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(kineticsEntity.Id, curveFilterDataProvider,
                injectionAssignmentsProvider, markerModel, kineticsEntity.CurveFilter);

            var parentCurveProvider = new ParentCurveProvider(evaluationData.CurveRelationships, curveFilterModel);

            // Feature flags are read on every rebuild, so a reopened evaluation reflects the
            // feature manager's current state.
            var featureAvailability = CreateFeatureAvailability(featureManager);

            var kineticsModel = CreateKineticsAffinityModel(
                    evaluationItemDataProvider,
                    userDefinedVariableProvider,
                    seriesRunMetadataProvider,
                    markerModel,
                    injectionAssignmentsProvider,
                    variableAndResponseInjections,
                    curveFilterModel,
                    fitModelCreator,
                    despiker,
                    kineticsEntity,
                    gxPFeature,
                    auditTrailLogger,
                    affinityEvaluationItemModelFactory,
                    parentCurveProvider,
                    machineLearningDataManager,
                    machineLearningConfiguration,
                    createForRmaxControl,
                    featureAvailability);

            markerModelOwnerConnector.ConnectMarkerModelOwner(kineticsModel);

            return kineticsModel;
        }

        /// <summary>
        /// Shared assembly step for both entry points. It wires every sub-model around the given
        /// providers and entity, links the name and visibility connectors to the new model, and
        /// fills in missing machine-learning inputs.
        /// </summary>
        public static KineticsAffinityModel CreateKineticsAffinityModel(
            IEvaluationItemDataProvider dataProvider,
            IUserDefinedVariableProvider userDefinedVariableProvider,
            ISeriesRunMetadataProvider runMetadataProvider,
            MarkerModel markerModel,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionsModel variableAndResponseInjections,
            CurveFilterModel curveFilterModel,
            FitModelCreator fitModelCreator,
            IDespiker despiker,
            KineticsEntity entity,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger,
            IAffinityEvaluationItemModelFactory affinityEvaluationItemModelFactory,
            IParentCurveProvider parentCurveProvider,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IMachineLearningConfiguration machineLearningConfiguration,
            bool createForRmaxControl, KineticsAffinityFeatureAvailability featureAvailability)
        {
            // Only these three providers are checked explicitly; the other arguments are
            // dereferenced or passed on without a guard.
            if (dataProvider == null)
            {
                throw new ArgumentNullException(nameof(dataProvider));
            }

            if (userDefinedVariableProvider == null)
            {
                throw new ArgumentNullException(nameof(userDefinedVariableProvider));
            }

            if (runMetadataProvider == null)
            {
                throw new ArgumentNullException(nameof(runMetadataProvider));
            }

            // Must run before series models are created. With pending run property, report point
            // or variable edits, the stored series list is emptied, so no series model is built
            // from stale data and CreateSeriesModels returns an empty list.
            ClearSeriesListIfUpdatesPending(entity);

            // One injection provider instance is shared by blank subtraction, chart models, series
            // models and calculators, so they all resolve the same variable and response
            // injections.
            var variableAndResponseInjectionProvider = new VariableAndResponseInjectionProvider(variableAndResponseInjections);


            // Built before the series models because each series receives it and calls
            // UpdateBlankSubtraction on it during creation.
            var blankSubtractionModel = CreateBlankSubtractionModel(
                dataProvider.CurveProvider,
                markerModel,
                curveFilterModel,
                variableAndResponseInjectionProvider);


            // Grouping is based on the currently filtered curves of the shared filter model, not
            // on all curves of the evaluation.
            var groupingModel = GroupingModel.Create(entity.Grouping, userDefinedVariableProvider, curveFilterModel,
                curveFilterModel.FilteredCurves, variableAndResponseInjections);

            // A single selection object is shared by every chart-related factory below, so
            // selecting a series in one chart is visible to the others.
            var seriesModelSelection = new SeriesModelSelection();

            // Combines the stored remove-range items with the sample chart's remove-around-inject
            // setting; series models and the series model factory both receive this instance.
            var removeRangesCurveSetModel = new RemoveRangesCurveSetModel(entity.RemoveRangesCurveSetEntity,
                entity.SampleChartRanges.RemoveRangeAroundInject);

            var thumbnailSettings = KineticsThumbnailSettingsModel.Create(entity.ThumbnailSettings);

            var curveTooltipInjectionProvider = new CurveTooltipInjectionDataProvider(variableAndResponseInjections);

            // Created empty because the audit logger needs the item name before the item exists;
            // ConnectEvaluationNameProvider supplies the model afterwards.
            var evaluationItemNameProvider = new EvaluationItemNameProviderConnector();

            // The logger receives the GxP lock state from gxPFeature at construction time.
            var logger = new EvaluationItemAuditTrailLogger(evaluationItemNameProvider,
                gxPFeature.IsLocked, auditTrailLogger);

            // The grouping mode is read from the entity before the model exists so that the result
            // table can be set up to match it.
            var groupingMode = KineticsAffinityModel.GetGroupingModeInEntity(entity);

            var resultTableModel =
                new ResultTable.ResultTableModel(entity.ResultTable, fitModelCreator, groupingMode);

            var sampleRelatedModels = ChartRelatedModelsFactory.CreateSampleRelatedModels(
                entity,
                markerModel,
                seriesModelSelection,
                logger,
                variableAndResponseInjectionProvider);

            var blankRelatedModels = ChartRelatedModelsFactory.CreateBlankRelatedModels(
                entity,
                markerModel,
                seriesModelSelection,
                variableAndResponseInjectionProvider);

            var residualRelatedModels = ChartRelatedModelsFactory.CreateResidualRelatedModels(
                entity,
                markerModel,
                seriesModelSelection,
                variableAndResponseInjectionProvider);

            var referenceRelatedModels = ChartRelatedModelsFactory.CreateReferenceRelatedModels(
                entity,
                markerModel,
                seriesModelSelection,
                variableAndResponseInjectionProvider);

            // Affinity models are built on top of the sample curves, so the sample models must be
            // created first.
            var affinityRelatedModels = ChartRelatedModelsFactory.CreateAffinityRelatedModels(
                entity,
                sampleRelatedModels.Curves,
                markerModel,
                seriesModelSelection,
                variableAndResponseInjectionProvider);

            // In Rmax control mode a null calculator is returned instead of the full calculator
            // chain.
            var expectedRmaxCalculator = CreateExpectedRmaxCalculator(affinityEvaluationItemModelFactory,
                dataProvider.CurveProvider, markerModel, createForRmaxControl);

            // Supplies the next active curve from the filter model and injections; the baseline
            // difference calculator combines it with parent curves.
            var nextActiveCurveProvider =
                new NextActiveCurveProvider(curveFilterModel, variableAndResponseInjectionProvider);

            var baselineDifferenceCalculator = new BaselineDifferenceCalculator(
                parentCurveProvider,
                nextActiveCurveProvider,
                variableAndResponseInjectionProvider);

            var machineLearningFitModelCreator = new MachineLearningFitModelCreator(fitModelCreator);

            // The feature flag picks between the real calculator and a shared no-op instance.
            // Callers can use the result without checking the flag, because the no-op one is what
            // runs when the quality prediction columns feature is off.
            var kdFittedRmaxDividedByKdConstantRmaxCalculator = featureAvailability.IsQualityPredictionColumnsAvailable
                ? new KdFittedRmaxDividedByKdConstantRmaxCalculator(machineLearningFitModelCreator)
                : NoKdFittedRmaxDividedByKdConstantRmaxCalculator.Instance;

            // Wraps the result table so that series models can change which classifications are
            // visible in it.
            var visibleClassificationModifier = new VisibleClassificationsModifier(resultTableModel);

            // Series come from the entity's series list, which may already have been cleared by
            // ClearSeriesListIfUpdatesPending; in that case this is an empty list.
            var seriesModels = KineticsAffinityModelFactory.CreateSeriesModels(
                runMetadataProvider,
                curveFilterModel,
                despiker,
                parentCurveProvider,
                entity,
                removeRangesCurveSetModel,
                blankSubtractionModel,
                affinityRelatedModels,
                thumbnailSettings,
                curveTooltipInjectionProvider,
                variableAndResponseInjectionProvider,
                kdFittedRmaxDividedByKdConstantRmaxCalculator,
                visibleClassificationModifier
            );

            var seriesModelProvider =
                new SeriesModelProvider(seriesModels); // the evaluation item gets assigned as provider later

            // Series data and fit data factories feed the classifier; parent curves are needed to
            // build series data.
            var seriesDataModelFactory =
                new SeriesDataModelFactory(parentCurveProvider);

            var fitDataModelFactory = FitDataModelFactory.Instance;

            var localCurveExcludeProvider =
                new LocalCurveExcludeProvider(markerModel);

            // Machine-learning log output goes through the global LogManager instance rather than
            // through the audit trail logger.
            var machineLearningLogHandler = new MachineLearningLogHandler(LogManager.Instance);

            // The classifier reads series through seriesModelProvider, so it sees the same series
            // models as the kinetics model, including ones added later.
            var classifier = AffinityScreenClassifierFactory.Create(
                seriesModelProvider,
                seriesDataModelFactory,
                fitDataModelFactory,
                localCurveExcludeProvider,
                machineLearningFitModelCreator,
                machineLearningConfiguration,
                machineLearningLogHandler);

            // On/off models use the sample curves, the result table and the series provider, so
            // they are created after all three exist.
            var onOffRelatedModels = ChartRelatedModelsFactory.CreateOnOffRelatedModels(
                entity,
                sampleRelatedModels.Curves,
                markerModel,
                resultTableModel,
                seriesModelProvider);

            // Uses the report point found for the selected injection in the current filter model,
            // so it depends on the filter state at build time.
            var rmaxLigandDecayModel = RmaxLigandDecayModel.Create(
                dataProvider.CurveProvider,
                entity.ReportPointAdjustmentEntity,
                curveFilterModel,
                true,
                KineticsAffinityModel.FindReportPointForSelectedInjection(curveFilterModel),
                markerModel,
                curveTooltipInjectionProvider,
                parentCurveProvider);

            // Runs once the series models exist, because offsets are taken from the sample curves'
            // X alignment; only entities whose removed ranges contain NaN offsets are touched.
            AssignRangeOffsetsInOldEvaluations(seriesModels.SelectMany(s => s.SampleCurves),
                entity.RemoveRangesCurveSetEntity.Items);

            // Restores GUI state from the entity into its own model.
            var kineticsGuiStateModel = new KineticsGuiStateModel(entity.GuiState);

            // Ties the stored machine-learning settings to the data manager for the affinity
            // screen application type.
            var machineLearningSettingsModel = new MachineLearningSettingsModel(
                MachineLearningPredictionModelApplicationType.AffinityScreen,
                entity.MachineLearningSettingsEntity,
                machineLearningDataManager
            );

            var machineLearningClassifierWithDataManagerModel = new ClassifierWithDataManagerModel(
                machineLearningSettingsModel,
                classifier,
                machineLearningDataManager
            );

            // Receives the same shared dependencies as CreateSeriesModels, so series created later
            // behave like those built from the entity.
            var seriesModelFactory =
                new SeriesModelFactory(
                    runMetadataProvider,
                    curveFilterModel,
                    removeRangesCurveSetModel,
                    blankSubtractionModel,
                    affinityRelatedModels.AffinityRangeAllSeriesSettings,
                    thumbnailSettings,
                    despiker,
                    curveTooltipInjectionProvider,
                    variableAndResponseInjectionProvider,
                    parentCurveProvider,
                    kdFittedRmaxDividedByKdConstantRmaxCalculator,
                    visibleClassificationModifier);


            // All sub-models are handed over here; the connectors created empty above are still
            // unlinked at this point.
            var kineticsModel = new KineticsAffinityModel(dataProvider,
                sampleRelatedModels,
                blankRelatedModels,
                residualRelatedModels,
                referenceRelatedModels,
                affinityRelatedModels,
                onOffRelatedModels,
                rmaxLigandDecayModel,
                removeRangesCurveSetModel,
                entity,
                curveFilterModel,
                groupingModel,
                markerModel,
                seriesModelProvider,
                seriesModelFactory,
                injectionAssignmentsProvider,
                variableAndResponseInjectionProvider,
                fitModelCreator,
                machineLearningFitModelCreator,
                blankSubtractionModel,
                seriesModelSelection,
                thumbnailSettings,
                resultTableModel,
                curveTooltipInjectionProvider,
                gxPFeature,
                logger,
                kineticsGuiStateModel,
                parentCurveProvider,
                machineLearningClassifierWithDataManagerModel,
                expectedRmaxCalculator,
                baselineDifferenceCalculator,
                featureAvailability);
            
            // Completes the name connector, so audit trail entries written after this point can
            // resolve the item name.
            evaluationItemNameProvider.ConnectEvaluationNameProvider(kineticsModel);

            // Completes the provider link noted when seriesModelProvider was created;
            // VisibleAndHiddenSeriesModels is only read after this call.
            seriesModelProvider.AssignVisibilityProvider(kineticsModel);

            // Recalculates only if no series has a stored value. If any single series has one,
            // nothing is recalculated. An empty series list also satisfies All, so the calculation
            // is called then too.
            if (seriesModelProvider.VisibleAndHiddenSeriesModels.All(s => s.MachineLearning.BaselineDifference == null))
            {
                kineticsModel.CalculateBaselineDifference();
            }

            // Same all-or-nothing rule as for the baseline difference: a value stored on any one
            // series keeps every series from being recalculated.
            if (seriesModelProvider.VisibleAndHiddenSeriesModels.All(s =>
                s.MachineLearning.KdFittedRmaxDividedByKdConstantRmax == null))
            {
                kineticsModel.CalculateKdFittedRmaxDividedByKdConstantRmax();
            }

            return kineticsModel;
        }

        /// <summary>
        /// Creates one SeriesModel per entry in the entity's series list, all sharing the same
        /// filter, blank subtraction, injection and calculator instances, then applies blank
        /// subtraction to each.
        /// </summary>
        private static List<SeriesModel> CreateSeriesModels(
            ISeriesRunMetadataProvider seriesRunMetadataProvider,
            CurveFilterModel curveFilterModel,
            IDespiker despiker,
            IReferenceCurveProvider referenceProvider,
            KineticsEntity entity,
            RemoveRangesCurveSetModel removeRangesCurveSetModel,
            KineticsAffinityBlankSubtractionModel blankSubtractionModel,
            AffinityRelatedModels affinityRelatedModels,
            IQualityControlSettings thumbnailSettings,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            IKdFittedRmaxDividedByKdConstantRmaxCalculator kdFittedRmaxDividedByKdConstantRmaxCalculator,
            IVisibleClassificationsModifier visibleClassificationsModifier
        )
        {
            // ToList forces creation of every series before the blank subtraction pass below, so
            // that pass never overlaps with creation.
            var seriesModels = entity.SeriesList.Select(s =>
                SeriesModel.Create(
                    seriesRunMetadataProvider,
                    curveFilterModel,
                    removeRangesCurveSetModel,
                    blankSubtractionModel,
                    affinityRelatedModels.AffinityRangeAllSeriesSettings,
                    thumbnailSettings,
                    despiker,
                    curveTooltipInjectionProvider,
                    variableAndResponseInjectionProvider, s, referenceProvider,
                    kdFittedRmaxDividedByKdConstantRmaxCalculator,
                    visibleClassificationsModifier)).ToList();

            // the updates are done together after creation because otherwise 
            // the invalidate calls will cause NotApplicable classifications and
            // redraw is triggered which will be partially overwritten by the
            // colors from entity later causing the series to be randomly colored
            seriesModels.ForEach(s => s.UpdateBlankSubtraction());

            return seriesModels;
        }

        /// <summary>
        /// Builds the blank subtraction model with the kinetics/affinity blank definition finder.
        /// </summary>
        private static KineticsAffinityBlankSubtractionModel CreateBlankSubtractionModel(
            IEvaluationCurveProvider curveProvider,
            MarkerModel markerModel,
            CurveFilterModel curveFilterModel,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var model = new KineticsAffinityBlankSubtractionModel(curveFilterModel,
                curveProvider, markerModel, variableAndResponseInjectionProvider,
                KineticsAffinityBlankSubtractionModel.CreateBlankDefinitionFinderKineticsAffinity());
            // The finder is updated right after construction, so series models created afterwards
            // find blank definitions already resolved.
            model.UpdateBlankDefinitionFinder();
            return model;
        }

        /// <summary>
        /// Any one of the three pending-edit flags is enough to discard the stored series; the
        /// entity itself is changed, not a copy.
        /// </summary>
        private static void ClearSeriesListIfUpdatesPending(KineticsEntity entity)
        {
            if (entity.HasPendingEvaluationRunPropertiesEditUpdates ||
                entity.HasPendingReportPointEditUpdates || entity.HasPendingVariableEditUpdates)
            {
                entity.SeriesList.Clear();
            }
        }

        /// <summary>
        /// Older evaluations are detected by a NaN offset in any removed range. When one is found,
        /// every removed range of every item is set to its curve's X alignment, even ranges whose
        /// offset was already valid.
        /// </summary>
        internal static void AssignRangeOffsetsInOldEvaluations(IEnumerable<KinCurveModel> curves,
            IReadOnlyCollection<RemoveRangesCurveEntity> items)
        {
            // Fast exit: with no NaN offsets anywhere, including an empty item collection, nothing
            // is changed and no dictionary is built.
            if (!items.Any(c => c.RemovedRanges.Any(r => float.IsNaN(r.Offset))))
            {
                return;
            }

            // Curve keys must be unique; a duplicate CurveKey among the curves makes ToDictionary
            // throw.
            var curvesDictionary = curves.ToDictionary(c => c.CurveKey, c => c);

            foreach (var removeRangesCurveEntity in items)
            {
                // Example: a curve key matching a curve with XAlignment 2.5 sets all of that
                // item's ranges to 2.5. A key with no matching curve sets them to 0.
                var offset = curvesDictionary.TryGetValue(new StringKey(removeRangesCurveEntity.CurveKey),
                    out var curveModel)
                    ? curveModel.KinCurveAlignment.XAlignment
                    : 0f;

                foreach (var r in removeRangesCurveEntity.RemovedRanges)
                {
                    r.Offset = offset;
                }
            }
        }

        /// <summary>
        /// Returns a NullExpectedRmaxCalculator when the item is built for Rmax control. Otherwise
        /// it assembles the calculator from a shared core and a control factory that combines Rmax
        /// control data, positive control data and positive control grouping.
        /// </summary>
        private static IExpectedRmaxCalculator CreateExpectedRmaxCalculator(
            IAffinityEvaluationItemModelFactory affinityEvaluationItemModelFactory,
            IEvaluationCurveProvider evaluationCurveProvider,
            MarkerModel markerModel,
            bool createForRmaxControl)
        {
            if (createForRmaxControl)
            {
                return new NullExpectedRmaxCalculator();
            }

            IExpectedRmaxCalculatorCore expectedRmaxCalculatorCore = ExpectedRmaxCalculatorCore.Instance;
            // Rmax control data is obtained through the affinity evaluation item factory, and
            // positive control data through the curve provider and the marker model.
            var rmaxControlDataFactory = new RmaxControlDataFactory(affinityEvaluationItemModelFactory);
            var positiveControlDataFactory = new PositiveControlDataFactory(evaluationCurveProvider, markerModel);
            IPositiveControlGroupFactory positiveControlGroupFactory = PositiveControlGroupFactory.Instance;

            var controlFactory = new ControlFactory(rmaxControlDataFactory, positiveControlDataFactory,
                positiveControlGroupFactory);

            return new ExpectedRmaxCalculator(expectedRmaxCalculatorCore, controlFactory);
        }

        /// <summary>
        /// Queries seven feature flags once and stores the results. Later changes in the feature
        /// manager do not affect a model that has already been built.
        /// </summary>
        private static KineticsAffinityFeatureAvailability CreateFeatureAvailability(IFeatureManager featureManager)
        {
            return new KineticsAffinityFeatureAvailability(
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.ExtrapolatedCurves),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.ExpectedRmaxCurves),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.ReferenceSensorgrams),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.QualityPrediction),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.ClassificationPanel),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.ResultTableTabs),
                featureManager.IsAvailableFeature(KineticsAffinityFeatureValue.QualityPredictionColumns)
            );
        }
    }
}
