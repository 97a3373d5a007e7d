/*
 * Horizontal text alignment: Left, Center or Right, valued 0 to 2.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public enum TextAlign
    {
        Left,
        Center,
        Right,
    }
}
