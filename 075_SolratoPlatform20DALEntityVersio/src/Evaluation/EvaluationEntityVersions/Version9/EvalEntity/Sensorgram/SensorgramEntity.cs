/*
 * Holds the stored state of one sensorgram item: GUI flags, curve filter, grouping with its mode,
 * a chart tab, markers, injections, thumbnails, columns and removed ranges. It extends
 * EvaluationItemEntity and shares several member types with PlotEntity. It has no DataContract
 * attributes and no constructor, so every member starts null or at its default.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram
{
    public class SensorgramEntity : EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }
        /// <summary>
        /// Uses SensorgramCurveGroupingModeDal, which is a different enum from the
        /// PlotCurveGroupingModeDal that PlotEntity uses.
        /// </summary>
        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// The tab carries both the chart and its curve subtraction, whereas PlotEntity holds a
        /// SensorgramChartEntity directly.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }

        // Evaluation templates: Markers
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public ColumnsEntity Columns { get; set; }

        /// <summary>
        /// Contains the data of the removed injection regions.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
