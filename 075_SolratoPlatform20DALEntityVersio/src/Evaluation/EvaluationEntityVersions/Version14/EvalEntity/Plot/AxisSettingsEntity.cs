/*
 * Groups the settings of one plot's axes: four AxisSettingEntity slots, each of which may be null,
 * and a flag for plotting a column on the right Y axis.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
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
