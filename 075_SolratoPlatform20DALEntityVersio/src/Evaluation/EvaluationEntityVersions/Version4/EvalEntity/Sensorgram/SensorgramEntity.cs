/*
 * Holds the saved state of one sensorgram view in version 4: GUI state, curve filter, grouping and
 * its mode, the chart tab, markers, injections, thumbnails and columns. Unlike PlotEntity, it has
 * no DataContract attributes and no constructor, so every reference property starts as null. It
 * reuses several of PlotEntity's setting types. Its grouping mode uses
 * SensorgramCurveGroupingModeDal instead of the plot enum.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram
{
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "MemberCanBeInternal")]
    public class SensorgramEntity : EvaluationItemEntity
    {
        public SensorgramGuiStateEntity GuiState { get; set; }

        public CurveFilterEntity CurveFilterEntity { get; set; }

        public GroupingEntity GroupingEntity { get; set; }

        public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// A single tab holds both the chart settings and the curve subtraction settings for this
        /// view.
        /// </summary>
        public ChartTabEntity ChartTabEntity { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public ColumnsEntity Columns { get; set; }
    }
}
