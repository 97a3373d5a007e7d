/*
 * Stores one sensorgram item on top of ItemEntityBase. It gathers panel visibility, the curve
 * filter, grouping data and mode, the chart tab, marker assignments, the variable and response
 * injections, thumbnail settings and table columns. There is no constructor, so every object
 * property starts null, and consumers must assign each one or check it before use.
 */
#pragma warning disable 1591
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram
{
	public class SensorgramEntity : ItemEntityBase
	{
		public SensorgramGuiStateEntity GuiState { get; set; }
		public CurveFilterEntity CurveFilterEntity { get; set; }
		public GroupingEntity GroupingEntity { get; set; }
		/// <summary>
		/// Because this is an enum, it falls back to the enum's zero value rather than null when it
		/// is never set.
		/// </summary>
		public SensorgramCurveGroupingModeDal GroupingMode { get; set; }
		public ChartTabEntity ChartTabEntity { get; set; }
		public MarkerAssignmentsEntity MarkerAssignments { get; set; }
		public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
		public ThumbnailSettingsEntity ThumbnailSettings { get; set; }
		public ColumnsEntity Columns { get; set; }
	}
}
