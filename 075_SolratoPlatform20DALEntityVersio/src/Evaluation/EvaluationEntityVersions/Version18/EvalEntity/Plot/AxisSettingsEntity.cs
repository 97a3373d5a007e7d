namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class AxisSettingsEntity
    {
        /// <summary>
        /// Left Setting.
        /// </summary>
        public AxisSettingEntity LeftAxis { get; set; }

        /// <summary>
        /// Right Setting.
        /// </summary>
        public AxisSettingEntity RightAxis { get; set; }

        /// <summary>
        /// Bottom Setting.
        /// </summary>
        public AxisSettingEntity BottomAxis { get; set; }

        /// <summary>
        /// Channel to channel axis source.
        /// </summary>
        public AxisSettingEntity ChByChAxis { get; set; }

        /// <summary>
        /// Last settings of right Y-axis, if it came from a table column.
        /// </summary>
        public bool PlotRightYAxisColumn { get; set; }
    }
}
