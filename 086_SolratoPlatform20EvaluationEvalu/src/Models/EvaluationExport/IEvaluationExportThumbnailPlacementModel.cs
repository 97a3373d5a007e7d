/*
 * Holds how exported thumbnail images are placed and how many go in one row.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public interface IEvaluationExportThumbnailPlacementModel
    {
        ExportImagePosition ImagePosition { get; set; }

        int ImagesPerRow { get; set; }
    }
}
