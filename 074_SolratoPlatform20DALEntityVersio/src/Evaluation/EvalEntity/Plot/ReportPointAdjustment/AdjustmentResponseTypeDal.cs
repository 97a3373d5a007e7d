/*
 * Picks relative response or slope for report point adjustment; RelativeResponse is 0 and Slope is
 * 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public enum AdjustmentResponseTypeDal
    {
        RelativeResponse,
        Slope
    }
}
