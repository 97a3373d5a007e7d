/*
 * Is the stored state of one concentration evaluation item, extending EvaluationItemEntity with
 * its filter, grouping, injection and marker settings, the computed concentration groups, table
 * columns and the settings of its charts. Data is nested downward: each ConcentrationGroupEntity
 * in ConcentrationGroups owns its calibration curves, trends and sample points, while the
 * top-level properties record the chosen expression, measured value and curve types. Every
 * reference-typed property starts null on a new instance.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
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
        /// The List type is fully qualified because this file does not import
        /// System.Collections.Generic; each group carries its own GroupKey.
        /// </summary>
        public System.Collections.Generic.List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

        /// <summary>
        /// The curves inside each group carry a CalibrationExpressionType of their own; nothing
        /// here keeps the two in step.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public MeasuredValueTypeDal MeasuredValueType { get; set; }

        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

        public ColumnsEntity Columns { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// The three chart properties share one type but are separate slots, so changing the
        /// calibration chart settings leaves the control sample and sample charts untouched.
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }

        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

        public ConcentrationChartEntity SampleChartSettings { get; set; }

        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
