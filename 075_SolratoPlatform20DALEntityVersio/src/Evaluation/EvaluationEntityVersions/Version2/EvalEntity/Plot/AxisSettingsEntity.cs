/*
 * Groups the left, right and bottom axis settings of a plot, plus a flag for plotting the right
 * y-axis column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public class AxisSettingsEntity
    {
        public AxisSettingEntity LeftAxis { get; set; }
        public AxisSettingEntity RightAxis { get; set; }
        public AxisSettingEntity BottomAxis { get; set; }
        public bool PlotRightYAxisColumn { get; set; }
    }
}
