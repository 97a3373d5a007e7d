/*
 * Lists response types for report point adjustment; RelativeResponse is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    public enum AdjustmentResponseTypeDal
    {
        RelativeResponse,
        Slope
    }
}
