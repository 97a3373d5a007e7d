/*
 * Holds the state of one concentration evaluation item on top of EvaluationItemEntity: display
 * flags, curve filter, injections, grouping, marker assignments, the selected report point,
 * calibration choices, table columns, thumbnails and chart settings. Per-group data is kept in
 * ConcentrationGroups, where each ConcentrationGroupEntity holds its curves, normalizations, and
 * sample and control points. The three calibration enum choices are independent fields, and
 * nothing here checks that they fit together.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	using System.Collections.Generic;

	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

	public class ConcentrationEntity : EvaluationItemEntity
	{
		public ConcentrationGuiStateEntity GuiState { get; set; }

		public CurveFilterEntity CurveFilterEntity { get; set; }

		public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

		public GroupingEntity GroupingEntity { get; set; }

		public MarkerAssignmentsEntity MarkerAssignments { get; set; }

		public ConcentrationGroupingModeDal GroupingMode { get; set; }

		public ReportPointKeyEntity SelectedReportPoint { get; set; }

		/// <summary>
		/// Holds one entry per group. Nothing here checks GroupKey for uniqueness, and the list
		/// stays null until set.
		/// </summary>
		public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

		public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

		public MeasuredValueTypeDal MeasuredValueType { get; set; }

		public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

		public ColumnsEntity Columns { get; set; }

		public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

		/// <summary>
		/// The same ConcentrationChartEntity type serves the calibration, control sample and sample
		/// charts, and each is stored separately.
		/// </summary>
		public ConcentrationChartEntity CalibrationChartSettings { get; set; }

		public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

		public ConcentrationChartEntity SampleChartSettings { get; set; }

		public SensorgramChartEntity SensorgramChart { get; set; }
	}
}
