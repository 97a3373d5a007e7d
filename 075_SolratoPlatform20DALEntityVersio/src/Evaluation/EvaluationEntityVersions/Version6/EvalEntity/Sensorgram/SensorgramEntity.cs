/*
 * Sensorgram evaluation item that extends EvaluationItemEntity. It adds GUI visibility state,
 * curve filter and grouping settings, the chart tab, marker assignments, variable and response
 * injections, thumbnail settings and table columns. It is a plain property bag: no member is
 * initialized, so each reference starts null and the grouping mode starts at its enum's zero
 * value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram
{
    public class SensorgramEntity : EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// The grouping mode is stored separately from GroupingEntity, so the two can be set
        /// independently.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        public ChartTabEntity ChartTabEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public ColumnsEntity Columns { get; set; }
    }
}
