/*
 * Lists the layouts an export can use to place images.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public enum ExportImagePosition
    {
        OneRow,
        MultipleRows,
        TableColumn
    }
}
