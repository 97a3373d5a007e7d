/*
 * Bundles the left, right, bottom and ChByChAxis axis settings of a plot with the
 * PlotRightYAxisColumn flag. Unset axes stay null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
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
