/*
 * Groups the settings for the left, right, bottom and ChByChAxis axes, plus a flag for plotting a
 * column on the right Y axis.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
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
