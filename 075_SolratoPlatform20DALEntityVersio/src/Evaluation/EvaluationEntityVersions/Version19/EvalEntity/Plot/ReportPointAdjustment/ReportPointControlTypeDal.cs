/*
 * Lists control types for report points; None comes last, so the default value is Sample, not
 * None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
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
