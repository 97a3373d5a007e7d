/*
 * Holds the saved state of a sensorgram view: GUI visibility flags, the curve filter, grouping
 * data and grouping mode, the chart tab, marker assignments, variable and response injections,
 * thumbnail settings and table columns. Like the evaluation entity, it derives from ItemEntityBase
 * and uses the same MarkerAssignmentsEntity type. It carries no logic. Reference members are null
 * until set, and GroupingMode holds the enum's default value until it is assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram
{
    public class SensorgramEntity : ItemEntityBase
    {
        #region Properties

        public SensorgramGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// Stored apart from GroupingEntity, so the mode and the grouping data are set
        /// independently.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        public ChartTabEntity ChartTabEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public ColumnsEntity Columns { get; set; }

        #endregion Properties
    }
}
