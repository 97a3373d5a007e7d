/*
 * Which table columns to export: All 0 or CurrentlyDisplayed 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportTableColumnOptionDal
    {
        All = 0,
        CurrentlyDisplayed = 1
    }
}
