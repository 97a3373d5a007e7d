/*
 * Coordinates one plot evaluation item: it holds the persisted plot entity and GUI state, and
 * forwards work to injected models for grouping, curve selection, axes, report-point adjustment,
 * boundaries, curve analysis, machine learning and the curve table. Mode setters keep competing
 * modes apart. Channel-by-channel grouping, curve analysis, boundaries and report-point adjustment
 * each reset one or more of the others, and machine learning is switched off when curve analysis
 * or channel-by-channel starts. The Update methods run fixed sequences after filter, exclude,
 * marker or injection changes. They regroup the filtered curves first, because axes, boundaries,
 * adjustments and formulas all read the regrouped result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ChartSettings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// Plot item built on EvaluationItemModel that also supplies the color-by curve list and curve
    /// analysis settings through its two interfaces; every collaborator arrives through the
    /// internal constructor and most public members only forward to one of them.
    /// </summary>
    public class PlotModel : EvaluationItemModel, IColorByAllCurvesProvider, ICurveAnalysisSettings
    {
        /// <summary>
        /// Cache of deviations; ExcludeUpdated clears it whenever exclusions change, so later reads
        /// are computed from the current set of included curves.
        /// </summary>
        private readonly CachedDeviationsCalculator _deviationsCalculator;
        /// <summary>
        /// Refreshed by UpdateAvailableReportPoints and exposed read-only through ReportPoints.
        /// </summary>
        private readonly PlotReportPointsModel _reportPointsModel;
        /// <summary>
        /// Read only by VariableInjections, which takes the variable injections from the
        /// assignments with sub-injections separated.
        /// </summary>
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;
        /// <summary>
        /// One instance serves as CurrentAxisValues, CurrentXAxisValues and the four axis
        /// properties, and it also receives column, boundary and exclude updates.
        /// </summary>
        private readonly PlotChartAxisSettings _axisSettings;
        private readonly ICurveAnalysisHelper _curveAnalysisHelper;

        /// <summary>
        /// Casts the base class's EntityBase; the constructor stores the non-null PlotEntity it was
        /// given, so the cast holds for the object's lifetime, and the setter writes through to the
        /// base.
        /// </summary>
        private PlotEntity Entity
        {
            get => (PlotEntity)EntityBase;
            set => EntityBase = value;
        }

        /// <summary>
        /// Same pattern as Entity: the typed view of the base GUI state, assigned once in the
        /// constructor.
        /// </summary>
        public PlotGuiStateModel GuiState
        {
            get => (PlotGuiStateModel)GuiStateBase;
            private set => GuiStateBase = value;
        }

        public ReportPointAdjustmentModel ReportPointAdjustmentModel { get; }

        public PlotGroupingModel GroupingModel { get; }

        /// <summary>
        /// Reads the included grouping choices rather than the stored GroupingMode, so it reflects
        /// whatever the GroupingMode setter last included.
        /// </summary>
        public bool IsChannelByChannel => GroupingModel.IncludedGroupingChoices.Any(gc => gc.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice);

        public List<PlotCurveModel> SelectedTablePlotCurveModels => PlotCurveSelectionModel.SelectedTablePlotCurveModels;

        public ISelectedCurvesProvider SelectedTableCurves => PlotCurveSelectionModel.TableCurves;

        /// <summary>
        /// Fetched from the callback on every access, so callers such as SaveColumnsToModel and
        /// UpdateSelectedAxisResponseType see the current curves without caching.
        /// </summary>
        public List<ICurveModel> AllCurves => AllCurvesCallback.GetAllCurves();

        public IReferenceCurveProvider ReferenceCurveProvider => PlotCurveSelectionModel.ReferenceCurveProvider;

        /// <summary>
        /// Returns all PlotCurves in groups that are selected.
        /// </summary>
        /// <returns>All PlotCurves in selected groups.</returns>
        public List<PlotCurveModel> CurvesInSelectedGroups()
        {
            // Groups with IsSelected false contribute nothing; SelectMany does not remove
            // duplicates, so a curve in two selected groups appears twice.
            return GroupingModel.PlotCurveGroups.Where(g => g.IsSelected).SelectMany(g => g.PlotCurves).ToList();
        }

        public List<ICurveModel> CreateAllColorByCurvesList()
        {
            // Unlike CurvesInSelectedGroups this takes curves from every group regardless of
            // selection, typed as ICurveModel for color-by use.
            return GroupingModel.PlotCurveGroups.SelectMany(p => p.PlotCurves).ToList<ICurveModel>();
        }

        /// <summary>
        /// Storing the mode runs the GroupingMode setter, which rewrites the grouping choices
        /// before anything below reads them.
        /// </summary>
        public void SetGroupingMode(PlotCurveGroupingMode mode)
        {
            GroupingMode = mode;
            // Channel-by-channel cannot coexist with curve analysis or machine learning, so both
            // are switched off here.
            if (GroupingMode == PlotCurveGroupingMode.ChannelByChannel)
            {
                ResetCurveAnalysisMode();
                ResetMachineLearning();
            }

            // After the setter has run, this is true for ChannelByChannel and false for Channel,
            // AllCurves and Custom, because each of those modes leaves the channel-by-channel
            // choice excluded.
            if (IsChannelByChannel)
            {
                if (ReportPointAdjustmentModel.AnyAdjustmentActive)
                {
                    ReportPointAdjustmentModel.ResetAdjustments();
                }

                // Clears the persisted right Y axis column flag on the entity while
                // channel-by-channel is active.
                PlotRightYaxisColumn = false;
            }

            // Runs last because the available response types depend on the grouping and adjustment
            // state changed above.
            UpdateAvilableResponseTypes();
        }

        /// <summary>
        /// Only switches off the use flag; trained settings are not touched here.
        /// </summary>
        private void ResetMachineLearning()
        {
            MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning = false;
        }

        /// <summary>
        /// False when there are no groups or every group is empty.
        /// </summary>
        public bool AnyValidChannelByChannelData => GroupingModel.PlotCurveGroups.Any(g => g.PlotCurves.Any());

        /// <summary>
        /// Normalizes the curve analysis groups and then passes the axis handler a flag, for
        /// example NormalizationType.None gives false.
        /// </summary>
        public void Normalize(NormalizationType normalizeType)
        {
            CurveAnalysisSettingsModel.NormalizeCurveAnalysisGroups(normalizeType);
            AxisActionHandler.Normalize(normalizeType == NormalizationType.Normalized);
        }

        public bool IsCurveAnalysisActive => CurveAnalysisSettingsModel.CurveAnalysisMode != CurveAnalysisMode.None;

        /// <summary>
        /// None delegates to ResetCurveAnalysisMode and returns, skipping everything after the
        /// switch; any other mode configures axes, normalization, grouping, boundaries and color-by
        /// in that order.
        /// </summary>
        public void SetCurveAnalysisMode(CurveAnalysisMode curveAnalysisMode)
        {
            switch (curveAnalysisMode)
            {
                case CurveAnalysisMode.None:
                    ResetCurveAnalysisMode();
                    return;
                default:
                    // The axis handler is informed before the mode is stored, together with the
                    // current variable and response injections.
                    AxisActionHandler.CurveAnalysisModeChanged(curveAnalysisMode, VariableAndResponseInjections);
                    // Every non-None analysis mode forces a logarithmic X axis.
                    ChartSettingsModel.XAxisScale.IsLogarithmic = true;
                    CurveAnalysisSettingsModel.CurveAnalysisMode = curveAnalysisMode;
                    ResetMachineLearning();
                    break;
            }

            // Normalization follows the curve analysis model's own Normalize setting, not a
            // parameter.
            AxisActionHandler.Normalize(CurveAnalysisSettingsModel.CurveAnalysisModel.Normalize == NormalizationType.Normalized);
            // Curve analysis and channel-by-channel grouping are kept apart by falling back to
            // Channel grouping.
            ResetChannelByChannel();
            // Skipping this when no boundaries mode is set avoids SetBoundariesMode, which would
            // also push an update to the machine learning model.
            if (BoundariesSettings.BoundariesMode != BoundariesMode.None)
            {
                ResetBoundariesMode();
            }

            // Any injection type except Dual gives Solution; Dual gives SolutionA, and the
            // color-by choice is built from the variable injection's type and index with named
            // sub-injections ignored.
            var newVariable = VariableAndResponseInjections.VariableInjection.InjectionType != InjectionDataModelType.Dual;
            ChartSettingsModel.SelectedColorByName = new InjectColorByChoice(VariableAndResponseInjections.VariableInjection.ToTypeAndIndexIgnoreNamedSubInjection(), newVariable ? InjectVariableType.Solution : InjectVariableType.SolutionA).Name;
        }

        /// <summary>
        /// Only ChannelByChannel changes, to Channel, which reruns the setter so only the channel
        /// choice is included; every other mode is left as it is.
        /// </summary>
        public void ResetChannelByChannel()
        {
            if (GroupingMode == PlotCurveGroupingMode.ChannelByChannel)
            {
                GroupingMode = PlotCurveGroupingMode.Channel;
            }
        }

        /// <summary>
        /// With no curves the columns are discarded and nothing is stored in the axis settings or
        /// the table.
        /// </summary>
        public void SaveColumnsToModel(List<ICurvePointSource> columns)
        {
            if (!AllCurves.Any())
            {
                return;
            }

            // If curve analysis columns were present and the new set has no normalized source,
            // normalization is switched off before the columns are saved.
            if (TableModel.AnyCurveAnalysisSources)
            {
                if (!columns.Any(c => c is NormalizedCurveAnalysisSource))
                {
                    Normalize(NormalizationType.None);
                }
            }

            // Axis settings are updated before the table receives the same column list.
            _axisSettings.UpdateSelectedColumns(columns);
            TableModel.SetCurrentColumns(columns);
        }

        /// <summary>
        /// Stored on the entity as the DAL enum and mapped by member name in both directions, so
        /// both enums must share member names; the setter also adjusts IsIncluded and IsEnabled on
        /// the grouping choices.
        /// </summary>
        public PlotCurveGroupingMode GroupingMode
        {
            get => EnumConverter.MapByName<PlotCurveGroupingMode>(Entity.GroupingMode);
            set
            {
                Entity.GroupingMode = EnumConverter.MapByName<PlotCurveGroupingModeDal>(value);
                if (value == PlotCurveGroupingMode.Channel)
                {
                    // ToList supplies a List so ForEach can clear every inclusion before the
                    // single matching choice is included again.
                    GroupingModel.GroupingChoices.ToList().ForEach(g => { g.IsIncluded = false; });
                    // Single throws unless exactly one choice of this type exists, so the grouping
                    // model must hold exactly one choice per type used here.
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelGroupingChoice).IsIncluded = true;
                }
                if (value == PlotCurveGroupingMode.AllCurves)
                {
                    GroupingModel.GroupingChoices.ToList().ForEach(g => { g.IsIncluded = false; });
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.AllCurvesGroupingChoice).IsIncluded = true;
                }

                if (value == PlotCurveGroupingMode.ChannelByChannel)
                {
                    GroupingModel.GroupingChoices.ToList().ForEach(g => { g.IsIncluded = false; });
                    // Enabling is needed because Custom mode disables the channel-by-channel
                    // choice.
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice).IsEnabled = true;
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice).IsIncluded = true;
                }

                // Custom keeps the current inclusions, except that an included channel-by-channel
                // choice is swapped for the channel choice; the channel-by-channel choice is then
                // disabled.
                if (value == PlotCurveGroupingMode.Custom)
                {
                    if (GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice).IsIncluded)
                    {
                        GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice).IsIncluded = false;
                        GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelGroupingChoice).IsIncluded = true;
                    }
                    GroupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelByChannelGroupingChoice).IsEnabled = false;
                }
            }
        }

        public ChartSettingsModel ChartSettingsModel { get; }

        public IAxisScaleModel RightAxisSettingsModel { get; }

        public ChartCaptionModel ChartCaptionModel { get; }

        public CurveMarkerAssignmentModel ChartMarkerAssignmentModel { get; }

        /// <summary>
        /// Private; the selection-related public members below forward to it.
        /// </summary>
        private PlotCurveSelectionModel PlotCurveSelectionModel { get; }

        public SelectableCurves ChartCurves => PlotCurveSelectionModel.ChartCurves;

        /// <summary> Curves displayed in the curve table. All ChartPlotCurveModels in all selected groups.
        ///           Also used by the sensorgram panel .</summary>
        public SelectableCurves TableCurves => PlotCurveSelectionModel.TableCurves;

        public bool IsExcludedDataShown
        {
            get => GuiState.IsExcludedDataShown;
            set => GuiState.IsExcludedDataShown = value;
        }
        public bool IsCurveMarkersShown
        {
            get => GuiState.IsCurveMarkersShown;
            set => GuiState.IsCurveMarkersShown = value;
        }
        public List<ICurveModel> SelectedCurveModelsInChart => PlotCurveSelectionModel.SelectedCurveModelsInChart;

        //Used to inject BindingValue for all curves and not just selected
        public List<PlotCurveModel> AllChartPlotCurveModels => PlotCurveSelectionModel.AllChartPlotCurveModels;

        public SensorgramChartModel SensorgramChartModel => PlotCurveSelectionModel.SensorgramChartModel;
        public SelectableCurves SensorgramCurves => PlotCurveSelectionModel.SensorgramCurves;
        public CurveMarkerAssignmentModel SensorgramChartMarkerAssignmentModel => PlotCurveSelectionModel.SensorgramChartMarkerAssignmentModel;

        /// <summary>
        /// Rebuilds the sensorgram curves in the selection model.
        /// </summary>
        public void UpdateSensorgramChartCurves()
        {
            PlotCurveSelectionModel.UpdateSensorgramCurves();
        }

        public CurveMarkerAssignmentModel TableMarkerAssignmentModel { get; }

        public void DeselectAllCurves()
        {
            PlotCurveSelectionModel.DeselectAllCurves();
        }

        public void DeselectAllSensorgramChartCurves()
        {
            PlotCurveSelectionModel.DeselectAllSensorgramChartCurves();
        }

        /// <summary>
        /// Read-only view over the report points model's list.
        /// </summary>
        public ReadOnlyCollection<ReportPointDataModelKey> ReportPoints => _reportPointsModel.ReportPoints;

        public PlotAxisActionHandler AxisActionHandler { get; }

        /// <summary>
        /// Recomputed by the axis settings on each access; UpdateSelectedAxisResponseType compares
        /// its count with the axis handler's list.
        /// </summary>
        public List<ResponseType> ResponseTypes => _axisSettings.AvailableResponseTypes();

        public void UpdateTableCurves()
        {
            PlotCurveSelectionModel.UpdateTableCurves();
        }

        public ICurrentLeftAxisValues CurrentAxisValues => _axisSettings;

        public ICurrentXValues CurrentXAxisValues => _axisSettings;

        public AxisSettingModel RightAxis => _axisSettings.RightAxis;

        public AxisSettingModel LeftAxis => _axisSettings.LeftAxis;

        public AxisSettingModel BottomAxis => _axisSettings.BottomAxis;

        public AxisSettingModel ChByChLeftAxis => _axisSettings.ChByChLeftAxis;

        /// <summary>
        /// Persisted on the entity's axis settings; SetGroupingMode clears it for
        /// channel-by-channel grouping.
        /// </summary>
        public bool PlotRightYaxisColumn
        {
            get => Entity.AxisSettings.PlotRightYAxisColumn;
            set => Entity.AxisSettings.PlotRightYAxisColumn = value;
        }

        public BoundariesSettings BoundariesSettings { get; }

        public CurveAnalysisSettingsModel CurveAnalysisSettingsModel { get; }

        public ICurveAnalysisSettingsModel CurveAnalysisSettings => CurveAnalysisSettingsModel;

        public ThumbnailSettingsModel ThumbnailSettings { get; }

        /// <summary>
        /// Called from most mode and data updates; the helper carries out the actual reset.
        /// </summary>
        public void ResetCurveAnalysisMode()
        {
            _curveAnalysisHelper.ResetCurveAnalysisMode();
        }

        /// <summary>
        /// Called only from the constructor: it drops the curve analysis column from the table and
        /// lets the axis handler move off a normalized source.
        /// </summary>
        private void RemoveNormalizedColumn()
        {
            TableModel.RemoveCurveAnalysisColumn();
            AxisActionHandler.ApplyBasedCurvePointSourceIfNormalized();
        }

        public void UpdateChartCurvesFromGroups()
        {
            PlotCurveSelectionModel.UpdateChartCurvesFromGroups();
        }

        /// <summary>
        /// Applying an adjustment ends curve analysis and boundaries, then refreshes the response
        /// types before each axis revalidates its selection.
        /// </summary>
        public void ApplyAdjustment(AdjustedModelBase adjustment)
        {
            ReportPointAdjustmentModel.ApplyAdjustment(adjustment);
            ResetCurveAnalysisMode();
            ResetBoundariesMode();
            UpdateAvilableResponseTypes();
            // Only the left axis may switch to AdjustedResponse; the right and bottom axes get the
            // plain fallbacks.
            UpdateSelectedAxisResponseTypeIncludingAdjusted(LeftAxis);
            UpdateSelectedAxisResponseType(RightAxis);
            UpdateSelectedAxisResponseType(BottomAxis);
            // Training is allowed again and calculations rerun, because the response values
            // feeding them may have changed.
            MachineLearningModel.MachineLearningSettingsModel.TrainAllowed = true;
            MachineLearningModel.UpdateCalculations();

            // Keeps the table in step: clearing the last adjustment while an adjusted column
            // exists removes it; the first active adjustment with no adjusted column adds one for
            // the left axis report-point source.
            if (!ReportPointAdjustmentModel.AnyAdjustmentActive && TableModel.AdjustedColumns.Any())
            {
                TableModel.RemoveAdjustedReportPointColumn();
            }
            else if (ReportPointAdjustmentModel.AnyAdjustmentActive && !TableModel.AdjustedColumns.Any())
            {
                TableModel.AddAdjustedToColumn(LeftAxis.ReportPointSource());
            }
        }

        /// <summary>
        /// Same as the axis refresh in ApplyAdjustment but without preferring AdjustedResponse on
        /// the left axis.
        /// </summary>
        public void UpdateAvailableResponseTypesForAllAxis()
        {
            UpdateAvilableResponseTypes();
            UpdateSelectedAxisResponseType(LeftAxis);
            UpdateSelectedAxisResponseType(RightAxis);
            UpdateSelectedAxisResponseType(BottomAxis);
        }

        public void SetSelectionFromChart(IEnumerable<ICurveModel> newSelection)
        {
            PlotCurveSelectionModel.SetSelectionFromChart(newSelection);
        }

        public void SetSelectionFromTable(List<ICurveModel> newSelection)
        {
            PlotCurveSelectionModel.SetSelectionFromTable(newSelection);
        }

        /// <summary>
        /// When the report points model returns false, report-point-dependent axis state is not
        /// refreshed and false is returned; UpdateMajor and UpdateCurvesFromCurveFilter ignore the
        /// result.
        /// </summary>
        public bool UpdateAvailableReportPoints()
        {
            if (!_reportPointsModel.UpdateReportPoints())
            {
                return false;
            }

            AxisActionHandler.UpdateReportPointDependent();
            return true;
        }

        public void UpdateAvilableResponseTypes()
        {
            AxisActionHandler.UpdateAvilableResponseTypes();
        }

        /// <summary>
        /// After normal validation, switches to AdjustedResponse only when it is available, an
        /// adjustment is active and curve analysis normalization is None.
        /// </summary>
        public void UpdateSelectedAxisResponseTypeIncludingAdjusted(AxisSettingModel model)
        {
            UpdateSelectedAxisResponseType(model);
            if (ResponseTypes.Contains(ResponseType.AdjustedResponse)
                && ReportPointAdjustmentModel.AnyAdjustmentActive
                && CurveAnalysisSettingsModel.CurveAnalysisModel.Normalize == NormalizationType.None)
            {
                SetSelectedResponseType(model, ResponseType.AdjustedResponse);
            }
        }

        public void UpdateSelectedAxisResponseType(AxisSettingModel model)
        {
            // Axes not sourced from report points carry no response type, so they are left
            // unchanged.
            if (model.AxisSource != AxisSource.ReportPoint)
            {
                return;
            }

            // When the handler's list and the axis settings' list differ in count, the current
            // value is assigned back through the property setter so the setter runs again.
            if (AxisActionHandler.ResponseTypes.Count != ResponseTypes.Count())
            {
                model.SelectedResponseType = model.SelectedResponseType;
            }

            // With no adjustment and no curve having a relative response for the selected report
            // point, the axis falls back to AbsoluteResponse; All returns true on an empty curve
            // list, so no curves also means absolute.
            if (!ReportPointAdjustmentModel.AnyAdjustmentActive && model.SelectedReportPoint != null && AllCurves.All(_ => !_.ReportPoints.RelativeResponse(model.SelectedReportPoint).HasValue))
            {
                SetSelectedResponseType(model, ResponseType.AbsoluteResponse);
            }
            // AdjustedResponse cannot stay selected once no adjustment is active, so it falls back
            // to RelativeResponse.
            if (!ReportPointAdjustmentModel.AnyAdjustmentActive && model.SelectedResponseType == ResponseType.AdjustedResponse)
            {
                SetSelectedResponseType(model, ResponseType.RelativeResponse);
            }
        }

        /// <summary>
        /// The handler is called, with the axis position, only when the value actually changes.
        /// </summary>
        private void SetSelectedResponseType(AxisSettingModel model, ResponseType value)
        {
            if (model.SelectedResponseType != value)
            {
                AxisActionHandler.SetSelectedResponseType(model.Position, value);
            }
        }

        /// <summary>
        /// Refreshes all adjustment data and the response types; unlike ApplyAdjustment it only
        /// removes the adjusted column and never adds one.
        /// </summary>
        public void UpdateReportPointAdjustment()
        {
            ReportPointAdjustmentModel.UpdateAllData();
            UpdateAvilableResponseTypes();
            if (!ReportPointAdjustmentModel.AnyAdjustmentActive)
            {
                TableModel.RemoveAdjustedReportPointColumn();
            }
        }

        public void UpdateSampleDataInReportPointAdjustment()
        {
            ReportPointAdjustmentModel.UpdateAllSampleData();
        }

        /// <summary>
        /// The returned flag tells UpdateAfterExcludeCurveChanged whether the curve analysis model
        /// needs updating.
        /// </summary>
        public bool ApplyAdjustmentAffectedByExclude(List<ICurveModel> changedCurves)
        {
            return ReportPointAdjustmentModel.ApplyAdjustmentAffectedByExclude(changedCurves);
        }

        /// <summary>
        /// Both the table formulas and the axis settings are refreshed for the changed boundary
        /// column type.
        /// </summary>
        public void UpdateAfterBoundariesChanged(BoundaryColumnType type)
        {
            TableModel.UpdateFormulasAfterBoundariesChanged(type);
            _axisSettings.UpdateAfterBoundaryChange(type);
        }

        /// <summary>
        /// Selection changes go through UpdateSelectedData to UpdateCurvesAccordingToSelection.
        /// </summary>
        public void SelectedCurvesChanged()
        {
            UpdateSelectedData();
        }

        public void UpdateSelectedData()
        {
            UpdateCurvesAccordingToSelection();
        }

        /// <summary>
        /// New variable or response injections invalidate the current groups and the curve
        /// analysis.
        /// </summary>
        public void UpdateAtVariableAndResponseInjectionChanged()
        {
            GroupingModel.ResetGroups();
            ResetCurveAnalysisMode();
        }

        /// <summary>
        /// Filtered curves are grouped first, because the axis handler, boundaries and adjustment
        /// all read the new groups or the filter.
        /// </summary>
        public void UpdateCurvesAccordingToSelection()
        {
            GroupingModel.SetCurves(CurveFilterModel.FilteredCurves);
            AxisActionHandler.UpdateSelectedData();
            BoundariesSettings.SetGroups(GroupingModel.PlotCurveGroups, false);
            ReportPointAdjustmentModel.UpdateDataFromFilter(CurveFilterModel, ReportPointAdjustmentModel.AssignedAdjustmentResponseType);
            TableModel.UpdateFormulasDependingOnAdjusted();
        }

        /// <summary>
        /// Starts with the same five steps as UpdateCurvesAccordingToSelection, then refreshes axis
        /// curves, table curves, report points, response types and machine learning, and ends curve
        /// analysis.
        /// </summary>
        public void UpdateCurvesFromCurveFilter()
        {
            GroupingModel.SetCurves(CurveFilterModel.FilteredCurves);
            AxisActionHandler.UpdateSelectedData();
            BoundariesSettings.SetGroups(GroupingModel.PlotCurveGroups, false);
            ReportPointAdjustmentModel.UpdateDataFromFilter(CurveFilterModel, ReportPointAdjustmentModel.AssignedAdjustmentResponseType);
            TableModel.UpdateFormulasDependingOnAdjusted();
            AxisActionHandler.UpdateAxisSettingsCurvesAfterFilterChange();
            UpdateTableCurves();
            ResetCurveAnalysisMode();
            UpdateAvailableReportPoints();
            UpdateAvilableResponseTypes();
            MachineLearningModel.UpdateCalculations();
        }

        /// <summary>
        /// Adjustment data is refreshed after the axes take the new curves and before the table
        /// curves; marker values are updated before the boundary groups are reassigned.
        /// </summary>
        public void UpdateMajor()
        {
            UpdateAvailableReportPoints(); //Should be first
            GroupingModel.SetCurves(CurveFilterModel.FilteredCurves);
            AxisActionHandler.UpdateSelectedData();
            AxisActionHandler.UpdateAxisSettingsCurvesAfterFilterChange();
            UpdateReportPointAdjustment();
            UpdateTableCurves();
            ResetCurveAnalysisMode();
            BoundariesSettings.UpdateBindingBehaviorMarkerValues();
            BoundariesSettings.SetGroups(GroupingModel.PlotCurveGroups, false);
            MachineLearningModel.UpdateCalculations();
        }

        /// <summary>
        /// Going through SetBoundariesMode means the machine learning model is also informed of the
        /// cleared mode.
        /// </summary>
        internal void ResetBoundariesMode()
        {
            SetBoundariesMode(BoundariesMode.None);
        }

        /// <summary>
        /// A non-None mode captures the left axis report point and ends curve analysis; machine
        /// learning is always informed, and the mode is stored last.
        /// </summary>
        public void SetBoundariesMode(BoundariesMode mode)
        {
            if (mode != BoundariesMode.None)
            {
                BoundariesSettings.SetCurrentReportPointKey(LeftAxis.SelectedReportPoint);
                ResetCurveAnalysisMode();
            }

            MachineLearningModel.UpdateAfterBoundaryChanged(mode, LeftAxis.SelectedResponseType, ReportPointAdjustmentModel.AssignedAdjustmentResponseType);

            BoundariesSettings.BoundariesMode = mode;
        }

        /// <summary>
        /// Adds the filter's curves for the control curves' keys to the base candidates; AddRange
        /// does not remove duplicates.
        /// </summary>
        protected override IEnumerable<ICurveModel> PendingResultUpdateCandidateCurves()
        {
            var affectedCurves = base.PendingResultUpdateCandidateCurves().ToList();
            var controlCurves = CreateControlCurvesList();
            affectedCurves.AddRange(CurveFilterModel.CurvesFor(controlCurves.Select(c => c.CurveKey)));
            return affectedCurves;
        }

        protected override void UpdateItemResultForCurveExcludeChanges(IReadOnlyList<ICurveModel> changedExcludeCurves)
        {
            // An empty change list updates nothing, including the curve analysis model.
            if (!changedExcludeCurves.Any())
            {
                return;
            }

            UpdateFormulasAfterExcludeOrMarkerChange(GeneralVariableType.Excluded);

            // Builds distinct pairs of injection and named sub-injection from report points, on
            // the changed curves, whose name equals a used report point type; for example, with
            // used type A and a curve holding points A and B, only A's injection is taken.
            var allInjectionsWithSubInjections = ReportPointAdjustmentModel.UsedReportPointTypes()
                .Distinct()
                .SelectMany(u => changedExcludeCurves.Select(c => new { u, c }))
                .SelectMany(a => a.c.ReportPoints.Keys.Where(r => r.Name.Equals(a.u)).Select(r => new { a, r }))
                .Select(a => new { Injection = a.a.c.ReportPoints.GetInjection(a.r), a.r.NamedSubInjection })
                .Distinct().ToList();

            // The four flags cover negative, blank and positive controls, and non-control
            // injections at zero concentration.
            var controlLow = allInjectionsWithSubInjections.Any(_ => IsAnyControlType(_.Injection, _.NamedSubInjection, ControlDataModelType.NegativeControl));
            var controlMedium = allInjectionsWithSubInjections.Any(_ => IsAnyControlType(_.Injection, _.NamedSubInjection, ControlDataModelType.BlankControl));
            var controlHigh = allInjectionsWithSubInjections.Any(_ => IsAnyControlType(_.Injection, _.NamedSubInjection, ControlDataModelType.PositiveControl));
            var controlLow0 = allInjectionsWithSubInjections.Any(_ => IsAnyControlType(_.Injection, _.NamedSubInjection, ControlDataModelType.None) && IsAnyConcentrationZeroInject(_.Injection, _.NamedSubInjection));

            // Only exclusions touching control or zero-concentration injections reset the
            // deviation cache, reapply adjustments, recompute cutoff or ranking boundaries and
            // update the curve analysis model.
            if (controlLow || controlMedium || controlHigh || controlLow0)
            {
                ExcludeUpdated();
                ApplyAdjustmentAffectedByExclude(changedExcludeCurves.ToList());

                if (BoundariesSettings.BoundariesMode == BoundariesMode.CutOffBindingLevelScreen
                    || BoundariesSettings.BoundariesMode == BoundariesMode.CutOffControlBased
                    || BoundariesSettings.BoundariesMode == BoundariesMode.Ranking)
                {
                    BoundariesSettings.UpdateBoundaries();
                }
                CurveAnalysisSettingsModel.UpdateCurveAnalysisModel();
            }
            // Runs for any non-empty change, whether or not a control was affected.
            CurveAnalysisSettingsModel.CurveAnalysisModel.UpdateAfterExcludeChanged();
        }

        /// <summary>
        /// The control type is judged from the injection's type pattern for the given named
        /// sub-injection.
        /// </summary>
        private static bool IsAnyControlType(IInjectionModel injectionModel, NamedSubInjectionType namedSubInjection, ControlDataModelType controlType)
        {
            return injectionModel.ControlTypeFromTypePattern(namedSubInjection) == controlType;
        }

        private static bool IsAnyConcentrationZeroInject(IInjectionModel injectionModel, NamedSubInjectionType namedSubInjection)
        {
            return injectionModel.IsConcentrationZeroInjectFromTypePattern(namedSubInjection);
        }

        /// <summary>
        /// Stores the function the axis settings use to obtain each curve's current X value.
        /// </summary>
        public void CurrentXValueSource(Func<ICurveModel, double?> source) => _axisSettings.CurrentXValueSource(source);

        /// <summary>
        /// The callback decides whether the default sort order takes channels into account.
        /// </summary>
        public void ApplyDefaultSortOrder() => TableModel.ApplyDefaultSortOrder(AllCurvesCallback.UseChannelForCalculateInside());

        /// <summary>
        /// Clears the deviation cache first, then gathers related curves and reapplies affected
        /// adjustments; the out flag reports whether any adjustment was affected.
        /// </summary>
        public List<ICurveModel> UpdateAfterExcludeCurveChanged(List<IKey> curveKeys, out bool anyAffectedAdjustments)
        {
            ExcludeUpdated();
            var affected = UpdateAfterCurveMarkerAndExcludeChanged(curveKeys);
            anyAffectedAdjustments = ApplyAdjustmentAffectedByExclude(affected);
            // Formulas are refreshed unconditionally here; the later call repeats this only when a
            // formula depends on the normalized column, after the curve analysis model has been
            // updated.
            UpdateFormulasAfterExcludeOrMarkerChange(GeneralVariableType.Excluded);
            if (anyAffectedAdjustments)
            {
                CurveAnalysisSettingsModel.UpdateCurveAnalysisModel();
            }
            UpdateAllFormulasIfAnyDependingOnCurveAnalysisAfterExcludeChange(GeneralVariableType.Excluded);
            return affected;
        }

        /// <summary>
        /// Unlike the exclude path, markers refresh formulas first and touch neither the deviation
        /// cache nor adjustments.
        /// </summary>
        public List<ICurveModel> UpdateAfterCurveMarkerChanged(List<IKey> curveKeys)
        {
            UpdateFormulasAfterExcludeOrMarkerChange(GeneralVariableType.Markers);
            return UpdateAfterCurveMarkerAndExcludeChanged(curveKeys);
        }

        /// <summary>
        /// Expands the keys to all related curves, then maps them to the grouping model's curves;
        /// related keys with no curve in the grouping are dropped.
        /// </summary>
        private List<ICurveModel> UpdateAfterCurveMarkerAndExcludeChanged(List<IKey> curveKeys)
        {
            var all = GetAllCurveRelations(curveKeys).ToList();
            var allCurves = GetCurveModelsFromCurveKeys(all);
            CurveAnalysisSettingsModel.CurveAnalysisModel.UpdateAfterExcludeChanged();
            return allCurves;
        }

        private void UpdateFormulasAfterExcludeOrMarkerChange(GeneralVariableType type)
        {
            TableModel.UpdateFormulasAfterExcludeOrMarkerChanged(type);
            _axisSettings.UpdateAfterExcludeOrMarkerChange(type);
        }

        /// <summary>
        /// Skips the second refresh when no formula depends on the normalized column.
        /// </summary>
        private void UpdateAllFormulasIfAnyDependingOnCurveAnalysisAfterExcludeChange(GeneralVariableType type)
        {
            if (!TableModel.AnyFormulasThatDependOnNormalizedColumn())
            {
                return;
            }
            UpdateFormulasAfterExcludeOrMarkerChange(type);
        }

        /// <summary>
        /// Called whenever exclusions change, so cached deviations are not reused.
        /// </summary>
        public void ExcludeUpdated() => _deviationsCalculator.ResetCache();

        /// <summary>
        /// Compares every curve with every key, keeping curves in the grouping model's order; a
        /// curve matching two equal keys appears twice.
        /// </summary>
        private List<ICurveModel> GetCurveModelsFromCurveKeys(IReadOnlyCollection<IKey> curveKeys)
        {
            return GroupingModel.Curves
                .SelectMany(c => curveKeys, (c, h) => new { c, h })
                .Where(a => a.c.CurveKey.Equals(a.h)).Select(a => a.c)
                .ToList();
        }

        /// <summary>
        /// Collects features in use: channel-versus-channel grouping, then the adjustment,
        /// boundaries, curve analysis, injection and machine learning features, then the panel and
        /// prediction flags.
        /// </summary>
        public override IEnumerable<Feature> GetUsedFeatures()
        {
            var features = new List<Feature>();
            if (GroupingMode == PlotCurveGroupingMode.ChannelByChannel)
            {
                features.Add(new PlotFeature(PlotFeatureValue.GroupingChannelVsChannel));
            }
            features.AddRange(ReportPointAdjustmentModel.GetUsedFeatures());
            features.AddRange(BoundariesSettings.GetUsedFeatures());
            features.AddRange(CurveAnalysisSettingsModel.GetUsedFeatures);
            features.AddRange(GetUsedInjectionFeatures(VariableAndResponseInjections));
            features.AddRange(MachineLearningModel.GetUsedFeatures);
            if (GuiState.ClassificationDashboardGuiState.IsVisible)
            {
                features.Add(new PlotFeature(PlotFeatureValue.ClassificationPanel));
            }
            if (TableModel.AnyBinderPredictionColumns)
            {
                features.Add(new PlotFeature(PlotFeatureValue.BinderPrediction));
            }
            return features;
        }

        public VariableAndResponseInjectionsModel VariableAndResponseInjections => VariableAndResponseInjectionProvider.VariableAndResponseInjections;

        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }
        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> VariableInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.VariableInjections;

        /// <summary>
        /// The filtered curves, before grouping or selection.
        /// </summary>
        public IEnumerable<ICurveModel> PlotCurves => CurveFilterModel.FilteredCurves;

        public PlotTableModel TableModel { get; }

        public DataLabelsModel DataLabels { get; }

        public IAllCurvesCallback AllCurvesCallback { get; }

        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; }

        /// <summary>
        /// Only the entity is null-checked; every other argument is stored as given.
        /// </summary>
        internal PlotModel(IEvaluationItemDataProvider dataProvider,
            MarkerModel markerModel,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            CurveFilterModel filterModel,
            PlotGroupingModel plotGroupingModel,
            PlotReportPointsModel plotReportPoints,
            ReportPointAdjustmentModel reportPointAdjustment,
            BoundariesSettings boundariesSettings,
            CurveAnalysisSettingsModel curveAnalysisSettingsModel,
            CachedDeviationsCalculator deviationsCalculator,
            PlotFeatureAvailability plotFeatureAvailability,
            ThumbnailSettingsModel thumbnailSettings,
            PlotAxisActionHandler plotAxisActionHandler,
            PlotChartAxisSettings axisSettings,
            PlotCurveSelectionModel plotCurveSelectionModel,
            PlotCurveMarkerAssignmentModel chartMarkerAssignmentModel,
            CurveMarkerAssignmentModel tableMarkerAssignmentModel,
            PlotChartSettingsModel chartSettingsModel,
            RightAxisSettingsModel rightAxisSettingsModel,
            ChartCaptionModel chartCaptionModel,
            PlotTableModel tableModel,
            DataLabelsModel dataLabels,
            PlotEntity entity,
            IAllCurvesCallback allCurvesCallback,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IGxPFeature gxPFeature,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger,
            PlotGuiStateModel guiState,
            ICurveAnalysisHelper curveAnalysisHelper,
            BlsModels machineLearningModel,
            CurveAdjustmentModelHandler curveAdjustmentModelHandler) :
            base(dataProvider, markerModel, filterModel, entity, evaluationItemAuditTrailLogger)
        {
            // Assigning through Entity sets the base EntityBase, so the base class and this class
            // share one entity.
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            PlotFeatureAvailability = plotFeatureAvailability;
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            AllCurvesCallback = allCurvesCallback;
            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            AxisActionHandler = plotAxisActionHandler;
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            _axisSettings = axisSettings;
            GroupingModel = plotGroupingModel;
            _reportPointsModel = plotReportPoints;
            ThumbnailSettings = thumbnailSettings;
            PlotCurveSelectionModel = plotCurveSelectionModel;
            ChartMarkerAssignmentModel = chartMarkerAssignmentModel;
            TableMarkerAssignmentModel = tableMarkerAssignmentModel;
            ChartSettingsModel = chartSettingsModel;
            RightAxisSettingsModel = rightAxisSettingsModel;
            ChartCaptionModel = chartCaptionModel;
            ReportPointAdjustmentModel = reportPointAdjustment;
            TableModel = tableModel;
            DataLabels = dataLabels;
            GxPFeature = gxPFeature;
            _deviationsCalculator = deviationsCalculator;
            BoundariesSettings = boundariesSettings;
            CurveAnalysisSettingsModel = curveAnalysisSettingsModel;
            GuiState = guiState;
            _curveAnalysisHelper = curveAnalysisHelper;
            MachineLearningModel = machineLearningModel;
            CurveAdjustmentModelHandler = curveAdjustmentModelHandler;
            // Runs last because RemoveNormalizedColumn needs TableModel and AxisActionHandler
            // already assigned.
            if (!plotFeatureAvailability.IsCurveAnalysisFeatureAvailable)
            {
                RemoveNormalizedColumn();
            }
        }

        public BlsModels MachineLearningModel { get; }

        public PlotFeatureAvailability PlotFeatureAvailability { get; }

        /// <summary>
        /// True when the checker reports a single channel; otherwise counts distinct flow channels
        /// among the filtered curves, so channels 1, 1 and 2 give 2 and false, and no curves give 0
        /// and true.
        /// </summary>
        public bool IsSingleChannelData => SingleRunAndChannelChecker.IsSingleChannel ? true : CurveFilterModel.FilteredCurves.Select(c => c.CurveOrigin.FlowChannel).Distinct().Count() <= 1;
        public CurveAdjustmentModelHandler CurveAdjustmentModelHandler { get; }
    }
}
