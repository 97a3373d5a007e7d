/*
 * Adjustment choices 0 to 2; NoAdjustment is 0, so it is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public enum AdjustmentType
    {
        NoAdjustment = 0,
        InjectionAdjustment = 1,
        ReportPointAdjustment = 2
    }
}
