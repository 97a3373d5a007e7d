/*
 * Three axis sources; ReportPoint is 0 and Combined is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public enum AxisSourceDal
    {
        ReportPoint,
        TableColumn,
        Combined
    }
}
