/*
 * Adjustment detail source: ReportPointDetail 0, the default, or InjectionDetail 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentDetailType
    {
        ReportPointDetail = 0,
        InjectionDetail = 1
    }
}
