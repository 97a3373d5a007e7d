/*
 * Placement of text within a box: Top, Center or Bottom.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public enum TextBoxAlign
    {
        Top,
        Center,
        Bottom,
    }
}
