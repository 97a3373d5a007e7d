/*
 * Lists three thumbnail sizes; Standard is the zero value and therefore the default.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportThumbnailSize
    {
        Standard,
        Small,
        Detailed
    }
}
