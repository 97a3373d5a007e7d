/*
 * Stored state of one sensorgram item in an evaluation, the sensorgram counterpart of the plot
 * item. SensorgramEntity derives from EvaluationItemEntity and holds its GUI state, curve filter
 * and grouping with a grouping mode, and one chart tab. It also holds marker assignments, variable
 * and response injections, thumbnail settings, columns and removed ranges.
 * SensorgramGuiStateEntity keeps the view flags and the states of the dashboard elements.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram
{
	/// <summary>
	/// Has no constructor and no data contract attributes. Every reference member starts null, and
	/// GroupingMode starts at its enum default, unlike PlotEntity, which creates its Variables
	/// list.
	/// </summary>
	public class SensorgramEntity : EvaluationCommon.EvaluationItemEntity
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
	/// Has the same members as PlotGuiStateEntity but is a separate type. DashboardElements is null
	/// until assigned.
	/// </summary>
	public class SensorgramGuiStateEntity
	{
		public bool IsExcludedDataShown { get; set; }
		public bool IsCurveMarkersShown { get; set; }
		public bool IsSettingsVisible { get; set; }
		public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
	}
}
