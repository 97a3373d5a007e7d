/*
 * Holds one name and value string pair, used in the caption parameter lists.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ThumbnailCaptionParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
