/*
 * Two adjustment detail kinds; ReportPointDetail is 0 and InjectionDetail is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentDetailType
    {
        ReportPointDetail,
        InjectionDetail
    }
}
