/*
 * Groups the settings for the left, right, bottom and ChByCh axes, plus a flag for plotting the
 * right Y-axis column.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
    public class AxisSettingsEntity {
        public AxisSettingEntity LeftAxis { get; set; }
        public AxisSettingEntity RightAxis { get; set; }
        public AxisSettingEntity BottomAxis { get; set; }
        public AxisSettingEntity ChByChAxis { get; set; }
        public bool PlotRightYAxisColumn { get; set; }
    }
}
