/*
 * Keeps the three plot axes in step with the models that depend on them: boundaries, machine
 * learning, report point adjustment, curve analysis, table columns, grouping and alignments. Each
 * public Set method picks the axis by position, writes through that axis's own Set method, then
 * runs follow-up steps. The right axis only gets the write. The bottom axis mainly triggers curve
 * analysis updates. The left axis also drives boundary reset and report point adjustment.
 * Normalization swaps the left axis between a curve analysis table column and the source that
 * column was calculated from. The three axes are read through the shared axis settings on every
 * access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling
{
    /// <summary>
    /// Contains actions that keep the system consistent when user modifies the axis.
    /// </summary>
    public class PlotAxisActionHandler : IDataVisibility
    {
        /// <summary>
        /// Shared axis container. The LeftAxis, RightAxis and BottomAxis properties read from it on
        /// each access instead of storing the axes.
        /// </summary>
        private readonly PlotChartAxisSettings _axisSettings;
        private readonly ReportPointAdjustmentModel _reportPointAdjustmentModel;
        private readonly BoundariesSettings _boundariesSettings;
        private readonly CurveAnalysisSettingsModel _curveAnalysisSettingsModel;
        private readonly PlotTableModel _tableModel;
        private readonly PlotReportPointsModel _reportPointsModel;
        private readonly PlotGroupingModel _groupingModel;
        private readonly AlignmentsModel _alignmentsModel;
        private readonly MachineLearningSettingsModel _machineLearningSettingsModel;
        private readonly PlotCurveSelectionModel _plotCurveSelectionModel;

        private AxisSettingModel RightAxis => _axisSettings.RightAxis;
        private AxisSettingModel LeftAxis => _axisSettings.LeftAxis;
        private AxisSettingModel BottomAxis => _axisSettings.BottomAxis;
        /// <summary>
        /// Choices offered for the axis settings, read live from the report points, axis settings
        /// and table models.
        /// </summary>
        public ReadOnlyCollection<ReportPointDataModelKey> ReportPoints => _reportPointsModel.ReportPoints;

        public List<ResponseType> ResponseTypes => _axisSettings.AvailableResponseTypes();
        public IEnumerable<ICurvePointSource> AvailableChartVariables => _tableModel.AvailableChartVariables();

        public PlotAxisActionHandler(PlotChartAxisSettings axisSettings,
            ReportPointAdjustmentModel reportPointAdjustmentModel,
            BoundariesSettings boundariesSettings,
            CurveAnalysisSettingsModel curveAnalysisSettingsModel,
            PlotTableModel tableModel,
            PlotReportPointsModel reportPointsModel,
            PlotGroupingModel groupingModel,
            PlotCurveSelectionModel plotCurveSelectionModel,
            MachineLearningSettingsModel machineLearningSettingsModel
            )
        {
            _axisSettings = axisSettings;
            _reportPointAdjustmentModel = reportPointAdjustmentModel;
            _boundariesSettings = boundariesSettings;
            _curveAnalysisSettingsModel = curveAnalysisSettingsModel;
            _tableModel = tableModel;
            _reportPointsModel = reportPointsModel;
            _groupingModel = groupingModel;
            // The alignments model is taken once, at construction, from the chart model of the
            // curve selection model.
            _alignmentsModel = plotCurveSelectionModel.SensorgramChartModel.AlignmentsModel;
            _machineLearningSettingsModel = machineLearningSettingsModel;
            _plotCurveSelectionModel = plotCurveSelectionModel;
        }

        public void SetAxisSource(AxisPosition position, AxisSource value)
        {
            switch (position)
            {
                case AxisPosition.Bottom:
                    BottomAxis.SetAxisSource(value);
                    // A bottom source change always reports an injection change with curve
                    // analysis active.
                    UpdateCurveAnalysisAfterAxisChange(injectionChangedAndCurveAnalysisActive: true);
                    break;
                case AxisPosition.Left:
                    LeftAxis.SetAxisSource(value);
                    // Boundaries and adjustments are reset before curve analysis is updated, so
                    // the update sees boundaries already off.
                    ResetBoundaryAndUpdateAdjustments();
                    UpdateCurveAnalysisAfterAxisChange(injectionChangedAndCurveAnalysisActive: true);
                    break;
                case AxisPosition.Right:
                    RightAxis.SetAxisSource(value);
                    break;
                default:
                    // Positions other than Bottom, Left and Right throw.
                    throw new ArgumentOutOfRangeException("position", position, null);
            }
        }

        public void SetSelectedReportPoint(AxisPosition position, ReportPointDataModelKey value)
        {
            switch (position)
            {
                case AxisPosition.Bottom:
                    BottomAxis.SetSelectedReportPoint(value);
                    break;
                case AxisPosition.Left:
                    // Computed before the write, because afterwards the left axis already holds
                    // the new point. For example, if the old and new points differ in injection
                    // type and index and a curve analysis mode is set, this is true. If they share
                    // an injection, or the mode is None, it is false.
                    var injectionChanged = !Equals(LeftAxis.SelectedReportPoint.InjectionTypeAndIndexModel, value.InjectionTypeAndIndexModel) 
                        && _curveAnalysisSettingsModel.CurveAnalysisMode != CurveAnalysisMode.None;
                    LeftAxis.SetSelectedReportPoint(value);
                    // Boundaries and adjustments reset only when the left axis is actually showing
                    // report points.
                    if (LeftAxis.AxisSource == AxisSource.ReportPoint)
                    {
                        ResetBoundaryAndUpdateAdjustments();
                    }
                    UpdateCurveAnalysisAfterAxisChange(injectionChanged);
                    // Channel groups are rebuilt, then alignments are removed before being
                    // recomputed, so none built for the old report point remain.
                    _groupingModel.UpdateChannelByChannelGroups();
                    _alignmentsModel.RemoveAlignments();
                    _alignmentsModel.UpdateAlignments();
                    break;
                case AxisPosition.Right:
                    RightAxis.SetSelectedReportPoint(value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("position", position, null);
            }
        }

        public void SetSelectedResponseType(AxisPosition position, ResponseType value)
        {
            switch (position)
            {
                case AxisPosition.Bottom:
                    BottomAxis.SetSelectedResponseType(value);
                    break;
                case AxisPosition.Left:
                    LeftAxis.SetSelectedResponseType(value);
                    if (LeftAxis.AxisSource == AxisSource.ReportPoint)
                    {
                        // The adjustment response type is updated before the reset, so
                        // ApplyAdjustmentReportPoint runs with the adjustment model already on the
                        // matching type.
                        UpdateAdjustmentResponseType(value);
                        ResetBoundaryAndUpdateAdjustments();
                    }
                    break;
                case AxisPosition.Right:
                    RightAxis.SetSelectedResponseType(value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("position", position, null);
            }
        }

        public void SetSelectedColumn(AxisPosition position, ICurvePointSource value)
        {
            switch (position)
            {
                case AxisPosition.Bottom:
                    BottomAxis.SetSelectedColumn(value);
                    // Passes whether any curve analysis mode is active, rather than a fixed true
                    // as SetAxisSource does.
                    UpdateCurveAnalysisAfterAxisChange(_curveAnalysisSettingsModel.CurveAnalysisMode != CurveAnalysisMode.None);
                    break;
                case AxisPosition.Left:
                    // May also switch normalization on or off, through
                    // SetSelectedColumnForLeftAxis.
                    SetSelectedColumnForLeftAxis(value);
                    if (LeftAxis.AxisSource == AxisSource.TableColumn)
                    {
                        ResetBoundaryAndUpdateAdjustments();
                    }
                    break;
                case AxisPosition.Right:
                    RightAxis.SetSelectedColumn(value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("position", position, null);
            }
        }

        public void SetSelectedDistribution(AxisPosition position, DistributionOrder value)
        {
            switch (position)
            {
                case AxisPosition.Bottom:
                    BottomAxis.SetSelectedDistribution(value);
                    break;
                case AxisPosition.Left:
                    LeftAxis.SetSelectedDistribution(value);
                    // The reset happens only when the left axis uses the combined source. Curve
                    // analysis is updated in every case.
                    if (LeftAxis.AxisSource == AxisSource.Combined)
                    {
                        ResetBoundaryAndUpdateAdjustments();
                    }
                    UpdateCurveAnalysisAfterAxisChange(true);
                    break;
                case AxisPosition.Right:
                    RightAxis.SetSelectedDistribution(value);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("position", position, null);
            }
        }

        /// <summary>
        /// Both flags are read before the write, since afterwards SelectedColumn already returns
        /// the new column.
        /// </summary>
        private void SetSelectedColumnForLeftAxis(ICurvePointSource column)
        {
            var newColumnIsNormalizedSource = column is NormalizedCurveAnalysisSource;
            var columnIsNormalizedSource = LeftAxis.SelectedColumn is NormalizedCurveAnalysisSource;
            LeftAxis.SetSelectedColumn(column);

            // Normalization runs only when the column moves into or out of a normalized curve
            // analysis source. Swapping between two plain columns, or between two normalized ones,
            // changes nothing.
            if (newColumnIsNormalizedSource != columnIsNormalizedSource)
            {
                // For example, a plain column followed by a NormalizedCurveAnalysisSource gives
                // Normalized, and the reverse gives None.
                var normalizationType = newColumnIsNormalizedSource ? NormalizationType.Normalized : NormalizationType.None;
                _curveAnalysisSettingsModel.NormalizeCurveAnalysisGroups(normalizationType);
                Normalize(newColumnIsNormalizedSource);
            }
        }

        private void UpdateAdjustmentResponseType(ResponseType responseType)
        {
            // The flag is true when the assigned adjustment type is Slope. For example, an
            // Absolute or Relative response with Slope assigned switches the adjustment to
            // RelativeResponse. A Slope response with RelativeResponse assigned switches it to
            // Slope. An Adjusted response, or any other value, leaves it unchanged.
            var alreadyAssignedIsAbsolute = _reportPointAdjustmentModel.AssignedAdjustmentResponseType == AdjustmentResponseType.Slope;
            switch (responseType)
            {
                case ResponseType.AbsoluteResponse:
                 {
                     if (alreadyAssignedIsAbsolute)
                     {
                         UpdateAdjustmentResponseType(AdjustmentResponseType.RelativeResponse);
                     }
                 }
                    break;
                case ResponseType.RelativeResponse:
                    {
                        if (alreadyAssignedIsAbsolute)
                        {
                            UpdateAdjustmentResponseType(AdjustmentResponseType.RelativeResponse);
                        }
                        break;
                    }

                case ResponseType.Slope:
                    {
                        if (_reportPointAdjustmentModel.AssignedAdjustmentResponseType == AdjustmentResponseType.RelativeResponse)
                        {
                            UpdateAdjustmentResponseType(AdjustmentResponseType.Slope);
                        }
                        break;
                    }
                case ResponseType.AdjustedResponse:                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes the adjustment type straight to the adjustment model.
        /// </summary>
        private void UpdateAdjustmentResponseType(AdjustmentResponseType adjustmentResponseType)
        {
            _reportPointAdjustmentModel.UpdateAdjustmentResponseType(adjustmentResponseType);
        }

        private void ResetBoundaryAndUpdateAdjustments()
        {
            // Clears any boundaries and turns off machine learning, then points the adjustment
            // calculation at the left axis.
            _boundariesSettings.BoundariesMode = BoundariesMode.None;
            _machineLearningSettingsModel.UseMachineLearning = false;

            ApplyAdjustmentReportPoint();
        }

        private void ApplyAdjustmentReportPoint()
        {
            // The adjustment calculation follows the left report point only while the left axis
            // shows report points. Otherwise the key is cleared and the adjusted report point
            // column is dropped from the table.
            if (LeftAxis.AxisSource == AxisSource.ReportPoint)
            {
                _reportPointAdjustmentModel.ReportPointKeyForCalculation = LeftAxis.SelectedReportPoint;
            }
            else
            {
                _reportPointAdjustmentModel.ReportPointKeyForCalculation = null;
                _tableModel.RemoveAdjustedReportPointColumn();
            }
        }

        /// <summary>
        /// When report point changes, this method must be called
        /// to remove the Cut-off shapes if they are of different report point type 
        /// </summary>
        public void UpdateBoundariesSettingsAccordingToSelectedLeftYReportPoint()
        {
            // Passes the current left report point, which may be null, to the boundary settings.
            _boundariesSettings.SetCurrentReportPointKey(LeftAxis.SelectedReportPoint);
        }

        /// <summary>
        /// Call when axis or ui.curveAnalysisMode changes
        /// </summary>
        private void UpdateCurveAnalysisAfterAxisChange(bool injectionChangedAndCurveAnalysisActive)
        {
            // Curve analysis settings are updated before the table, both with the same flag.
            _curveAnalysisSettingsModel.UpdateAfterAxisChange(injectionChangedAndCurveAnalysisActive);
            _tableModel.UpdateAfterAxisChange(injectionChangedAndCurveAnalysisActive);
        }

        public void Normalize(bool normalizeActive)
        {
            // When switching off, the axes first go back to their base sources, then the curve
            // analysis column is removed, so no axis is left pointing at the removed column.
            if (!normalizeActive)
            {
                ApplyBasedCurvePointSourceIfNormalized();
                _tableModel.RemoveCurveAnalysisColumn();
                return;
            }

            // If the left axis already shows a normalized column, nothing more is done, so a
            // second curve analysis column is not added.
            var selectedColumnIsAlreadyCurveAnalysisNormalize = 
                LeftAxis.SelectedColumn is NormalizedCurveAnalysisSource
                && LeftAxis.AxisSource == AxisSource.TableColumn;

            if (selectedColumnIsAlreadyCurveAnalysisNormalize)
            {
                return;
            }
            
            // The new column is assigned through the property setters, not the Set methods, so
            // this step by itself starts no curve analysis recompute.
            var curveAnalysisSource = _tableModel.AddCurveAnalysisToColumn(_curveAnalysisSettingsModel, LeftAxis);
            LeftAxis.SelectedColumn = curveAnalysisSource;
            LeftAxis.AxisSource = AxisSource.TableColumn;
        }

        /// <summary>
        /// If NormalizedCurveAnalysisSource is selected then sets only 
        /// the based CurvePointSource and axis settings on CA Tab. 
        /// Call this before table manipulations
        /// </summary>
        public void ApplyBasedCurvePointSourceIfNormalized()
        {
            // Each axis is checked on its own, and any axis whose current source is normalized is
            // moved back to the source that normalization was calculated from.
            if (LeftAxis.CurrentSource is NormalizedCurveAnalysisSource normalizedCurveAnalysisSource)
            {
                // ApplyCurvePointSource decides from the base source's type whether the axis
                // returns to report point mode or stays on a table column.
                LeftAxis.ApplyCurvePointSource(normalizedCurveAnalysisSource.SourceCalculationBasedOn);
            }

            if (RightAxis.CurrentSource is NormalizedCurveAnalysisSource normalizedCurveAnalysisSource1)
            {
                RightAxis.ApplyCurvePointSource(normalizedCurveAnalysisSource1.SourceCalculationBasedOn);
            }

            if (BottomAxis.CurrentSource is NormalizedCurveAnalysisSource normalizedCurveAnalysisSource2)
            {
                BottomAxis.ApplyCurvePointSource(normalizedCurveAnalysisSource2.SourceCalculationBasedOn);
            }
        }

        /// <summary>
        /// Makes operations which are required
        /// after curve analysis mode changes
        /// </summary>
        public void CurveAnalysisModeChanged(CurveAnalysisMode curveAnalysisMode, VariableAndResponseInjectionsModel injection)
        {
            // Mode None restores the base sources. Any other mode adds a concentration column for
            // the variable injection's index and puts it on the bottom axis.
            if (curveAnalysisMode == CurveAnalysisMode.None)
            {
                ApplyBasedCurvePointSourceIfNormalized();
            }
            else
            {
                var curveColumn = _tableModel.AddConcentrationToColumn(injection.VariableInjection.Index);
                BottomAxis.SelectedColumn = curveColumn;
                BottomAxis.AxisSource = AxisSource.TableColumn;                
            }

            // Curve analysis formulas are removed in both branches.
            _tableModel.RemoveFormulasForCurveAnalysis();
        }

        public void UpdateSelectedData()
        {
            // Report point dependent settings are refreshed first. Then every axis without a
            // column gets the cycle id variable, and one instance is shared by all three.
            _axisSettings.UpdateReportPointDependent();

            var defaultSource = new GeneralVariableSource(GeneralVariableType.CycleId);

            if (BottomAxis.SelectedColumn == null)
            {
                BottomAxis.SelectedColumn = defaultSource;
            }

            if (LeftAxis.SelectedColumn == null)
            {
                LeftAxis.SelectedColumn = defaultSource;
            }

            if (RightAxis.SelectedColumn == null)
            {
                RightAxis.SelectedColumn = defaultSource;
            }

            // Runs last, so the boundaries key on the left report point after the refresh.
            UpdateBoundariesSettingsAccordingToSelectedLeftYReportPoint();
        }

        public void UpdateAxisSettingsCurvesAfterFilterChange()
        {
            _axisSettings.UpdateAfterFilterChange();
        }

        public void UpdateReportPointDependent()
        {
            _axisSettings.UpdateReportPointDependent();
        }

        public void UpdateAvilableResponseTypes()
        {
            _axisSettings.UpdateSelectedResponseTypes();
        }

        public bool IsSelectedCurvesInChartVisible()
        {
            // Returns true as soon as one selected table curve has a value on both the bottom and
            // the left axis, taken over all groups. Returns false for an empty selection. The
            // right axis is not checked.
            foreach (PlotCurveModel curveModel in _plotCurveSelectionModel.SelectedTablePlotCurveModels)
            {
                if(BottomAxis.AllGroupsSource.ValueFor(curveModel) != null 
                    && LeftAxis.AllGroupsSource.ValueFor(curveModel) != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
