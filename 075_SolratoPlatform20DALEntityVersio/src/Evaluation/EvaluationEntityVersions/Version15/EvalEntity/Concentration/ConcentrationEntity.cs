/*
 * Holds the saved state of a concentration evaluation item and extends EvaluationItemEntity.
 * Shared pieces such as the curve filter, injections, grouping, marker assignments, columns and
 * thumbnails come from EvaluationCommon. Computed results live in ConcentrationGroups, where each
 * group carries its calibration curves, normalizations, sample and control points, and trends.
 * Three ConcentrationChartEntity properties hold separate calibration, control sample and sample
 * chart settings, and SensorgramChart holds the settings of one sensorgram chart.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

    public class ConcentrationEntity : EvaluationItemEntity
    {
        public ConcentrationGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public ConcentrationGroupingModeDal GroupingMode { get; set; }

        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        public System.Collections.Generic.List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

        /// <summary>
        /// These enums are stored at item level. CalibrationCurveEntity also stores a
        /// CalibrationExpressionType for each curve, and nothing here keeps the two in step.
        /// </summary>
        public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

        public MeasuredValueTypeDal MeasuredValueType { get; set; }

        public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

        public ColumnsEntity Columns { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// The three chart properties are independent references; assigning one instance to two of
        /// them would make those charts share settings.
        /// </summary>
        public ConcentrationChartEntity CalibrationChartSettings { get; set; }

        public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

        public ConcentrationChartEntity SampleChartSettings { get; set; }

        public SensorgramChartEntity SensorgramChart { get; set; }
    }
}
