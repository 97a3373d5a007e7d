/*
 * Chooses whether an exported table takes all columns or only those currently shown.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public enum ExportTableColumnOption
    {
        All,
        CurrentlyDisplayed
    }
}
