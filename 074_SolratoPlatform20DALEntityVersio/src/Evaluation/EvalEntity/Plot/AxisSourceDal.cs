/*
 * Axis data sources; ReportPoint is zero and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined
    }
}
