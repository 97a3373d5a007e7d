/*
 * Holds a thumbnail placement: an image position and a count of images per row.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    public interface IEvaluationExportThumbnailPlacementModel
    {
        ExportImagePosition ImagePosition { get; set; }
        int ImagesPerRow { get; set; }
    }
}
