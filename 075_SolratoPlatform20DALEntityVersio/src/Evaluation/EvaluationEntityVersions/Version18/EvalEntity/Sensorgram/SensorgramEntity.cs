using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram
{
    /// <summary>
    /// Type to hold all the configurable information of one Sensorgram tool.
    /// </summary>
    public class SensorgramEntity : EvaluationCommon.EvaluationItemEntity
    {
        /// <summary>
        /// The Sensorgram tool GUI state.
        /// </summary>
        public SensorgramGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// The Sensorgram Curve Filter.
        /// </summary>
        public CurveFilterEntity CurveFilterEntity { get; set; }

        /// <summary>
        /// The Sensorgram tool curve grouping setting.
        /// </summary>
        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// The Sensorgram curve grouping mode.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Chart of the tab entity.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }

        /// <summary>
        /// Marker Assignments of the Sensorgram.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Injection start and response markers of the evaluation item.
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Settings of the Thumbnails.
        /// </summary>
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Columns of the Sensorgram.
        /// </summary>
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Remove range settings for the sensorgram.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
