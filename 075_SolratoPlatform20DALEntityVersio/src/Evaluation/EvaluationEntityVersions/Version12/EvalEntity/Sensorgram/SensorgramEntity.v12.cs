/*
 * Holds the state of one sensorgram evaluation item on top of EvaluationItemEntity: display flags,
 * curve filter, grouping entity and mode, chart tab, marker assignments, variable and response
 * injections, thumbnails, table columns and removed ranges. Each part is a separate entity that
 * this class never creates, so a caller or deserializer must supply it. The ChartTabEntity in turn
 * carries the chart settings and the curve subtraction settings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

	public class SensorgramEntity : EvaluationItemEntity
	{
		public SensorgramGuiStateEntity GuiState { get; set; }

		public CurveFilterEntity CurveFilterEntity { get; set; }

		public GroupingEntity GroupingEntity { get; set; }

		/// <summary>
		/// This enum is stored beside GroupingEntity and is not derived from it; an unset mode
		/// reads as the enum's zero value.
		/// </summary>
		public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

		public ChartTabEntity ChartTabEntity { get; set; }

		public MarkerAssignmentsEntity MarkerAssignments { get; set; }

		public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

		public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

		public ColumnsEntity Columns { get; set; }

		public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
	}
}
