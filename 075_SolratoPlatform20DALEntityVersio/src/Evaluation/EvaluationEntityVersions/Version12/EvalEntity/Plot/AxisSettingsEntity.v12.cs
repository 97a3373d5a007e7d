/*
 * Groups a plot's four AxisSettingEntity axes and a right Y axis column flag; an axis that is
 * never set stays null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
	public class AxisSettingsEntity
	{
		public AxisSettingEntity LeftAxis { get; set; }

		public AxisSettingEntity RightAxis { get; set; }

		public AxisSettingEntity BottomAxis { get; set; }

		public AxisSettingEntity ChByChAxis { get; set; }

		public bool PlotRightYAxisColumn { get; set; }
	}
}
