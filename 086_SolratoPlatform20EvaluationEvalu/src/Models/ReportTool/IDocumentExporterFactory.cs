/*
 * Returns a document exporter for the given report document type.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public interface IDocumentExporterFactory
    {
        IDocumentExporter Create(ReportToolReportType documentType);
    }
}
