/*
 * Holds the left, right and bottom axis settings of a plot chart and switches the left and bottom
 * axes between a standard pair and a channel-by-channel pair, based on the grouping mode stored in
 * the plot entity. When the report point changes, the left axis report point goes into the
 * adjustment model and then every active axis's response type is checked again. When the column
 * list changes, any axis whose column is gone is given a new one. It also gives chart code
 * per-curve left and X values through two interfaces, and passes filter, exclude/marker and
 * boundary changes to formula columns selected on the axes.
 */
using System;
using System.Linq;
using chart=Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using dataModels=Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using curvePointSource=Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using curveLogic=Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using C = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling
{
    public sealed class PlotChartAxisSettings : chart.ICurrentLeftAxisValues, ICurrentXValues
    {
        private readonly ReportPointAdjustment.ReportPointAdjustmentModel _reportPointAdjustmentModel;
        private readonly EvaluationManagement.Interfaces.IAllCurvesCallback _allCurvesCallback;
        private readonly DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.PlotEntity _entity;

        public AxisSettingModel StandardLeftAxis { get; set; }
        public AxisSettingModel ChByChLeftAxis { get; set; }
        /// <summary>
        /// Computed on every read from ChByChLeftAxis and AxisPosition.Bottom; no
        /// channel-by-channel bottom axis is stored.
        /// </summary>
        public AxisSettingModel ChByChBottomAxis => AxisSettingModel.CloneAxisSettingModel(ChByChLeftAxis, AxisPosition.Bottom);
        public AxisSettingModel StandardBottomAxis { get; set; }

        /// <summary>
        /// Read from the entity on each access, so changing _entity.GroupingMode at once changes
        /// which axes LeftAxis and BottomAxis return.
        /// </summary>
        private PlotCurveGroupingMode CurrentGroupingMode => C.MapByName<PlotCurveGroupingMode>(_entity.GroupingMode);
        /// <summary>
        /// Channel, AllCurves and Custom all use the standard axes; only ChannelByChannel uses the
        /// channel-by-channel pair.
        /// </summary>
        public AxisSettingModel BottomAxis => CurrentGroupingMode != PlotCurveGroupingMode.ChannelByChannel ? StandardBottomAxis : ChByChBottomAxis;
        public AxisSettingModel LeftAxis => CurrentGroupingMode != PlotCurveGroupingMode.ChannelByChannel ? StandardLeftAxis : ChByChLeftAxis;
        /// <summary>
        /// Set once in the constructor and not switched by grouping mode.
        /// </summary>
        public AxisSettingModel RightAxis { get; }
        
        internal PlotChartAxisSettings(ReportPointAdjustment.ReportPointAdjustmentModel reportPointAdjustmentModel, EvaluationManagement.Interfaces.IAllCurvesCallback allCurvesCallback, AxisSettingModel standardLeftAxis, AxisSettingModel chByChLeftAxis, AxisSettingModel rightAxis, AxisSettingModel standardBottomAxis, DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.PlotEntity entity)
        {
            _reportPointAdjustmentModel = reportPointAdjustmentModel;
            _allCurvesCallback = allCurvesCallback;
            _entity = entity;
            StandardLeftAxis = standardLeftAxis;
            ChByChLeftAxis = chByChLeftAxis;
            RightAxis = rightAxis;
            StandardBottomAxis = standardBottomAxis;
        }

        public void UpdateReportPointDependent()
        {
            // Assigned before UpdateSelectedResponseTypes runs, so that call reads the adjustment
            // model after the new key is in place.
            _reportPointAdjustmentModel.ReportPointKeyForCalculation = LeftAxis.SelectedReportPoint;

            // With no curves or no selected report point, the left response type is left as it is
            // here. Otherwise it falls back to AbsoluteResponse when no baseline exists for the
            // point.
            if (_allCurvesCallback.GetAllCurves().Any() && LeftAxis.SelectedReportPoint != null)
            {
                if (!IsBaselineAvailable(LeftAxis.SelectedReportPoint))
                {
                    LeftAxis.SelectedResponseType = ResponseType.AbsoluteResponse;
                }
            }

            UpdateSelectedResponseTypes();
        }

        /// <summary>
        /// True only if at least one curve holding the key also has a non-null reference report
        /// point key for it. A null key, no curves, or no curve with the key all give false.
        /// </summary>
        public bool IsBaselineAvailable(dataModels.ReportPointDataModelKey reportPointKey)
        {
            if (reportPointKey == null) return false;

            return
                _allCurvesCallback.GetAllCurves().Where(c => c.ReportPoints.HasKey(reportPointKey))
                    .Any(c => c.ReportPoints.ReferenceReportPointKey(reportPointKey) != null);
        }

        public System.Collections.Generic.List<ResponseType> AvailableResponseTypes()
        {
            // Builds a new list on each call: AbsoluteResponse, RelativeResponse and Slope every
            // time, plus AdjustedResponse only while an adjustment is active.
            var list =
                new System.Collections.Generic.List<ResponseType>(
                    new System.Collections.Generic.List<ResponseType>
                    {
                        ResponseType.AbsoluteResponse,
                        ResponseType.RelativeResponse,
                        ResponseType.Slope
                    });

            if (_reportPointAdjustmentModel.AnyAdjustmentActive)
            {
                list.Add(ResponseType.AdjustedResponse);
            }

            return list;
        }

        public void UpdateSelectedResponseTypes()
        {
            var list = AvailableResponseTypes();
            // Replacement type for axes whose selection is no longer available. Example:
            // adjustments turned off, left axis on AdjustedResponse, assigned adjustment type
            // RelativeResponse, so the left axis becomes Slope. With any other assigned type it
            // would become RelativeResponse.
            var alternative = _reportPointAdjustmentModel.AssignedAdjustmentResponseType == AdjustmentResponseType.RelativeResponse
                    ? ResponseType.Slope
                    : ResponseType.RelativeResponse;

            // BottomAxis and LeftAxis resolve through the grouping mode, so only the active pair
            // is checked; the inactive standard or channel-by-channel axis keeps its selection.
            if (!list.Contains(BottomAxis.SelectedResponseType))
            {
                BottomAxis.SelectedResponseType = alternative;
            }

            if (!list.Contains(LeftAxis.SelectedResponseType))
            {
                LeftAxis.SelectedResponseType = alternative;
            }

            if (!list.Contains(RightAxis.SelectedResponseType))
            {
                RightAxis.SelectedResponseType = alternative;
            }
        }

        public void UpdateSelectedColumns(System.Collections.Generic.List<curvePointSource.ICurvePointSource> columns)
        {
            // Axes are handled in the order left, right, bottom, each on its own. An empty list
            // gives FirstOrDefault's null to SetSelectedColumn.
            UpdateSelectedColumn(LeftAxis, columns);
            UpdateSelectedColumn(RightAxis, columns);
            UpdateSelectedColumn(BottomAxis, columns);
        }

        private static void UpdateSelectedColumn(AxisSettingModel axis, System.Collections.Generic.List<curvePointSource.ICurvePointSource> columns)
        {
            // A column is kept only if some entry in the list Equals it; otherwise the first
            // column is taken.
            if (!columns.Any(c => c.Equals(axis.SelectedColumn)))
            {
                axis.SetSelectedColumn(columns.FirstOrDefault());
            }
        }

        double chart.ICurrentLeftAxisValues.ValueFor(curveLogic.ICurveModel curve)
        {
            // The left source's value is turned into text and parsed. A missing source, a null
            // value or text that does not parse gives NaN. Example: a value of 3.5 becomes "3.5",
            // which parses back to 3.5.
            return double.TryParse(LeftAxis.CurrentSource?.ValueFor(curve)?.ToString(), out var result) ? result : double.NaN;
        }


        /// <summary>
        /// Defaults to NoValue, which returns null for every curve. Passing null to
        /// CurrentXValueSource restores that default, so the delegate is never null.
        /// </summary>
        private Func<curveLogic.ICurveModel, double?> _currentXValueSource = NoValue;
        public double? CurrentXValueFor(curveLogic.ICurveModel curve)
        {
            return _currentXValueSource(curve);
        }
        public void CurrentXValueSource(Func<curveLogic.ICurveModel, double?> source)
        {
            _currentXValueSource = source ?? NoValue;
        }

        private static double? NoValue(curveLogic.ICurveModel curve) => null;


        /// <summary>
        /// The tuple is (bottom value, left value); either item is null when that axis has no
        /// current source.
        /// </summary>
        public Tuple<object, object> LeftBottomPointFor(curveLogic.ICurveModel curve)
        {
            var left = LeftAxis.CurrentSource?.ValueFor(curve);
            // A normalized curve analysis source supplies its calculation-base value in place of
            // ValueFor.
            if (LeftAxis.CurrentSource is chart.NormalizedCurveAnalysisSource normal)
            {
                left = normal.ValueForCalculationBase(curve);
            }

            return new Tuple<object, object>(BottomAxis.CurrentSource?.ValueFor(curve), left);
        }

        /// <summary>
        /// Only selected columns of the formula point source type are refreshed, in the order
        /// bottom, left, right; other column types are ignored.
        /// </summary>
        public void UpdateAfterFilterChange()
        {
            if (BottomAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource bottom)
                bottom.UpdateCurves();

            if (LeftAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource left)
                left.UpdateCurves();

            if (RightAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource right)
                right.UpdateCurves();
        }

        /// <summary>
        /// Same pattern as the filter update: only formula point source columns receive the exclude
        /// or marker change type.
        /// </summary>
        public void UpdateAfterExcludeOrMarkerChange(GeneralVariableType type)
        {
            if (BottomAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource bottom)
                bottom.UpdateAfterExcludeOrMarkersChanged(type);

            if (LeftAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource left)
                left.UpdateAfterExcludeOrMarkersChanged(type);

            if (RightAxis.SelectedColumn is EvaluationManagement.ColumnCalculator.Models.FormulaPointSource right)
                right.UpdateAfterExcludeOrMarkersChanged(type);
        }

        /// <summary>
        /// Boundary changes go to PlotFormulaPointSource columns, a different type from the
        /// FormulaPointSource checked by the two methods above.
        /// </summary>
        public void UpdateAfterBoundaryChange(BoundaryColumnType type)
        {
            if (BottomAxis.SelectedColumn is chart.PlotFormulaPointSource bottom)
                bottom.UpdateAfterBoundariesChanged(type);

            if (LeftAxis.SelectedColumn is chart.PlotFormulaPointSource left)
                left.UpdateAfterBoundariesChanged(type);

            if (RightAxis.SelectedColumn is chart.PlotFormulaPointSource right)
                right.UpdateAfterBoundariesChanged(type);
        }

    }
}
