/*
 * Three adjustment types; NoAdjustment is 0, so an unset field reads as NoAdjustment.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentType
    {
        NoAdjustment,
        InjectionAdjustment,
        ReportPointAdjustment
    }
}
