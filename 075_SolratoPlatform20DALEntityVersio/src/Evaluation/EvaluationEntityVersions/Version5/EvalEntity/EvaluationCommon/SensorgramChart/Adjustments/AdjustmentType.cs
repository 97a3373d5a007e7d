/*
 * Sensorgram adjustment choice: none, by injection, or by report point; NoAdjustment is the zero
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentType
    {
        NoAdjustment,
        InjectionAdjustment,
        ReportPointAdjustment,
    }
}
