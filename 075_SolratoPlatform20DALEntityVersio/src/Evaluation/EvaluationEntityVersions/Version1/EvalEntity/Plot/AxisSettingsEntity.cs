/*
 * Groups the left, right and bottom axis settings, plus a flag for plotting a column on the right
 * Y axis.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public class AxisSettingsEntity
    {
        public AxisSettingEntity LeftAxis { get; set; }

        public AxisSettingEntity RightAxis { get; set; }

        public AxisSettingEntity BottomAxis { get; set; }

        /// <summary>
        /// This flag is stored on its own next to RightAxis, so the right-axis settings can be kept
        /// while the flag is off.
        /// </summary>
        public bool PlotRightYAxisColumn { get; set; }
    }
}
