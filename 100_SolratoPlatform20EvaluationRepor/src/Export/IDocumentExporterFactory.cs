/*
 * Contract for getting the document exporter that matches a given report tool report type.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
  public interface IDocumentExporterFactory
  {
    IDocumentExporter Create(ReportToolReportType documentType);
  }
}
