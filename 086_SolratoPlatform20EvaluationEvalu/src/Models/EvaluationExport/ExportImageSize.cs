/*
 * Lists the three sizes an export can choose for images.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public enum ExportImageSize
    {
        Small,
        Medium,
        Large
    }
}
