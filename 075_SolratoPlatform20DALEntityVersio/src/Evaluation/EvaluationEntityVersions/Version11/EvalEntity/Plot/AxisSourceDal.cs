/*
 * Says an axis takes its data from a report point, from a table column, or from both combined.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint = 0,
        TableColumn = 1,
        Combined = 2
    }
}
