/*
 * Names a report point's control role; members number from zero, Sample first and None last.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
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
