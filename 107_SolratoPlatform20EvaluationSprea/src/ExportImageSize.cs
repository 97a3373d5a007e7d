/*
 * Names three size choices for exported images: small, medium and large.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    public enum ExportImageSize
    {
        Small,
        Medium,
        Large
    }
}
