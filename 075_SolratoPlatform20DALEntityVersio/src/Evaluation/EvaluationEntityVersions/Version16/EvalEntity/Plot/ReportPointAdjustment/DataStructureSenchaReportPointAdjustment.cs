/*
 * Holds report point adjustment choices; ReportPointControlTypeDal puts None last at 5, unlike
 * ControlTypeDal, where None is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    public enum AdjustmentResponseTypeDal
    {
        RelativeResponse,
        Slope
    }

    public enum ReportPointControlTypeDal
    {
        Sample,
        PositiveControl,
        NegativeControl,
        Blank,
        Conc0,
        None
    }
}
