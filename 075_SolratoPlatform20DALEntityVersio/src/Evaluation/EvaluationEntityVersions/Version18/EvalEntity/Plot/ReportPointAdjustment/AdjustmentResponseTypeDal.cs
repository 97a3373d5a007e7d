/*
 * Adjustment response: RelativeResponse (0, the default) or Slope (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.ReportPointAdjustment
{
    public enum AdjustmentResponseTypeDal
    {
        RelativeResponse,
        Slope
    }
}
