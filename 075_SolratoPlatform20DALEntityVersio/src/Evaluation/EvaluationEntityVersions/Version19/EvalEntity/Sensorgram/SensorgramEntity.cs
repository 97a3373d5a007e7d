/*
 * Stored state of one sensorgram item and its GUI view. SensorgramEntity gathers curve filter,
 * grouping and grouping mode, the chart tab with its chart and subtraction, marker assignments,
 * injections, thumbnail, columns and removed ranges. SensorgramGuiStateEntity holds visibility
 * flags and dashboard element states, matching the fields of the plot's GUI state.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram
{
    /// <summary>
    /// It has no constructor, so every reference member is null until assigned.
    /// </summary>
    public class SensorgramEntity : EvaluationCommon.EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// Holds a single ChartTabEntity rather than a list, so each sensorgram has one chart and
        /// subtraction setup.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }
        /// <summary>
        /// Removed ranges are stored as one curve-set entity for the whole sensorgram.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }

    /// <summary>
    /// Declared in this file beside SensorgramEntity. DashboardElements is not created here and
    /// starts null.
    /// </summary>
    public class SensorgramGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
