/*
 * Describes what one plot axis draws: an AxisSource choice plus a selected report point, response
 * type, table column and combination. Nothing here ties the other fields to AxisSource. Unset
 * references stay null and enums take their zero value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class AxisSettingEntity
    {
        public AxisSourceDal AxisSource { get; set; }
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        public ResponseTypeDal SelectedResponseType { get; set; }
        public CurveSourceEntity SelectedColumn { get; set; }
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
