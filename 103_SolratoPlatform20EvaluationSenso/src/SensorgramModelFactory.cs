/*
 * Builds a fully wired SensorgramModel either from a fresh default entity or from a stored
 * SensorgramEntity. Both public entry points create the evaluation data providers, a marker model
 * and a curve filter model, then hand everything to CreateSensorgramModel, which assembles
 * grouping, selection, alignments, chart settings, subtraction, table and GUI state around one
 * entity. Several sub-models share the same instances, notably one SelectableCurves object and one
 * marker model, so selection and marker changes are seen everywhere. Two connectors are created
 * before the model exists and bound to it only after construction, which lets parts built earlier
 * reach the finished sensorgram.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.CurveLogic;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    /// <summary>
    /// Factory for <see cref="SensorgramModel"/>.
    /// </summary>
    public static class SensorgramModelFactory
    {
        /// <summary>
        /// Creates a new sensorgram model with a new entity and with the default values for the sensorgram model members.
        /// </summary>
        /// <param name="evaluationData">The data for the current evaluation.</param>
        /// <param name="injectionAssignmentsProvider">The injection assignements provider.</param>
        /// <param name="curveFilterManager">The curve filter manager.</param>
        /// <param name="markers">The markers factory.</param>
        /// <param name="featureManager">The feature manager.</param>
        /// <param name="reportPointGenerator">Calculates report point values.</param>
        /// <param name="despiker">Smoothes the curve response.</param>
        /// <param name="gxPFeature">The GxP-Feature.</param>
        /// <returns>The new sensorgram model.</returns>
        public static SensorgramModel CreateSensorgramModelWithDefaultValues(EvaluationData evaluationData, InjectionAssignmentsProvider injectionAssignmentsProvider, CurveFilterManager curveFilterManager, IMarkerModelFactory markers, IFeatureManager featureManager, IReportPointGenerator reportPointGenerator, IDespiker despiker, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // The fresh identifier is needed before the model exists, because the curve filter
            // model below is keyed by it; it is assigned to the finished model near the end.
            var id = Guid.NewGuid();

            var itemDataProvider = new EvaluationItemDataProvider(evaluationData);

            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            // These providers go both to CreateDefaultEntity and to the model builders, so the
            // default entity and the models read the same evaluation data.
            var userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);

            // New Entity
            var entity = SensorgramModel.CreateDefaultEntity(itemDataProvider, curveFilterDataProvider, userDefinedVariableProvider, injectionAssignmentsProvider);

            // Markers
            var markerOwnerConnector = new MarkerModelOwnerConnector();
            // The marker model receives the connector rather than its owner, because the owning
            // sensorgram model is only built further down and is bound through
            // ConnectMarkerModelOwner after construction.
            var markerModel = markers.CreateMarkerModel(markerOwnerConnector, entity.MarkerAssignments);

            // Called only in this default-values path: the new entity's marker assignments are
            // brought in line with the global ones before the filter model and sensorgram model
            // receive the marker model.
            markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

            // Model
            var filterModel = curveFilterManager.CreateCurveFilterModel(id, curveFilterDataProvider, injectionAssignmentsProvider, markerModel, entity.CurveFilterEntity);

            // All further wiring happens in CreateSensorgramModel, which is shared with the
            // entity-based path so both produce identically structured models.
            var sensorgramModel = CreateSensorgramModel(
                featureManager,
                evaluationData,
                itemDataProvider,
                userDefinedVariableProvider,
                injectionAssignmentsProvider,
                reportPointGenerator,
                despiker,
                markerModel,
                filterModel,
                entity,
                gxPFeature,
                auditTrailLogger);

            // Alignments are updated only in this default-values path, and only after the whole
            // model, including its chart model, has been built.
            sensorgramModel.SensorgramChartModel.AlignmentsModel.UpdateAlignments();
            // Assigning the Id here means the same Guid identifies both the model and its curve
            // filter model.
            sensorgramModel.Id = id;

            // The marker owner is the sensorgram
            markerOwnerConnector.ConnectMarkerModelOwner(sensorgramModel);

            return sensorgramModel;
        }

        /// <summary>
        /// Creates a sensorgram model from a sensorgram entity.
        /// </summary>
        /// <param name="evaluationData">The data for the current evaluation.</param>
        /// <param name="injectionAssignmentsProvider">The injection assignements provider.</param>
        /// <param name="curveFilterManager">The curve filter manager.</param>
        /// <param name="sensorgramEntity">The sensorgram entity.</param>
        /// <param name="markers">The markers factory.</param>
        /// <param name="featureManager">The feature manager.</param>
        /// <param name="reportPointGenerator">Calculates report point values.</param>
        /// <param name="despiker">Smoothes the curve response.</param>
        /// <param name="gxPFeature">The GxP-Feature.</param>
        /// <returns>The new sensorgram model.</returns>
        public static SensorgramModel CreateSensorgramModelFromEntity(EvaluationData evaluationData, InjectionAssignmentsProvider injectionAssignmentsProvider, CurveFilterManager curveFilterManager, SensorgramEntity sensorgramEntity, IMarkerModelFactory markers, IFeatureManager featureManager, IReportPointGenerator reportPointGenerator, IDespiker despiker, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // Markers
            var markerOwnerConnector = new MarkerModelOwnerConnector();
            // Marker assignments come from the stored entity, and unlike the default path they are
            // not synchronized with the global assignments here.
            var markerModel = markers.CreateMarkerModel(markerOwnerConnector, sensorgramEntity.MarkerAssignments);

            // Data providers
            var itemDataProvider = new EvaluationItemDataProvider(evaluationData);
            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);

            // The filter model is keyed by the stored entity's Id, matching the role of the Guid
            // used for new sensorgrams in the other factory method.
            var filterModel = curveFilterManager.CreateCurveFilterModel(sensorgramEntity.Id, curveFilterDataProvider, injectionAssignmentsProvider, markerModel, sensorgramEntity.CurveFilterEntity);

            var model = CreateSensorgramModel(
                featureManager,
                evaluationData,
                itemDataProvider,
                userDefinedVariableProvider,
                injectionAssignmentsProvider,
                reportPointGenerator,
                despiker,
                markerModel,
                filterModel,
                sensorgramEntity,
                gxPFeature,
                auditTrailLogger);
            
            // The marker owner is the sensorgram
            markerOwnerConnector.ConnectMarkerModelOwner(model);
            
            // This path neither calls UpdateAlignments nor sets Id on the returned model; both
            // stay as CreateSensorgramModel leaves them.
            return model;
        }

        /// <summary>
        /// Creates a new <see cref="SensorgramModel"/>.
        /// </summary>
        /// <param name="featureManager">Access to features.</param>
        /// <param name="evaluationData">All data of the evaluation.</param>
        /// <param name="dataProvider">Access to all curves of the evaluation.</param>
        /// <param name="userDefinedVariableProvider">Access to user defined variables.</param>
        /// <param name="injectionAssignmentsProvider">The injection assignments provider.</param>
        /// <param name="reportPointGenerator">Calculates report point values.</param>
        /// <param name="despiker">Smoothes the curve response.</param>
        /// <param name="markerModel">The marker model.</param>
        /// <param name="filterModel">Contains the curve filter collection and calculations for the <see cref="SensorgramModel"/>.</param>
        /// <param name="entity">The entity that represents the sensorgram.</param>
        /// <param name="gxPFeature">The GxP-Feature.</param>
        /// <returns>The new sensorgram model.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataProvider"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="userDefinedVariableProvider"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="injectionAssignmentsProvider"/> is <c>null</c>.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Creating the SensorgramModel with dependency injection requires many dependencies. Consider instead to refactor the SensorgramModel to avoid this warning.")]
        public static SensorgramModel CreateSensorgramModel(IFeatureManager featureManager, EvaluationData evaluationData, EvaluationItemDataProvider dataProvider, IUserDefinedVariableProvider userDefinedVariableProvider, InjectionAssignmentsProvider injectionAssignmentsProvider, IReportPointGenerator reportPointGenerator, IDespiker despiker, MarkerModel markerModel, CurveFilterModel filterModel, SensorgramEntity entity, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger)
        {
            // Only these three arguments are checked; the exceptions carry the parameter name as a
            // plain string.
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (userDefinedVariableProvider == null)
            {
                throw new ArgumentNullException("userDefinedVariableProvider");
            }

            if (injectionAssignmentsProvider == null)
            {
                throw new ArgumentNullException("injectionAssignmentsProvider");
            }

            // The Normalization feature decides the is2DAvailable flag that the alignments factory
            // receives below.
            var is2DAvailable = featureManager.IsAvailableFeature(SensorgramFeatureValue.Normalization);

            // Injections
            var variableAndResponseInjections = VariableAndResponseInjectionsModel.Create(entity.VariableAndResponseInjections);

            // Grouping
            var groupingModel = GroupingModel.Create(entity.GroupingEntity, userDefinedVariableProvider, filterModel, filterModel.FilteredCurves, variableAndResponseInjections);

            // Selected Curves
            var selectedCurvesModel = new SelectableCurves();

            // CurveAssignments
            var curveAssignmentsModel = new CurveMarkerAssignmentModel(selectedCurvesModel, markerModel);

            // Alignments
            var preferredAlignments = new SensorgramPreferredAlignments(filterModel, variableAndResponseInjections);
            // Alignment state is restored from the chart entity, with preferred alignments derived
            // from the filter model and the variable and response injections.
            var alignmentsModel = AlignmentsModelFactory.Create(entity.ChartTabEntity.SensorgramChartEntity.AlignmentsEntity, preferredAlignments, is2DAvailable);

            // Curves provider
            var filteredCurveProvider = new GroupingModelCurvesProvider(groupingModel);

            // Chart settings
            var chartCaptionModel = new ChartCaptionModel(
                entity.ChartTabEntity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartCaptionEntity,
                CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(selectedCurvesModel, groupingModel));

            // Remove Ranges
            var removeRangesCurveSetModel = new RemoveRangesCurveSetModel(entity.RemoveRangesCurveSetEntity);

            // This connector is bound to the sensorgram model only at the very end, so the audit
            // log writer created next can resolve the item name once construction is complete.
            var evaluationItemNameProvider = new EvaluationItemNameProviderConnector();
            // The lock state from gxPFeature and the shared audit trail logger go into one writer
            // that is also handed to the chart ranges model and the sensorgram model.
            var auditTrailLogWriter = new EvaluationItemAuditTrailLogger(evaluationItemNameProvider, gxPFeature.IsLocked, auditTrailLogger);

            var sensorgramXAlignmentProvider = new SensorgramXAlignmentProvider();

            // Chart ranges get the grouped curves through GroupingModelCurvesProvider together
            // with the shared selection, remove-ranges and audit log models.
            var chartRanges = new SensorgramChartRangesModel(
                entity.ChartTabEntity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartRangesEntity,
                filteredCurveProvider,
                selectedCurvesModel,
                removeRangesCurveSetModel,
                sensorgramXAlignmentProvider,
                auditTrailLogWriter);

            // Chart settings combine the stored settings entity with the caption model, whose
            // system caption depends on the current selection and grouping, and with the chart
            // ranges.
            var sensorgramChartSettingsModel = SensorgramChartSettingsModel.Create(entity.ChartTabEntity.SensorgramChartEntity.SensorgramChartSettingsEntity, chartCaptionModel, chartRanges);
            // Thumbnail settings take the X and Y axis scales from the chart settings, so the
            // chart settings model must be built first.
            var thumbnailSettingsModel = ThumbnailSettingsModel.Create(entity.ThumbnailSettings, sensorgramChartSettingsModel.ChartSettingsModel.XAxisScale, sensorgramChartSettingsModel.ChartSettingsModel.YAxisScale);

            // Cycle export subtraction needs Blank injection provider 
            var variableAndResponseInjectionProvider = new VariableAndResponseInjectionProvider(variableAndResponseInjections);
            // The blank injection provider reads through the same
            // VariableAndResponseInjectionProvider that the sensorgram model later receives.
            var blankInjectionDataProvider = new BlankInjectionProvider(variableAndResponseInjectionProvider);

            // Cycle Subtraction
            var alignmentCurveModelFactory = new AlignmentCurveModelFactory();
            var cycleSubtractionDataProvider = new CycleSubtractionDataProvider(evaluationData);
            // Cycle subtraction works on the evaluation's complete curve provider rather than the
            // filtered curves, reuses the marker model's curve relationships and the alignments
            // model, and normalizes curves with the same zero as the alignment.
            var cycleSubtractionModel = CurveSubtractionModelFactory.CreateCurveSubtractionModel(
                dataProvider.CurveProvider,
                cycleSubtractionDataProvider,
                reportPointGenerator,
                despiker,
                markerModel.CurveRelationships,
                markerModel,
                blankInjectionDataProvider,
                alignmentsModel,
                alignmentCurveModelFactory,
                CurveNormalizationZeroMode.SameZeroAsAlignment,
                removeRangesCurveSetModel,
                entity.ChartTabEntity.CurveSubtractionEntity);

            // Column Calculator
            var selectedCurvesModelModel = new GroupingModelAllCurvesCallback(groupingModel);

            // Table
            var curvePointSourceEntityMapper = new SensorgramCurvePointSourceEntityMapper();
            // The mapper instance is shared by the columns factory and the table model.
            var columnsFactory = new ColumnsFactory(curvePointSourceEntityMapper);
            // The table starts from the stored column entities, the shared selection and
            // curve-marker assignment models, and general plus curve-point-source columns.
            var tableModel = new SensorgramTableModel(
                entity.Columns,
                selectedCurvesModel,
                curveAssignmentsModel,
                GeneralColumnsFactory.Create(),
                columnsFactory.Create(SensorgramCurvePointSourceFactory.Create()),
                curvePointSourceEntityMapper,
                columnsFactory);

            // The table is filled once with a list copy of the currently filtered curves; later
            // filter changes are not pushed from this method.
            tableModel.UpdateCurves(filterModel.FilteredCurves.ToList());

            var curveTooltipInjectionDataProvider = new CurveTooltipInjectionDataProvider(variableAndResponseInjections);
            // The chart model shares the selection and alignments models and gets null as its last
            // argument.
            var chartModel = new SensorgramChartModel(
                selectedCurvesModel,
                alignmentsModel,
                sensorgramChartSettingsModel,
                curveTooltipInjectionDataProvider,
                null);

            // GUI state is restored from the entity's stored GuiState.
            var guiStateModel = new SensorgramGuiStateModel(entity.GuiState);

            // The constructor receives the same selection, marker, filter and grouping instances
            // already given to the sub-models, so all of them observe one shared state; the last
            // argument is the grouping callback created for the column calculator.
            var sensorgramModel = new SensorgramModel(
                dataProvider,
                markerModel,
                injectionAssignmentsProvider,
                variableAndResponseInjectionProvider,
                filterModel,
                groupingModel,
                selectedCurvesModel,
                curveAssignmentsModel,
                thumbnailSettingsModel,
                chartModel,
                cycleSubtractionModel,
                tableModel,
                entity,
                gxPFeature,
                auditTrailLogWriter,
                guiStateModel,
                selectedCurvesModelModel);

            // Binding the name provider last completes the cycle: the audit log writer was built
            // before the sensorgram model but names items through it.
            evaluationItemNameProvider.ConnectEvaluationNameProvider(sensorgramModel);

            return sensorgramModel;
        }
    }
}
