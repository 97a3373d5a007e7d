/*
 * Names the two output formats for report data export.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    public enum ReportDataExportFileFormat
    {
        Json,
        Xml
    }
}
