/*
 * Groups settings for four plot axes (left, right, bottom and ChByCh), each an AxisSettingEntity,
 * plus a flag for plotting a right Y-axis column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    public class AxisSettingsEntity
    {
        #region Properties

        public AxisSettingEntity LeftAxis { get; set; }

        public AxisSettingEntity RightAxis { get; set; }

        public AxisSettingEntity BottomAxis { get; set; }

        public AxisSettingEntity ChByChAxis { get; set; }

        public bool PlotRightYAxisColumn { get; set; }

        #endregion Properties
    }
}
