/*
 * One legend entry: a numeric key, its text and an RGB colour string.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportLegend
    {
        public int Key { get; set; }

        public string Text { get; set; }

        public string ColorRgb { get; set; }
    }
}
