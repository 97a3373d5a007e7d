/*
 * Export takes all table columns or only the displayed ones; All is zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportTableColumnOptionDal
    {
        All,
        CurrentlyDisplayed,
    }
}
