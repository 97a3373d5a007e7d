/*
 * Plot axis data source: report point, table column, or combined.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined,
    }
}
