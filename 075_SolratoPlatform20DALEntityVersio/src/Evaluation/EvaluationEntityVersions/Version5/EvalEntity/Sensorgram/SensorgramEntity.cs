/*
 * Root persisted state of a sensorgram evaluation item. It aggregates GUI visibility, curve
 * filter, grouping and its mode, one chart tab (which carries the chart and subtraction settings),
 * marker assignments, variable and response injections, thumbnail settings and table columns.
 * Unlike PlotEntity, it has no data-contract attributes and no constructor, so every member is
 * null or false until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram {
    public class SensorgramEntity : EvaluationItemEntity {
        #region Properties
        public SensorgramGuiStateEntity GuiState { get; set; }
        public CurveFilterEntity CurveFilterEntity { get; set; }
        public GroupingEntity GroupingEntity { get; set; }
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// Holds a single chart tab, and through it the only curve-subtraction settings of this
        /// item.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }
        #endregion
    }
}
