/*
 * Groups the settings for the left, right, bottom and ChByCh axes with a flag for plotting a right
 * Y-axis column; all of them start null or false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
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
