/*
 * Holds the full state of a Version16 concentration evaluation item on top of
 * EvaluationItemEntity. This covers view state, filtering, grouping, marker and injection
 * assignments, and the calibration results, which are kept per group in ConcentrationGroups. Chart
 * settings are stored three times through ConcentrationChartEntity, once per chart, next to a
 * sensorgram chart. Reference properties start as null and enums at their zero value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class represents the entire evaluationItem document.
    /// </summary>
    public class ConcentrationEntity : EvaluationItemEntity
    {
        public ConcentrationGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        /// <summary>
        /// Stored as an enum beside GroupingEntity; the two are set independently, and nothing here
        /// keeps them in step.
        /// </summary>
        public ConcentrationGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// A single selection for the whole item, not one per group.
        /// </summary>
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        /// <summary>
        /// Each group carries its own curves, normalizations, sample points and trends, and is
        /// identified by GroupKey.
        /// </summary>
        public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }
        /// <summary>
        /// The same enum type also appears on each CalibrationCurveEntity, so the item-level value
        /// and the per-curve values can differ; nothing here keeps them in sync.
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
