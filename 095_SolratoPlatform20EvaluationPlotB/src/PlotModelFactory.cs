/*
 * Builds a fully wired PlotModel, either for a brand-new plot from default values or from a stored
 * PlotEntity. Both public entry points create a marker model with an owner connector, a curve
 * filter model and the selected ChByCh report point, then hand off to CreatePlotModel. That method
 * builds the grouping, deviation calculator and boundaries settings, and passes them to a second
 * overload that constructs and cross-links the remaining sub-models. Several collaborators need
 * objects that are built after them, so those links are closed afterwards through Connect calls
 * and property setters. The createNew flag decides whether the plot is initialized with defaults
 * or restored as stored.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ChartSettings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// Holds no state of its own: everything a plot needs is either passed in or created during the
    /// call.
    /// </summary>
    public static class PlotModelFactory
    {
        /// <summary>
        /// Creates a fresh id, builds a default PlotEntity from the evaluation data, and then
        /// builds the models from that entity with createNew set to true, so default axis columns,
        /// groups, table columns and sort order are applied.
        /// </summary>
        public static PlotModel CreateNewPlotModelWithDefaultValues(
            EvaluationData evaluationData,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager, IFeatureManager featureManager,
            EvaluationManagement.Marker.Model.IMarkerModelFactory markers, IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IReportPointGenerator reportPointGenerator, IDespiker despiker,
            IMachineLearningConfiguration configuration)
        {
            // The id is generated up front so the curve filter model and the finished PlotModel
            // carry the same id.
            Guid plotId = Guid.NewGuid();
            var itemDataProvider = new EvaluationItemDataProvider(evaluationData);
            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var variableProvider = new UserDefinedVariableProvider(evaluationData);
            var anyConcentrationChecker = new AnyConcentrationChecker(evaluationData);
            // The default entity is derived from the evaluation's item data, curve filter data,
            // user-defined variables, the concentration check and the injection assignments, so a
            // new plot starts from what the evaluation actually contains.
            var plotEntity = PlotEntityCreator.CreateDefaultEntity(itemDataProvider, curveFilterDataProvider,
                variableProvider, anyConcentrationChecker, injectionAssignmentsProvider);
            var injectionProvider = new VariableAndResponseInjectionProvider(
                VariableAndResponseInjectionsModel.Create(plotEntity.VariableAndResponseInjections));

            // The connector is created before the marker model because the model's owner, the
            // PlotModel, does not exist yet; it is linked at the end.
            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            MarkerModel markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, plotEntity.MarkerAssignments);
            // Only the new-plot path synchronizes local marker assignments with the global ones;
            // the entity path keeps the stored assignments as they are.
            markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(plotId, curveFilterDataProvider,
                injectionAssignmentsProvider, markerModel, plotEntity.CurveFilter);
            
            // This report points model is used only to resolve the ChByCh axis selection before
            // the main build; CreatePlotModel creates its own instance.
            var plotReportPointsModel = new PlotReportPointsModel(curveFilterModel);

            // Resolved here so that the ChByCh selected report point provider can be seeded with
            // it when the plot model is built.
            ReportPointDataModelKey chByChSelectedReportPoint =
                plotReportPointsModel.FindReportPoint(plotEntity.AxisSettings.ChByChAxis);

            PlotModel plotModel = CreatePlotModel(featureManager, evaluationData, markerModel,
                injectionAssignmentsProvider, injectionProvider, curveFilterModel, chByChSelectedReportPoint,
                plotEntity, true, gxPFeature, auditTrailLogger,
                machineLearningDataManager, reportPointGenerator, despiker, configuration);
            // The PlotModel constructor does not receive an id, so the generated one is assigned
            // afterwards.
            plotModel.Id = plotId;

            // Links the marker model to its owner now that the PlotModel exists.
            markerModelOwnerConnector.ConnectMarkerModelOwner(plotModel);
            return plotModel;
        }

        /// <summary>
        /// Restores a plot from a stored entity: the curve filter model uses the entity's own id,
        /// createNew is false, and no defaults are applied to axes, groups or table sorting.
        /// </summary>
        public static PlotModel CreatePlotModelFromEntity(
            CurveFilterManager curveFilterManager,
            IFeatureManager featureManager, EvaluationData evaluationData,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            PlotEntity plotEntity, IMarkerModelFactory markers, IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IReportPointGenerator reportPointGenerator, IDespiker despiker,
            IMachineLearningConfiguration configuration)
        {
            var markerModelOwnerConnector = new MarkerModelOwnerConnector();
            // As in the new-plot path, the connector lets the marker model be created before the
            // PlotModel that owns it.
            MarkerModel markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, plotEntity.MarkerAssignments);
            var variableAndResponseInjectionProvider =
                new VariableAndResponseInjectionProvider(
                    VariableAndResponseInjectionsModel.Create(plotEntity.VariableAndResponseInjections));
            
            var curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            var curveFilterModel = curveFilterManager.CreateCurveFilterModel(plotEntity.Id, curveFilterDataProvider,
                injectionAssignmentsProvider, markerModel, plotEntity.CurveFilter);

            // Stays null unless the stored ChByCh axis has a selected report point; only then is a
            // report points model built to look it up.
            ReportPointDataModelKey selectedReportPointOnChByChAxis = null;
            if (plotEntity.AxisSettings.ChByChAxis.SelectedReportPoint != null)
            {
                var plotReportPointsModel = new PlotReportPointsModel(curveFilterModel);
                selectedReportPointOnChByChAxis =
                    plotReportPointsModel.FindReportPoint(plotEntity.AxisSettings.ChByChAxis);
            }

            PlotModel plotModel = CreatePlotModel(featureManager, evaluationData, markerModel,
                injectionAssignmentsProvider, variableAndResponseInjectionProvider, curveFilterModel,
                selectedReportPointOnChByChAxis, plotEntity, false, gxPFeature, auditTrailLogger,
                machineLearningDataManager, reportPointGenerator, despiker, configuration);
            
            // Closes the deferred owner link once construction has finished.
            markerModelOwnerConnector.ConnectMarkerModelOwner(plotModel);
            return plotModel;
        }

        /// <summary>
        /// Builds the grouping model, a deviation calculator and the boundaries settings from the
        /// entity, then delegates to the second overload. That overload takes these three objects
        /// already built.
        /// </summary>
        internal static PlotModel CreatePlotModel(
            IFeatureManager featureManager, EvaluationData evaluationData,
            MarkerModel markerModel,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey selectedReportPointOnChByChAxis,
            PlotEntity plotEntity, bool createNew, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IReportPointGenerator reportPointGenerator, IDespiker despiker,
            IMachineLearningConfiguration configuration)
        {
            // Starts out holding only the report point resolved from the entity; the second
            // overload later connects it to the ChByCh axis settings model.
            var chByChSelectedReportPointProvider =
                new ChByChSelectedReportPointProvider(selectedReportPointOnChByChAxis);

            var userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);
            var curveAnalysisProvider = new CurveAnalysisHelper();
            // The grouping starts from the curve filter model's filtered curves and uses the
            // ChByCh provider and curve analysis helper, which are wired up later in the build.
            PlotGroupingModel groupingModel = PlotGroupingModel.CreatePlotGrouping(plotEntity.Grouping, userDefinedVariableProvider, curveFilterModel, curveFilterModel.FilteredCurves, variableAndResponseInjectionProvider, chByChSelectedReportPointProvider, curveAnalysisProvider);
            // The same cached calculator instance goes to both the boundaries settings and the
            // PlotModel, so they share one cache.
            var cachedDeviationsCalculator = new CachedDeviationsCalculator(new ControlSamplesCalculator());
            // Cutoff ranking in the boundaries settings is enabled only when the
            // BoundariesBindingLevelScreenCutOff feature is available.
            bool isCutoffRankingAvailable = featureManager.IsAvailableFeature(PlotFeatureValue.BoundariesBindingLevelScreenCutOff);
            var boundariesSettings = new BoundariesSettings(groupingModel.PlotCurveGroups, plotEntity.Boundaries, cachedDeviationsCalculator, new PlotBindingLevelScreenCalculator(), isCutoffRankingAvailable);
            return CreatePlotModel(groupingModel, cachedDeviationsCalculator, boundariesSettings, featureManager, evaluationData,
                markerModel, injectionAssignmentsProvider, variableAndResponseInjectionProvider,
                curveFilterModel, plotEntity, createNew, gxPFeature, auditTrailLogger, chByChSelectedReportPointProvider, curveAnalysisProvider, 
                machineLearningDataManager, reportPointGenerator, despiker, configuration);
        }

        /// <summary>
        /// Constructs every remaining sub-model in dependency order. Where two objects need each
        /// other, one is built first and linked once the other exists. It then applies either
        /// new-plot defaults or restore-time refreshes and assembles the PlotModel.
        /// </summary>
        internal static PlotModel CreatePlotModel(
            PlotGroupingModel groupingModel, CachedDeviationsCalculator cachedDeviationsCalculator,
            BoundariesSettings boundariesSettings, IFeatureManager featureManager, EvaluationData evaluationData,
            MarkerModel markerModel,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, CurveFilterModel curveFilterModel,
            PlotEntity plotEntity, bool createNew, IGxPFeature gxPFeature, IAuditTrailLogger auditTrailLogger,
            ChByChSelectedReportPointProvider chByChSelectedReportPointProvider, CurveAnalysisHelper curveAnalysisProvider,
            IMachineLearningForEvaluationItemDataManager machineLearningDataManager,
            IReportPointGenerator reportPointGenerator, IDespiker despiker,
            IMachineLearningConfiguration configuration)
        {
            // Feature flags are read once here, so the availability object reflects the features
            // as they are when the plot is created.
            PlotFeatureAvailability plotFeatureAvailability = CreateFeatureAvailability(featureManager);
            var reportPointsModel = new PlotReportPointsModel(curveFilterModel);
            
            // Wraps the grouping model so that axis, point source and machine learning models
            // reach all curves through one callback instead of through the grouping model itself.
            var groupingModelAllCurvesCallback = new GroupingModelAllCurvesCallback(groupingModel);
            var plotCurveAnalysisSettingsModel = new CurveAnalysisSettingsModel(plotEntity.CurveAnalysisSettings, groupingModel, variableAndResponseInjectionProvider);
            var curveTooltipInjectionDataProvider = new CurveTooltipInjectionDataProvider(variableAndResponseInjectionProvider.VariableAndResponseInjections);
            var parentCurveProvider = new ParentCurveProvider(evaluationData.CurveRelationships, curveFilterModel);
            // The left axis selection is the report point the adjustment model starts from when
            // the plot is restored.
            var bindingLevelSelectedReportPoint = reportPointsModel.FindReportPoint(plotEntity.AxisSettings.LeftAxis);
            // Built before the axis models because every axis setting, the curve point source
            // provider and the boundary level provider take the adjustment model as input.
            var adjustmentModel = CreateReportPointAdjustmentModel(featureManager, evaluationData, curveFilterModel, markerModel, createNew, plotEntity, bindingLevelSelectedReportPoint, curveTooltipInjectionDataProvider, parentCurveProvider);

            var plotSensorgramChartSettingsModel = new PlotSensorgramChartSettingsModel(plotEntity.BlsMachineLearning);
            var machineLearningModel = new MachineLearningSettingsModel(
                MachineLearningPredictionModelApplicationType.BindingLevelScreen,
                plotEntity.BlsMachineLearning.MachineLearningSettingsEntity, machineLearningDataManager);

            // Axis settings are not available yet; they are assigned through the AxisSettingsModel
            // property once the axis settings object exists.
            var boundaryLevelProvider = new BoundaryLevelProvider(boundariesSettings, adjustmentModel); 

            // Its table callback and curve adjustment handler are assigned later, after the table
            // model and the curve subtraction handler have been built.
            var blsMachineLearningModel = BlsMachineLearningFactory.CreateModel(plotEntity.BlsMachineLearning, groupingModelAllCurvesCallback, variableAndResponseInjectionProvider, 
                parentCurveProvider, adjustmentModel, plotSensorgramChartSettingsModel, new RunNameProvider(new EvaluationPropertiesDataProvider(evaluationData)), configuration, boundaryLevelProvider);
            // The point source provider needs the axis settings, but those need the mapper built
            // on this provider, so the axis settings are connected to it after construction.
            var curvePointSourceDataProvider = new PlotCurvePointSourceDataProvider(boundariesSettings, groupingModelAllCurvesCallback, plotCurveAnalysisSettingsModel, adjustmentModel, blsMachineLearningModel);
            var curvePointSourceEntityMapper = new PlotCurvePointSourceEntityMapper(curvePointSourceDataProvider);

            var leftAxisGroupSettings = new AxisSettingModel(groupingModel, reportPointsModel, adjustmentModel, curvePointSourceEntityMapper, plotEntity.AxisSettings.LeftAxis, plotCurveAnalysisSettingsModel, AxisPosition.Left);
            // The ChByCh axis uses AxisPosition.Left like the left axis, but reads its own entity
            // settings.
            var chByChAxisSettings = new AxisSettingModel(groupingModel, reportPointsModel, adjustmentModel, curvePointSourceEntityMapper, plotEntity.AxisSettings.ChByChAxis, plotCurveAnalysisSettingsModel, AxisPosition.Left);
            // Connects the provider to the ChByCh axis model, which now exists.
            chByChSelectedReportPointProvider.ConnectTo(chByChAxisSettings);
            var rightAxisGroupSettings = new AxisSettingModel(groupingModel, reportPointsModel, adjustmentModel, curvePointSourceEntityMapper, plotEntity.AxisSettings.RightAxis, plotCurveAnalysisSettingsModel, AxisPosition.Right);
            var bottomAxisGroupSettings = new AxisSettingModel(groupingModel, reportPointsModel, adjustmentModel, curvePointSourceEntityMapper, plotEntity.AxisSettings.BottomAxis, plotCurveAnalysisSettingsModel, AxisPosition.Bottom);

            // The combined axis settings close the deferred links to the point source provider,
            // the sensorgram chart settings and the boundary level provider.
            var axisSettings = new PlotChartAxisSettings(adjustmentModel, groupingModelAllCurvesCallback, leftAxisGroupSettings, chByChAxisSettings, rightAxisGroupSettings, bottomAxisGroupSettings, plotEntity);
            curvePointSourceDataProvider.ConnectPlotChartAxisSettings(axisSettings);
            
            plotSensorgramChartSettingsModel.ConnectAxisSettings(axisSettings);
            boundaryLevelProvider.AxisSettingsModel = axisSettings;

            // Built after the axis settings because the chart's preferred report point callback
            // reads the left axis.
            PlotCurveSelectionModel curveSelectionModel = CreatePlotCurveSelectionModel(groupingModel, curveFilterModel, markerModel, axisSettings, 
                 curveTooltipInjectionDataProvider, variableAndResponseInjectionProvider, plotEntity, parentCurveProvider, plotSensorgramChartSettingsModel);
 
            // Chart curves and table curves get separate marker assignment models over the same
            // marker model.
            var curveMarkerAssignmentModel = new PlotCurveMarkerAssignmentModel(curveSelectionModel.ChartCurves, markerModel);
            var tableCurveMarkerAssignmentModel = new CurveMarkerAssignmentModel(curveSelectionModel.TableCurves, markerModel);

            var plotChartSettingsModel = new PlotChartSettingsModel(plotEntity.ChartSettings);
            var rightAxisSettingsModel = new RightAxisSettingsModel(plotEntity.RightAxisSettings);

            // The caption's system text is derived from the selected chart curves and the
            // grouping.
            var chartCaptionModel = new ChartCaptionModel(plotEntity.ChartCaption, EvaluationManagement.SensorgramChart.Models.CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(curveSelectionModel.ChartCurves, groupingModel));
            // The thumbnail settings take the chart settings' X and Y axis scales.
            var thumbnailSettingsModel = ThumbnailSettingsModel.Create(plotEntity.ThumbnailSettings,
                plotChartSettingsModel.XAxisScale, plotChartSettingsModel.YAxisScale);

            var columnsFactory = new ColumnsFactory(curvePointSourceEntityMapper);
            // Table columns come from the entity and are resolved through the same point source
            // mapper the axes use.
            var plotModelTableModel = new PlotTableModel(plotEntity.Columns, curvePointSourceEntityMapper, columnsFactory);
            // The machine learning model reports back to the table model, which did not exist when
            // that model was created.
            blsMachineLearningModel.Callback = plotModelTableModel;

            var dataLabelsModel = new DataLabelsModel(plotEntity.DataLabels, plotModelTableModel);
            
            // A new plot gets default columns, groups and a table column. A restored plot only
            // refreshes values that depend on report points; there, the refresh runs before the
            // column and report point key are initialized, the reverse of the new-plot order.
            if (createNew)
            {
                InitializeNewPlotItem(groupingModel, boundariesSettings, curveFilterModel, plotModelTableModel,
                    axisSettings, adjustmentModel);
            }
            else
            {
                axisSettings.UpdateReportPointDependent();
                boundariesSettings.InitColumnAndReportPointKey(axisSettings.LeftAxis.CurrentSource,
                    axisSettings.LeftAxis.SelectedReportPoint,
                    () => axisSettings.StandardLeftAxis.ReportPointSource());
            }
            
            // The action handler takes almost every sub-model, so it can only be built after the
            // new or restore initialization has run.
            var plotAxisActionHandler = new PlotAxisActionHandler(axisSettings, adjustmentModel, boundariesSettings,
                plotCurveAnalysisSettingsModel, plotModelTableModel, reportPointsModel, 
                groupingModel, curveSelectionModel, machineLearningModel);
            // Runs on both paths, so the boundaries key always matches the left axis selection
            // after initialization.
            boundariesSettings.SetCurrentReportPointKey(axisSettings.LeftAxis.SelectedReportPoint);
            curveSelectionModel.SensorgramChartModel.SetDataVisibilityConnection(plotAxisActionHandler);
            // Curve analysis is initialized with the finished axis settings before the helper is
            // connected to the table model and the action handler.
            plotCurveAnalysisSettingsModel.InitCurveAnalysis(axisSettings);
            curveAnalysisProvider.SetCurveAnalysisProviderConnections(plotCurveAnalysisSettingsModel,
                plotModelTableModel, plotAxisActionHandler);

            // Only new plots get the default sort order; a restored table keeps the order it was
            // stored with.
            if (createNew)
            {
                plotModelTableModel.ApplyDefaultSortOrder(groupingModelAllCurvesCallback.UseChannelForCalculateInside());
            }

            // The logger needs the plot's name, but the PlotModel is built later, so the connector
            // is linked after construction.
            var evaluationItemNameProviderConnector = new EvaluationItemNameProviderConnector();
            var evaluationItemAuditTrailLogger = new EvaluationItemAuditTrailLogger(evaluationItemNameProviderConnector, gxPFeature.IsLocked, auditTrailLogger);
            
            var plotGuiStateModel = new PlotGuiStateModel(plotEntity.GuiState);

            var evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            // Wraps the settings model, the machine learning model and the data manager, then
            // syncs them right away with the current boundaries mode, the left axis response type
            // and the adjustment response type.
            var plotMachineLearningModel = new BlsModels(new ClassifierWithDataManagerModel(machineLearningModel, blsMachineLearningModel, machineLearningDataManager), blsMachineLearningModel);
            plotMachineLearningModel.UpdateAfterBoundaryChanged(boundariesSettings.BoundariesMode, leftAxisGroupSettings.SelectedResponseType, adjustmentModel.AssignedAdjustmentResponseType);

            var cycleSubtractionDataProvider = new CycleSubtractionDataProvider(evaluationData);
            var blankInjectionProvider = new BlankInjectionProvider(variableAndResponseInjectionProvider);
            var alignmentCurveModelFactory = new AlignmentCurveModelFactory();
            // Remove ranges for curve subtraction start from a default entity rather than from
            // plotEntity.
            var curveSubtractionRemoveRanges = EvaluationManagement.RemoveRanges.Models.RemoveRangesCurveSetModel.CreateDefaultEntity();

            var removeRanges = new EvaluationManagement.RemoveRanges.Models.RemoveRangesCurveSetModel(curveSubtractionRemoveRanges);

            // The subtraction model uses the evaluation's curves, a new curve relationships model,
            // a default subtraction entity and the sensorgram chart's alignments, with zero
            // normalization tied to the alignment.
            var curveAdjustmentModel = new CurveAdjustmentModelHandler(CurveSubtractionModelFactory.CreateCurveSubtractionModel(evaluationItemDataProvider.CurveProvider,
                cycleSubtractionDataProvider, reportPointGenerator,
                despiker, new CurveRelationshipsModel(), markerModel, blankInjectionProvider,
                curveSelectionModel.SensorgramChartModel.AlignmentsModel, alignmentCurveModelFactory, CurveNormalizationZeroMode.SameZeroAsAlignment,
                removeRanges, CurveSubtractionModel.CreateDefaultEntity()), adjustmentModel, curveSelectionModel.SensorgramChartModel.AlignmentsModel, axisSettings, plotSensorgramChartSettingsModel);

            // The same handler instance is shared by the curve selection model and the machine
            // learning model.
            curveSelectionModel.CurveAdjustmentModelHandler = curveAdjustmentModel;
            blsMachineLearningModel.CurveAdjustmentModelHandler = curveAdjustmentModel;

            var plotModel = new PlotModel(evaluationItemDataProvider, 
                markerModel, injectionAssignmentsProvider, variableAndResponseInjectionProvider, 
                curveFilterModel, groupingModel, reportPointsModel, adjustmentModel,
                boundariesSettings, plotCurveAnalysisSettingsModel, cachedDeviationsCalculator, plotFeatureAvailability, 
                thumbnailSettingsModel, plotAxisActionHandler, axisSettings, 
                curveSelectionModel, curveMarkerAssignmentModel, 
                tableCurveMarkerAssignmentModel, plotChartSettingsModel, rightAxisSettingsModel, 
                chartCaptionModel, plotModelTableModel, dataLabelsModel,
                plotEntity, groupingModelAllCurvesCallback, curveTooltipInjectionDataProvider, gxPFeature, 
                evaluationItemAuditTrailLogger, plotGuiStateModel, 
                curveAnalysisProvider, plotMachineLearningModel,
                curveAdjustmentModel);
            // Closes the deferred name link now that the PlotModel exists.
            evaluationItemNameProviderConnector.ConnectEvaluationNameProvider(plotModel);
            return plotModel;
        }
        
        /// <summary>
        /// Captures six feature flags into one availability object.
        /// </summary>
        private static PlotFeatureAvailability CreateFeatureAvailability(IFeatureManager featureManager)
        {
            return new PlotFeatureAvailability(
                    featureManager.IsAvailableFeature(PlotFeatureValue.GroupingChannelVsChannel),
                    featureManager.IsAvailableFeature(PlotFeatureValue.CurveAnalysis),
                    featureManager.IsAvailableFeature(PlotFeatureValue.BinderPrediction),
                    featureManager.IsAvailableFeature(PlotFeatureValue.ReferenceAndTypicalFragmentProfileCurves),
                    featureManager.IsAvailableFeature(PlotFeatureValue.ClassificationPanel),
                    featureManager.IsAvailableFeature(PlotFeatureValue.BinderPredictionColumns));
        }

        /// <summary>
        /// Applies new-plot defaults in a set order. It initializes the boundaries column and key
        /// and refreshes report point values, then fills empty axis columns and feeds the filtered
        /// curves into the grouping and boundaries. Finally it refreshes the adjustment data,
        /// selects the first group and adds a table column for the left axis report point.
        /// </summary>
        private static void InitializeNewPlotItem(PlotGroupingModel groupingModel,
            BoundariesSettings boundariesSettings, CurveFilterModel curveFilterModel,
            PlotTableModel table, PlotChartAxisSettings axisSettings,
            ReportPointAdjustmentModel reportPointAdjustmentModel
            )
        {
            // The lambda defers reading the standard left axis report point source until the
            // boundaries settings need it.
            boundariesSettings.InitColumnAndReportPointKey(axisSettings.LeftAxis.CurrentSource,
                axisSettings.LeftAxis.SelectedReportPoint,
                () => axisSettings.StandardLeftAxis.ReportPointSource());

            axisSettings.UpdateReportPointDependent();

            // One instance is shared by whichever of the bottom, left and right axes have no
            // column selected.
            var generalVariableSource = new GeneralVariableSource(GeneralVariableType.CurveId);

            // Columns already set by the default entity are kept; only empty axes fall back to the
            // curve id.
            if (axisSettings.BottomAxis.SelectedColumn == null)
            {
                axisSettings.BottomAxis.SelectedColumn = generalVariableSource;
            }

            if (axisSettings.LeftAxis.SelectedColumn == null)
            {
                axisSettings.LeftAxis.SelectedColumn = generalVariableSource;
            }

            if (axisSettings.RightAxis.SelectedColumn == null)
            {
                axisSettings.RightAxis.SelectedColumn = generalVariableSource;
            }

            // The groups must exist before the boundaries settings receive them.
            groupingModel.SetCurves(curveFilterModel.FilteredCurves);
            boundariesSettings.SetCurrentReportPointKey(axisSettings.LeftAxis.SelectedReportPoint);
            boundariesSettings.SetGroups(groupingModel.PlotCurveGroups, false);

            // Refreshes the adjustment data from the filtered curves, keeping the currently
            // assigned response type.
            reportPointAdjustmentModel.UpdateDataFromFilter(curveFilterModel, reportPointAdjustmentModel.AssignedAdjustmentResponseType);

            // With no groups, nothing is selected; otherwise only the first group is marked
            // selected.
            if (groupingModel.PlotCurveGroups.Any())
            {
                groupingModel.PlotCurveGroups.First().IsSelected = true;
            }

            // Response types are updated first so that the table column below uses the current
            // left axis response type.
            axisSettings.UpdateSelectedResponseTypes();
            // A table column is added only when the standard left axis shows a report point and
            // has one selected; any other source adds no column.
            if (axisSettings.StandardLeftAxis.AxisSource == AxisSource.ReportPoint && axisSettings.StandardLeftAxis.SelectedReportPoint != null)
            {
                var entity = new ReportPointSourceEntity
                {
                    ReportPointKey = axisSettings.StandardLeftAxis.SelectedReportPoint.Entity,
                    ResponseType =
                        axisSettings.StandardLeftAxis.SelectedResponseType.MapByNameFast<ResponseTypeDal>()
                };
                table.AddColumnAndUpdateFormulas(entity);
            }
        }

        /// <summary>
        /// Builds three separate curve collections: chart curves feed the preferred report point
        /// callback, group name curves feed the caption, and table curves feed the chart ranges,
        /// the sensorgram chart and the marker assignments. The selection model ties them to the
        /// grouping.
        /// </summary>
        private static PlotCurveSelectionModel CreatePlotCurveSelectionModel(
            PlotGroupingModel groupingModel,
            CurveFilterModel curveFilterModel, MarkerModel markerModel, PlotChartAxisSettings axisSettings, 
            CurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, PlotEntity entity,
            IReferenceCurveProvider referenceCurveProvider, EvaluationManagement.SensorgramChart.Models.IAdjustedResponseCallback adjustedResponseCallback)
        {
            var chartCurves = new SelectableCurves();
            var groupNameCurves = new SelectableCurves();
            var tableCurves = new SelectableCurves();
            // The preferred report point for alignments is resolved from the chart curves, the
            // left axis and the curve filter.
            var chartSelectedReportPointProvider =
                new ReportPointPreferredAlignments(new PlotPreferredReportPointCallback(chartCurves, axisSettings.LeftAxis, curveFilterModel));
            var curveMarkerAssignmentModel = new CurveMarkerAssignmentModel(tableCurves, markerModel);
            var chartCaptionModel =
                new ChartCaptionModel(entity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartCaptionEntity,
                    EvaluationManagement.SensorgramChart.Models.CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(groupNameCurves, groupingModel));
            // The alignments model is restored from the entity's sensorgram chart data.
            var alignmentsModel = AlignmentsModelFactory.Create(entity.SensorgramChartEntity.AlignmentsEntity,
                chartSelectedReportPointProvider, false);
            var chartRanges = new EvaluationManagement.SensorgramChart.Models.SensorgramChartRangesModel(entity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartRangesEntity, null, tableCurves, null, null, null);
            var sensorgramChartSettingsModel = EvaluationManagement.SensorgramChart.Models.SensorgramChartSettingsModel.Create(entity.SensorgramChartEntity.SensorgramChartSettingsEntity, chartCaptionModel, chartRanges);
            var sensorgramChartModel = new EvaluationManagement.SensorgramChart.Models.SensorgramChartModel(tableCurves, alignmentsModel, sensorgramChartSettingsModel, curveTooltipInjectionDataProvider, adjustedResponseCallback);

            return new PlotCurveSelectionModel(groupingModel, curveMarkerAssignmentModel, sensorgramChartModel, variableAndResponseInjectionProvider,
                chartCurves, groupNameCurves, tableCurves, referenceCurveProvider);
        }

        /// <summary>
        /// Chooses which report point the adjustment model starts from, creates the model, and
        /// writes its entity back to plotEntity when none was stored.
        /// </summary>
        internal static ReportPointAdjustmentModel CreateReportPointAdjustmentModel(IFeatureManager featureManager, EvaluationData evaluationData, CurveFilterModel curveFilterModel, MarkerModel markerModel, bool createNew, PlotEntity plotEntity, ReportPointDataModelKey selectedReportPoint, CurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider, IActiveCurveProvider activeCurveProvider)
        {
            // Collects the report point keys of every filtered curve; a key shared by several
            // curves appears once per curve.
            var reportPoints = curveFilterModel.FilteredCurves
                .SelectMany(c => c.ReportPoints.Keys).ToList();

            
            ReportPointDataModelKey selectedReportPointForAdjustextion;
            // A restored plot keeps the given selection. A new plot takes the first binding late
            // report point from the collected keys, falling back to the given selection, which may
            // itself be null, when none is found.
            if (!createNew)
            {
                selectedReportPointForAdjustextion = selectedReportPoint;
            }
            else
            {
                selectedReportPointForAdjustextion = AdjustedModelBase.FindFirstBindingLateReportPoint(reportPoints) ?? selectedReportPoint;
            }
            ReportPointDataModelKey preSelectedReportPoint = selectedReportPointForAdjustextion;

            // Blank subtraction in adjustments depends on the AdjustmentsBlankSubtraction feature.
            var factory = new AdjustmentModelFactory(
                featureManager.IsAvailableFeature(PlotFeatureValue.AdjustmentsBlankSubtraction),
                curveTooltipInjectionDataProvider);
            var model = ReportPointAdjustmentModel.Create(new ReportPointAdjustmentCurveProvider(evaluationData), plotEntity.ReportPointAdjustment, curveFilterModel, preSelectedReportPoint, createNew, markerModel, factory, curveTooltipInjectionDataProvider, activeCurveProvider);

            // When the stored entity had no adjustment settings, the model's entity is stored on
            // plotEntity so the plot entity holds the settings the model now uses.
            if (plotEntity.ReportPointAdjustment == null)
            {
                plotEntity.ReportPointAdjustment = (ReportPointAdjustmentEntity)model.Entity;
            }
            return model;
        }

        /// <summary>
        /// Thin factory that passes the curve analysis model, the axis action handler and
        /// gxPFeature straight to the facade constructor.
        /// </summary>
        public static CurveAnalysisSettingsTableModelFacade CreateCurveAnalysisSettingsTableModelFacade(
            ICurveAnalysis curveAnalysisModel, PlotAxisActionHandler axisActionHandler, IGxPFeature gxPFeature)
        {
            return new CurveAnalysisSettingsTableModelFacade(curveAnalysisModel, axisActionHandler, gxPFeature);
        }
    }
}
