/*
 * Assembles a fully wired concentration evaluation model, either with default values for a new
 * item or from a stored ConcentrationEntity. Both entry points build providers over the evaluation
 * data, a marker model, a curve filter model, a data model and a grouping model, and create or
 * reopen the concentration groups. They then call CreateConcentrationModel, which adds the table,
 * the sensorgram chart and three concentration charts and links their curve selections. The
 * marker-owner and name-provider connectors are created before the ConcentrationModel exists and
 * are connected to it only after construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static class ConcentrationModelFactory
    {
        /// <summary>
        /// Builds a new concentration item. The entity starts as
        /// ConcentrationModel.CreateDefaultEntity returns it, and then its columns and groups are
        /// filled in.
        /// </summary>
        public static ConcentrationModel CreateConcentrationModelWithDefaultValues(
            EvaluationData evaluationData, CurveFilterManager curveFilterManager, InjectionAssignmentsProvider injectionAssignmentsProvider,
            IMarkerModelFactory markers, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // One identity is generated here and used twice: the curve filter model is created
            // with it, and it is assigned to the finished model's Id. This keeps the two in
            // agreement.
            var evaluationItemId = Guid.NewGuid();

            var evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);

            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var tableColumnVariableProvider = new UserDefinedVariableProvider(evaluationData);
            var concentrationEntity = ConcentrationModel.CreateDefaultEntity(evaluationItemDataProvider, curveFilterDataProvider, tableColumnVariableProvider, injectionAssignmentsProvider);

            var variableAndResponseModel = VariableAndResponseInjectionsModel.Create(concentrationEntity.VariableAndResponseInjections);
            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            var markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, concentrationEntity.MarkerAssignments);
            // Called only on this default path. The open path uses the stored marker assignments
            // as loaded.
            markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(evaluationItemId, curveFilterDataProvider, injectionAssignmentsProvider, markerModel, concentrationEntity.CurveFilterEntity);

            var concentrationCurveFinder = new ConcentrationCurveFinder(curveFilterModel);
            // This runs after variableAndResponseModel exists because the default columns depend
            // on its variable injection. It replaces whatever column list the default entity held,
            // and it must precede CreateTableModel, which reads concentrationEntity.Columns.
            concentrationEntity.Columns.Columns = ConcentrationEntityCreator.CreateDefaultColumns(evaluationItemDataProvider, variableAndResponseModel.VariableInjection.ToTypeAndIndexIgnoreNamedSubInjection()).ToList();
            // A new item has no selected report point and no stored groups yet, so both are passed
            // as null. The groups are produced afterwards by CreateConcentrationGroups.
            var dataModel = new ConcentrationDataModel(concentrationEntity, curveFilterModel, variableAndResponseModel, null, null, evaluationData.IsSingleChannel);

            var groupingModel = GroupingModel.Create(concentrationEntity.GroupingEntity, tableColumnVariableProvider, curveFilterModel, curveFilterModel.FilteredCurves, variableAndResponseModel);
            var groupFactory = new ConcentrationGroupFactory(dataModel, concentrationCurveFinder, groupingModel);
            // Creates groups from scratch, whereas the open path calls OpenConcentrationGroups on
            // groups already passed into the data model.
            groupFactory.CreateConcentrationGroups();

            var concentrationModel = CreateConcentrationModel(evaluationItemDataProvider, markerModel, injectionAssignmentsProvider, variableAndResponseModel, curveFilterModel,
                                                              groupingModel, concentrationEntity, dataModel, groupFactory, gxPFeature, auditTrailLogger);

            // The Id is set only after construction, so the ConcentrationModel constructor does
            // not see this value.
            concentrationModel.Id = evaluationItemId;
            // The connector was handed to the marker model before the owner existed. Connecting it
            // here closes that loop once the owner can be supplied.
            markerModelOwnerConnector.ConnectMarkerModelOwner(concentrationModel);

            return concentrationModel;
        }

        /// <summary>
        /// Reopens a stored item. Its identity comes from concentrationEntity.Id, and the model's
        /// Id is not assigned here, unlike on the default path.
        /// </summary>
        public static ConcentrationModel CreateConcentrationModelFromEntity(
            EvaluationData evaluationData, InjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager, ConcentrationEntity concentrationEntity,
            IMarkerModelFactory markers, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // If any of the three pending-edit flags is set, the stored groups are discarded.
            // ConcentrationGroupModelFactory.Open below then receives an empty collection. The
            // flags themselves are not changed here.
            if (concentrationEntity.HasPendingEvaluationRunPropertiesEditUpdates ||
                concentrationEntity.HasPendingReportPointEditUpdates ||
                concentrationEntity.HasPendingVariableEditUpdates)
            {
                concentrationEntity.ConcentrationGroups.Clear();
            }

            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            var markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, concentrationEntity.MarkerAssignments);
            var evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var tableColumnVariableProvider = new UserDefinedVariableProvider(evaluationData);

            var variableAndResponseModel = VariableAndResponseInjectionsModel.Create(concentrationEntity.VariableAndResponseInjections);
            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(concentrationEntity.Id, curveFilterDataProvider,
                                                                             injectionAssignmentsProvider, markerModel, concentrationEntity.CurveFilterEntity);
            var concentrationCurveFinder = new ConcentrationCurveFinder(curveFilterModel);
            // A stored report point is wrapped in a key. When none was stored, null reaches the
            // data model, as on the default path.
            var selectedReportPoint = concentrationEntity.SelectedReportPoint != null ? new ReportPointDataModelKey(concentrationEntity.SelectedReportPoint) : null;
            // The stored group entities are turned into group models using the variable injection
            // and the curve finder built on the filter model just created.
            IReadOnlyCollection<ConcentrationGroupModel> concentrationGroups = ConcentrationGroupModelFactory.Open(concentrationEntity.ConcentrationGroups, variableAndResponseModel.VariableInjection, concentrationCurveFinder);

            var dataModel = new ConcentrationDataModel(concentrationEntity, curveFilterModel, variableAndResponseModel, selectedReportPoint, concentrationGroups, evaluationData.IsSingleChannel);

            var groupingModel = GroupingModel.Create(concentrationEntity.GroupingEntity, tableColumnVariableProvider, curveFilterModel, curveFilterModel.FilteredCurves, variableAndResponseModel);
            var groupFactory = new ConcentrationGroupFactory(dataModel, concentrationCurveFinder, groupingModel);
            // Works from the groups already placed in the data model rather than creating new
            // ones.
            groupFactory.OpenConcentrationGroups();

            var concentrationModel = CreateConcentrationModel(evaluationItemDataProvider, markerModel, injectionAssignmentsProvider, variableAndResponseModel, curveFilterModel,
                                                              groupingModel, concentrationEntity, dataModel, groupFactory, gxPFeature, auditTrailLogger);
            markerModelOwnerConnector.ConnectMarkerModelOwner(concentrationModel);

            return concentrationModel;
        }

        /// <summary>
        /// Shared final stage of both entry points. Its order matters: the table model is built
        /// before the concentration charts that take it, and the chart curve sets are built before
        /// the synchronizer that links them.
        /// </summary>
        public static ConcentrationModel CreateConcentrationModel(IEvaluationItemDataProvider dataProvider, MarkerModel markerModel, InjectionAssignmentsProvider injectionAssignmentsProvider,
                                                                  VariableAndResponseInjectionsModel variableAndResponseInjections, CurveFilterModel filterModel, GroupingModel groupingModel,
                                                                  ConcentrationEntity concentrationEntity, ConcentrationDataModel dataModel, ConcentrationGroupFactory groupFactory,
                                                                  IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // This one curve set is shared by the table's marker assignments, the table model, the
            // selection synchronizer and the finished ConcentrationModel.
            var tableCurves = new SelectableCurves();
            var tableMarkerAssignments = new CurveMarkerAssignmentModel(tableCurves, markerModel);

            var guiStateModel = new ConcentrationGuiStateModel(concentrationEntity.GuiState);

            var thumbnailSettingsModel = ThumbnailSettingsModel.Create(concentrationEntity.ThumbnailSettings);

            // Built before the charts because each concentration chart model is constructed over
            // this table model.
            var tableModel = CreateTableModel(filterModel, concentrationEntity, dataModel, tableCurves, tableMarkerAssignments);

            var variableAndResponseInjectionProvider = new VariableAndResponseInjectionProvider(variableAndResponseInjections);
            var tooltipInjectionDataProvider = new CurveTooltipInjectionDataProvider(variableAndResponseInjections);

            // Created before the model so the audit trail logger can take it. The actual name
            // source is attached at the end, once the ConcentrationModel exists.
            var evaluationItemNameProvider = new EvaluationItemNameProviderConnector();
            // Receives the IsLocked value of the GxP feature together with the shared audit trail
            // logger. The sensorgram ranges model and the ConcentrationModel both use this item
            // logger.
            var concentrationEvaluationItemAuditTrailLogger = new EvaluationItemAuditTrailLogger(evaluationItemNameProvider, gxPFeature.IsLocked, auditTrailLogger);

            var sensorgramChartModels = CreateSensorgramChartRelatedModels(markerModel, concentrationEntity, dataModel, concentrationEvaluationItemAuditTrailLogger, tooltipInjectionDataProvider);

            var calibrationChartModels = CreateCalibrationChartRelatedModels(markerModel, concentrationEntity, tableModel, tooltipInjectionDataProvider);
            var controlSampleConcentrationChartModels = CreateControlSampleChartRelatedModels(markerModel, concentrationEntity, tableModel, tooltipInjectionDataProvider);
            var sampleConcentrationChartModels = CreateSampleChartRelatedModels(markerModel, concentrationEntity, tableModel, tooltipInjectionDataProvider);

            // Links the table curves, the sensorgram curves with their alignments, and the curves
            // of the three concentration charts.
            InitializeSelectionSynchronizer(tableCurves,
                                            sensorgramChartModels.Curves,
                                            sensorgramChartModels.AlignmentsModel,
                                            calibrationChartModels.Curves,
                                            controlSampleConcentrationChartModels.Curves,
                                            sampleConcentrationChartModels.Curves);

            var concentrationModel = new ConcentrationModel(dataProvider, markerModel, injectionAssignmentsProvider, variableAndResponseInjectionProvider, filterModel, groupingModel,
                                                            concentrationEntity, dataModel, groupFactory,
                                                            gxPFeature, calibrationChartModels, controlSampleConcentrationChartModels,
                                                            sampleConcentrationChartModels, sensorgramChartModels, tableCurves,
                                                            tableMarkerAssignments, guiStateModel, thumbnailSettingsModel, tableModel,
                                                            tooltipInjectionDataProvider,
                                                            concentrationEvaluationItemAuditTrailLogger);
            // Completes the connector created above, so names requested through the audit logger
            // can now resolve to this model.
            evaluationItemNameProvider.ConnectEvaluationNameProvider(concentrationModel);
            return concentrationModel;
        }

        /// <summary>
        /// Builds the sensorgram chart and its companions over one SelectableCurves instance. The
        /// alignments model, marker assignments, ranges model and chart all refer to that same set,
        /// which is also returned for selection syncing.
        /// </summary>
        private static SensorgramChartRelatedModels CreateSensorgramChartRelatedModels(
            MarkerModel markerModel, ConcentrationEntity concentrationEntity, ISelectedReportPointProvider dataModel,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger, ICurveTooltipInjectionDataProvider curveTooltipInjectionProvider)
        {
            // The system caption provider always returns an empty string for the sensorgram chart.
            var sensorgramCaptionModel = new ChartCaptionModel(concentrationEntity.SensorgramChart.SensorgramChartSettingsEntity.ChartCaptionEntity, new SystemCaptionProvider(() => ""));

            var sensorgramCurves = new SelectableCurves();
            // The alignments get the same curve set and the selected report point provider, so
            // preferred alignments follow the sensorgram curves.
            var alignmentsModel = CreateAlignmentsModel(concentrationEntity.SensorgramChart.AlignmentsEntity, dataModel, sensorgramCurves);
            var sensorgramMarkerAssignments = new CurveMarkerAssignmentModel(sensorgramCurves, markerModel);
            var sensorgramChartRangesModel = new SensorgramChartRangesModel(concentrationEntity.SensorgramChart.SensorgramChartSettingsEntity.ChartRangesEntity, null, sensorgramCurves, null, null, evaluationItemAuditTrailLogger);

            var sensorgramChartSettingsModel = SensorgramChartSettingsModel.Create(concentrationEntity.SensorgramChart.SensorgramChartSettingsEntity,
                                                                                   sensorgramCaptionModel, sensorgramChartRangesModel);

            // The chart's last constructor argument is passed as null here.
            var sensorgramChartModel = new SensorgramChartModel(sensorgramCurves, alignmentsModel, sensorgramChartSettingsModel, curveTooltipInjectionProvider, null);

            return new SensorgramChartRelatedModels(sensorgramChartModel, sensorgramChartSettingsModel, sensorgramCurves,
                                                    sensorgramMarkerAssignments, sensorgramChartRangesModel, alignmentsModel);
        }

        /// <summary>
        /// The calibration chart reads its data from the shared table model. Its curve set and
        /// marker assignments are new objects that are not passed to the chart model here.
        /// </summary>
        private static ConcentrationChartRelatedModels CreateCalibrationChartRelatedModels(
            MarkerModel markerModel, ConcentrationEntity concentrationEntity, ConcentrationTableModel tableModel,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionProvider)
        {
            // The lambda captures the entity and reads CalibrationCurveType each time the caption
            // is requested. Trends yields "Calibration trends" and any other type yields
            // "Calibration", and a later change of type is picked up without rebuilding.
            var calibrationChartModel = new ConcentrationChartModel(tableModel, concentrationEntity.CalibrationChartSettings,
                                                                    new SystemCaptionProvider(() => concentrationEntity.CalibrationCurveType != CalibrationCurveTypeDal.Trends ? "Calibration" : "Calibration trends"),
                                                                    curveTooltipInjectionProvider);

            var calibrationCurves = new SelectableCurves();
            var calibrationMarkerAssignments = new CurveMarkerAssignmentModel(calibrationCurves, markerModel);

            return new ConcentrationChartRelatedModels(calibrationChartModel, calibrationCurves, calibrationMarkerAssignments);
        }

        /// <summary>
        /// Same shape as the calibration builder, but it uses ControlSampleChartSettings and a
        /// fixed caption.
        /// </summary>
        private static ConcentrationChartRelatedModels CreateControlSampleChartRelatedModels(MarkerModel markerModel, ConcentrationEntity concentrationEntity,
                                                                                             ConcentrationTableModel tableModel,
                                                                                             ICurveTooltipInjectionDataProvider curveTooltipInjectionProvider)
        {
            var controlSampleConcentrationChartModel = new ConcentrationChartModel(tableModel, concentrationEntity.ControlSampleChartSettings,
                                                                                   new SystemCaptionProvider(() => "Control samples"), curveTooltipInjectionProvider);

            // A separate curve set for this chart, so its selection is tracked apart from the
            // other charts until the synchronizer links them.
            var controlSampleConcentrationCurves = new SelectableCurves();
            var controlSampleConcentrationMarkerAssignments = new CurveMarkerAssignmentModel(controlSampleConcentrationCurves, markerModel);

            return new ConcentrationChartRelatedModels(controlSampleConcentrationChartModel, controlSampleConcentrationCurves, controlSampleConcentrationMarkerAssignments);
        }

        /// <summary>
        /// Same shape again, using SampleChartSettings and the fixed caption "Samples".
        /// </summary>
        private static ConcentrationChartRelatedModels CreateSampleChartRelatedModels(MarkerModel markerModel, ConcentrationEntity concentrationEntity,
                                                                                      ConcentrationTableModel tableModel,
                                                                                      ICurveTooltipInjectionDataProvider curveTooltipInjectionProvider)
        {
            var sampleConcentrationChartModel = new ConcentrationChartModel(tableModel, concentrationEntity.SampleChartSettings,
                                                                            new SystemCaptionProvider(() => "Samples"), curveTooltipInjectionProvider);

            var sampleConcentrationCurves = new SelectableCurves();
            var sampleConcentrationMarkerAssignments = new CurveMarkerAssignmentModel(sampleConcentrationCurves, markerModel);

            return new ConcentrationChartRelatedModels(sampleConcentrationChartModel, sampleConcentrationCurves, sampleConcentrationMarkerAssignments);
        }

        /// <summary>
        /// Builds the table columns from the data model. The table model combines the entity's
        /// column definitions, the filtered curves from the filter model and the shared table curve
        /// set.
        /// </summary>
        private static ConcentrationTableModel CreateTableModel(CurveFilterModel filterModel, ConcentrationEntity concentrationEntity,
                                                                ConcentrationDataModel dataModel, SelectableCurves tableCurves,
                                                                CurveMarkerAssignmentModel tableMarkerAssignments)
        {
            // One point value provider is shared by the entity mapper and the curve point source
            // factory, so stored columns and available sources read values from the same data
            // model.
            var pointValueProvider = new PointValueProvider(dataModel);
            var curvePointSourceEntityMapper = new ConcentrationCurvePointSourceEntityMapper(pointValueProvider);
            var columnsFactory = new ColumnsFactory(curvePointSourceEntityMapper);

            // Every curve point source that can back a column, as produced by
            // ConcentrationCurvePointSourceFactory.Create.
            IReadOnlyCollection<ICurvePointSource> availableCurvePointSources = new ConcentrationCurvePointSourceFactory(pointValueProvider).Create();

            // The column models are materialized once into a read-only list, so the table receives
            // a fixed snapshot rather than a lazily re-evaluated query.
            var columnModels = columnsFactory.Create(availableCurvePointSources).ToList().AsReadOnly();

            // The mapper and the columns factory are also passed on, which lets the table map
            // further column definitions with the same point value provider.
            return new ConcentrationTableModel(concentrationEntity.Columns, dataModel, filterModel.FilteredCurves, tableCurves, tableMarkerAssignments,
                                               columnModels, curvePointSourceEntityMapper, columnsFactory);
        }

        private static void InitializeSelectionSynchronizer(
            SelectableCurves tableCurves, SelectableCurves sensorgramCurves, AlignmentsModel alignmentsModel, SelectableCurves calibrationChartCurves, SelectableCurves controlSampleChartCurves,
            SelectableCurves sampleChartCurves)
        {
            // The new synchronizer is not assigned to anything. It is created for the links its
            // constructor sets up between the table, the sensorgram and the three chart curve
            // sets.
            new ConcentrationSelectionSynchronizer(tableCurves, sensorgramCurves, alignmentsModel, new List<SelectableCurves>
            {
                calibrationChartCurves,
                controlSampleChartCurves,
                sampleChartCurves
            });
        }

        /// <summary>
        /// Preferred alignments come from a callback over the sensorgram curves and the selected
        /// report point.
        /// </summary>
        private static AlignmentsModel CreateAlignmentsModel(AlignmentsEntity alignmentsEntity, ISelectedReportPointProvider selectedReportPointProvider, SelectableCurves sensorgramCurves)
        {
            var preferredAlignments = new ReportPointPreferredAlignments(new ConcentrationPreferredReportPointCallback(sensorgramCurves, selectedReportPointProvider));

            // The normalization feature is always turned off for concentration alignments.
            return AlignmentsModelFactory.Create(alignmentsEntity, preferredAlignments, isNormalizationFeatureAvailable: false);
        }
    }
}
