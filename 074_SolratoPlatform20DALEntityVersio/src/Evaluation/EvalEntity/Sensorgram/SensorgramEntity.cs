/*
 * Stores the settings of one sensorgram item, derived from EvaluationItemEntity like PlotEntity,
 * but with no DataContract attributes and no constructor. Every reference property therefore
 * starts null. Its chart settings sit inside the single chart tab, and removed ranges are kept
 * here too.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram
{
    public class SensorgramEntity : EvaluationCommon.EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// The names here end in Entity, while PlotEntity's matching properties do not, so code
        /// copying between the two must map names by hand.
        /// </summary>
        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        /// <summary>
        /// This uses a sensorgram-specific grouping mode type, separate from the plot's
        /// PlotCurveGroupingModeDal.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        public ChartTabEntity ChartTabEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Removed ranges exist only on sensorgram items; PlotEntity has no such member.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
