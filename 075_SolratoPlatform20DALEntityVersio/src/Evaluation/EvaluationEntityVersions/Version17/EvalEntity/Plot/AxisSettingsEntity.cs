/*
 * Axis configuration for a plot. AxisSettingsEntity holds one AxisSettingEntity each for the left,
 * right, bottom and ChByCh axes, plus a flag for plotting a right Y-axis column. Each
 * AxisSettingEntity records where its axis takes values from: a source kind, a report point, a
 * response type, a table column and a combination order.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
	public class AxisSettingsEntity
	{
		public AxisSettingEntity LeftAxis { get; set; }
		public AxisSettingEntity RightAxis { get; set; }
		public AxisSettingEntity BottomAxis { get; set; }
		public AxisSettingEntity ChByChAxis { get; set; }
		public bool PlotRightYAxisColumn { get; set; }
	}

	public class AxisSettingEntity
	{
		public AxisSourceDal AxisSource { get; set; }
		public ReportPointKeyEntity SelectedReportPoint { get; set; }
		public ResponseTypeDal SelectedResponseType { get; set; }
		public CurveSourceEntity SelectedColumn { get; set; }
		public CombinationOrderDal SelectedCombination { get; set; }
	}
}
