/*
 * Holds the state of a Version15 sensorgram evaluation item as settable properties on top of
 * EvaluationItemEntity. Each property is a sub-entity or enum from the Version15 namespaces, so
 * these are different CLR types from the same-named Version16 types. Reference properties start as
 * null and the enum starts at its zero value, so code that reads this object must allow for
 * missing parts.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class represents the entire evaluationItem document.
    /// </summary>
    public class SensorgramEntity : EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        /// <summary>
        /// Stored as an enum beside GroupingEntity; the two are set independently, and nothing here
        /// keeps them consistent.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// A single chart tab, not a list; it pairs chart settings with curve subtraction settings
        /// and a selection flag.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
