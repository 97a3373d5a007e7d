/*
 * Read-only contract for a row holding three string cells.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    public interface IPreviewDataGridRow
    {
        string Column1 { get; }
        string Column2 { get; }
        string Column3 { get; }
    }
}
