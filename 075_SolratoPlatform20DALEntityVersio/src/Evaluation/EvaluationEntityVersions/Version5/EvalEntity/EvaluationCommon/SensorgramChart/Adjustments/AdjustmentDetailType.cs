/*
 * Says whether an adjustment detail refers to a report point or to an injection.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentDetailType
    {
        ReportPointDetail,
        InjectionDetail,
    }
}
