/*
 * Persisted state of one sensorgram evaluation item: GUI flags, curve filter, grouping and
 * grouping mode, chart tab, marker assignments, injections, thumbnail, columns, and ranges removed
 * from the curve set. SensorgramGuiStateEntity has the same four members as PlotGuiStateEntity but
 * is a separate type, so a change to one does not reach the other.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram
{
    /// <summary>
    /// Unlike PlotEntity, this class has no data contract attributes and no constructor, so every
    /// member starts null until assigned.
    /// </summary>
    public class SensorgramEntity : EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }
        public ChartTabEntity ChartTabEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }

    /// <summary>
    /// DashboardElements is null until assigned, and the three flags start false.
    /// </summary>
    public class SensorgramGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }
        public bool IsCurveMarkersShown { get; set; }
        public bool IsSettingsVisible { get; set; }
        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    } 
}
