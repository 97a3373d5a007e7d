/*
 * Assembles the full model graph of one epitope binning evaluation item from its persisted entity
 * and a bundle of data providers. Construction is ordered by dependency. First come filtering and
 * grouping, then one shared hierarchical updater and the sensorgram models. Curve subtraction uses
 * their alignments, and a single results provider is shared by the table, name, heat map and
 * result mapper models. The final model is built last, and some links are closed only after it
 * exists: the marker assignment on the heat map, the audit-trail name provider and the marker
 * model owner. The data provider bundle class only holds its five providers as given.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveGrouping;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    internal static class EpitopeBinningInternalModelFactory
    {
        /// <summary>
        /// Each step below consumes objects built by earlier steps, so reordering them would pass
        /// models that are not yet created. The returned model is already connected as owner of the
        /// marker model.
        /// </summary>
        public static EpitopeBinningModel CreateEpitopeBinningModel(EpitopeBinningInternalModelFactoryDataProviders dataProviders,
                                                                    CurveFilterManager curveFilterManager,
                                                                    IReportPointGenerator reportPointGenerator,
                                                                    IDespiker despiker,
                                                                    IGxPFeature gxPFeature,
                                                                    IAuditTrailLogger auditTrailLogger,
                                                                    EpitopeBinningEntity epitopeBinningEntity,
                                                                    MarkerModel markerModel,
                                                                    MarkerModelOwnerConnector markerModelOwnerConnector,
                                                                    EpitopeBinningAssignableInjectionsModel assignableInjectionsModel)
        {
            // The filter model is keyed by the entity's Id and restored from its persisted
            // CurveFilterEntity.
            var filterModel = curveFilterManager.CreateCurveFilterModel(epitopeBinningEntity.Id, dataProviders.CurveFilterDataProvider, dataProviders.InjectionAssignmentsProvider, markerModel, epitopeBinningEntity.CurveFilterEntity);
            // Grouping is built on top of the filter model, so it must follow it.
            var groupingModel = CreateGroupingModel(dataProviders.UserDefinedVariableProvider, epitopeBinningEntity, filterModel, assignableInjectionsModel);

            // This one updater is passed to every model below that takes one, so triggers
            // registered by one model are raised through the same module as all the others.
            var updater = new HierarchicalUpdateModule("Epitope Binning");
            var sensorgramRelatedModels = EpitopeBinningSensorgramRelatedModelsFactory.CreateSensorgramRelatedModels(gxPFeature, epitopeBinningEntity, markerModel, groupingModel, assignableInjectionsModel, updater);

            // The curve subtraction model takes the AlignmentsModel produced by the sensorgram
            // step, which is why it comes after that step.
            var epitopeBinningCurveSubtractionModel = EpitopeBinningCurveSubtractionModelFactory.CreateCurveSubtractionModel(dataProviders.EvaluationItemDataProvider.CurveProvider, dataProviders.CycleSubtractionDataProvider, dataProviders.InjectionAssignmentsProvider, reportPointGenerator, despiker, epitopeBinningEntity, markerModel, sensorgramRelatedModels.AlignmentsModel);

            // This single instance is shared by the curve point factory, the entity mapper, the
            // antibody names, the heat map, the result mapper and the final model, so results set
            // on it are seen by all of them.
            var epitopeBinningResultProvider = new AssignableEpitopeBinningResultsProvider();
            var curvePointSourceFactory = new EpitopeBinningCurvePointSourceFactory(assignableInjectionsModel, sensorgramRelatedModels.SensorgramModel, epitopeBinningResultProvider);
            var curvePointSourceEntityMapper = new EpitopeBinningCurvePointSourceEntityMapper(assignableInjectionsModel, epitopeBinningResultProvider, sensorgramRelatedModels.SensorgramModel);
            // The table models depend on both the curve point source factory and the entity
            // mapper, so those are created first.
            var tableRelatedModels = EpitopeBinningTableRelatedModelsFactory.CreateTableRelatedModels(dataProviders.EvaluationItemDataProvider.SingleRunAndChannelChecker, epitopeBinningEntity, markerModel, curvePointSourceFactory, filterModel, curvePointSourceEntityMapper);

            // The bin settings model is later passed as IEpitopeBinningParameters to the binner
            // and the bin grouper, and it also serves as the evaluation's parameters model.
            var epitopeBinningParameters = new EpitopeBinningBinSettingsModel(epitopeBinningEntity.BinSettings, updater);
            var antibodyNameProvider = new AntibodyNameModel(epitopeBinningEntity, epitopeBinningResultProvider, updater);
            // This step needs the table model, the bin settings and the antibody name provider,
            // which is why it comes late in the sequence.
            var resultMapperHeatMapBinChartModels =
                EpitopeBinningResultMapperHeatMapBinChartModelFactory.CreateResultMapperHeatMapBinChartModels(epitopeBinningEntity, tableRelatedModels.Table, assignableInjectionsModel, epitopeBinningParameters, groupingModel, sensorgramRelatedModels,
                    epitopeBinningResultProvider, updater, curvePointSourceFactory, antibodyNameProvider);

            var epitopeBinningModel = CreateEpitopeBinningModel(dataProviders.EvaluationItemDataProvider, dataProviders.InjectionAssignmentsProvider, gxPFeature, auditTrailLogger, epitopeBinningEntity, markerModel,
                filterModel, groupingModel, assignableInjectionsModel, epitopeBinningCurveSubtractionModel, sensorgramRelatedModels, tableRelatedModels, resultMapperHeatMapBinChartModels, epitopeBinningParameters, antibodyNameProvider, updater,
                epitopeBinningResultProvider);

            // The owner connection needs the finished model, so it is made only after
            // construction.
            markerModelOwnerConnector.ConnectMarkerModelOwner(epitopeBinningModel);
            return epitopeBinningModel;
        }

        private static GroupingModel CreateGroupingModel(IUserDefinedVariableProvider userDefinedVariableProvider, EpitopeBinningEntity epitopeBinningEntity, CurveFilterModel filterModel, Evaluation.EvaluationManagement.CurveInjection.IAssignableInjections assignableInjectionsModel)
        {
            // The grouping model is created with an empty curve sequence; no curves are supplied
            // here.
            var curves = Enumerable.Empty<Evaluation.EvaluationManagement.CurveLogic.ICurveModel>();

            // The determinator passed here decides which grouping choices are disabled for
            // injection-based grouping in this evaluation type.
            var groupingModel =
                GroupingModel.CreateWithExternalChoiceDisabling(epitopeBinningEntity.GroupingEntity, userDefinedVariableProvider, filterModel, curves, assignableInjectionsModel, new EpitopeBinningInjectionGroupingChoiceDisablingDeterminator());

            return groupingModel;
        }

        /// <summary>
        /// Builds the models that depend on the heat map and then creates the evaluation model. It
        /// closes two links that can only be set once their partner objects exist.
        /// </summary>
        private static EpitopeBinningModel CreateEpitopeBinningModel(IEvaluationItemDataProvider dataProvider, EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger,
                                                                     EpitopeBinningEntity epitopeBinningEntity, MarkerModel markerModel, CurveFilterModel filterModel, GroupingModel groupingModel,
                                                                     EpitopeBinningAssignableInjectionsModel assignableInjectionsModel, EpitopeBinningCurveSubtractionModel curveSubtractionModel, SensorgramRelatedModels sensorgramRelatedModels, TableRelatedModels tableRelatedModels,
                                                                     EpitopeBinningResultMapperHeatMapBinChartModels resultMapperHeatMapBinChart, EpitopeBinningBinSettingsModel epitopeBinningParameters, AntibodyNameModel antibodyNameProvider, IUpdateModule updater, AssignableEpitopeBinningResultsProvider epitopeBinningResultProvider)
        {
            // Only dataProvider is checked here; none of the other arguments are validated by this
            // method.
            if (dataProvider == null)
            {
                throw new ArgumentNullException(nameof(dataProvider));
            }

            // The selection joins the shared results, the table curves, the grouping and the heat
            // map, so it can only be created after the heat map bundle.
            var epitopeBinningSelection = new EpitopeBinningSelection(updater, epitopeBinningResultProvider, tableRelatedModels.Curves, groupingModel, resultMapperHeatMapBinChart.HeatMapModel);
            var curveMarkerAssignmentModel = new CurveMarkerAssignmentModel(epitopeBinningSelection, markerModel);
            // The heat map exists before the marker assignment model, which itself needs a
            // selection that needs the heat map, so the link is set afterwards instead of through
            // the constructor.
            resultMapperHeatMapBinChart.HeatMapModel.ConnectCurveMarkerAssignmentModel(curveMarkerAssignmentModel);
            // The connector starts with no name provider and is handed to the audit logger now. It
            // is connected to the evaluation model after that model is built.
            var nameProviderConnector = new EvaluationItemNameProviderConnector();

            var evaluationItemAuditTrailLogger = new EvaluationItemAuditTrailLogger(nameProviderConnector, gxPFeature.IsLocked, auditTrailLogger);
            // Thumbnail settings reuse the X and Y axis scales of the sensorgram chart settings.
            var thumbnailSettingsModel = ThumbnailSettingsModel.Create(epitopeBinningEntity.ThumbnailSettings, sensorgramRelatedModels.ChartSettingsModel.ChartSettingsModel.XAxisScale, sensorgramRelatedModels.ChartSettingsModel.ChartSettingsModel.YAxisScale);

            var epitopeBinningModel = new EpitopeBinningModel(dataProvider, injectionAssignmentsProvider, markerModel, filterModel, groupingModel, new InjectionAssignmentsCurveFilter(assignableInjectionsModel),
                assignableInjectionsModel, curveSubtractionModel, sensorgramRelatedModels, thumbnailSettingsModel, tableRelatedModels, epitopeBinningEntity, gxPFeature, new EpitopeBinningGuiStateModel(epitopeBinningEntity.GuiState),
                evaluationItemAuditTrailLogger, resultMapperHeatMapBinChart, epitopeBinningSelection, epitopeBinningParameters, antibodyNameProvider, updater, epitopeBinningResultProvider);

            // From here on, the audit logger can resolve the evaluation item's name through the
            // connector.
            nameProviderConnector.ConnectEvaluationNameProvider(epitopeBinningModel);

            return epitopeBinningModel;
        }
    }

    /// <summary>
    /// Bundles the five data providers passed to the factory. It stores each exactly as given, with
    /// no null checks, and exposes them read-only.
    /// </summary>
    internal class EpitopeBinningInternalModelFactoryDataProviders
    {
        public IEvaluationItemDataProvider EvaluationItemDataProvider { get; }
        public IUserDefinedVariableProvider UserDefinedVariableProvider { get; }
        public CurveFilterDataProvider CurveFilterDataProvider { get; }
        public ICycleSubtractionDataProvider CycleSubtractionDataProvider { get; }
        public EpitopeBinningInjectionAssignmentsProvider InjectionAssignmentsProvider { get; }

        public EpitopeBinningInternalModelFactoryDataProviders(IEvaluationItemDataProvider evaluationItemDataProvider,
                                                               IUserDefinedVariableProvider userDefinedVariableProvider,
                                                               CurveFilterDataProvider curveFilterDataProvider,
                                                               ICycleSubtractionDataProvider cycleSubtractionDataProvider,
                                                               EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            EvaluationItemDataProvider = evaluationItemDataProvider;
            UserDefinedVariableProvider = userDefinedVariableProvider;
            CurveFilterDataProvider = curveFilterDataProvider;
            CycleSubtractionDataProvider = cycleSubtractionDataProvider;
            InjectionAssignmentsProvider = injectionAssignmentsProvider;
        }
    }
}
