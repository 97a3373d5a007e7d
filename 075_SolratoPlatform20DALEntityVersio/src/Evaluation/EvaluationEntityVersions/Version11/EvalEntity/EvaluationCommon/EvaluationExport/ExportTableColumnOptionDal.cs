/*
 * Chooses whether exports include all table columns or only those currently displayed.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportTableColumnOptionDal
    {
        All = 0,
        CurrentlyDisplayed = 1
    }
}
