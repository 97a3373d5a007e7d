/*
 * Two column export choices; All is 0 and CurrentlyDisplayed is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportTableColumnOptionDal
    {
        All,
        CurrentlyDisplayed
    }
}
