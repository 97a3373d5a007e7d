/*
 * Top-level stored state for a concentration evaluation item, extending EvaluationItemEntity. It
 * bundles GUI state, curve filtering, the variable and response injections, grouping settings and
 * mode, marker assignments, the selected report point and the computed concentration groups. It
 * also holds the calibration choices, table columns, thumbnail settings, a sensorgram chart and
 * three chart settings. The three ConcentrationChartEntity members share one type but are stored
 * apart, so each chart keeps its own settings, caption and label source.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ConcentrationEntity : EvaluationItemEntity
    {
        public ConcentrationGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public ConcentrationGroupingModeDal GroupingMode { get; set; }

        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        /// <summary>
        /// Each group carries its own calibration curves, channel normalizations, sample and
        /// control sample points, and trend data.
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

        /// <summary>
        /// The same CalibrationExpressionTypeDal type also sits on each CalibrationCurveEntity and
        /// CalibrationTrendCurveEntity, so this value is stored beside per-curve copies.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public MeasuredValueTypeDal MeasuredValueType { get; set; }

        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

        public ColumnsEntity Columns { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public ConcentrationChartEntity CalibrationChartSettings { get; set; }

        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

        public ConcentrationChartEntity SampleChartSettings { get; set; }

        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
