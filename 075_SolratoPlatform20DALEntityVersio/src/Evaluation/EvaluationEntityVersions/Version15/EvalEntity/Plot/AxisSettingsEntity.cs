/*
 * Groups the axis settings of one plot into four AxisSettingEntity slots, each null until
 * assigned, plus a flag for plotting a right Y-axis column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart;

    public class AxisSettingsEntity
    {
        public AxisSettingEntity LeftAxis { get; set; }
        public AxisSettingEntity RightAxis { get; set; }
        public AxisSettingEntity BottomAxis { get; set; }
        public AxisSettingEntity ChByChAxis { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool PlotRightYAxisColumn { get; set; }
    }
}
