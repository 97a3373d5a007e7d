/*
 * Holds plot axis configuration as four AxisSettingEntity slots (left, right, bottom and ChByCh)
 * plus a flag for plotting a right Y axis column. Each slot records the choices for its axis: an
 * axis source kind, a report point key, a response type, a table column and a combination order.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    public class AxisSettingsEntity
    {
        /// <summary>
        /// Neither class has a constructor, so all four slots, and every reference-typed selection
        /// inside them, stay null until assigned.
        /// </summary>
        public AxisSettingEntity LeftAxis { get; set; }
        public AxisSettingEntity RightAxis { get; set; }
        public AxisSettingEntity BottomAxis { get; set; }
        public AxisSettingEntity ChByChAxis{ get; set; }
        public bool PlotRightYAxisColumn { get; set; }
    }

    public class AxisSettingEntity
    {
        public AxisSourceDal AxisSource { get; set; }
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        public ResponseTypeDal SelectedResponseType { get; set; }
        public CurveSourceEntity SelectedColumn { get; set; }
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
