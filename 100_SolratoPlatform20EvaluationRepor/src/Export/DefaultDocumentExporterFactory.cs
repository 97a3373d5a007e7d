/*
 * Picks the exporter for a report type. PowerPoint gives a presentation exporter and the portable
 * document format type gives a PDF exporter, with a new instance created on each call.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    /// <inheritdoc />
    public class DefaultDocumentExporterFactory : IDocumentExporterFactory
    {
        /// <inheritdoc />
        public IDocumentExporter Create(ReportToolReportType documentType)
        {
            switch (documentType)
            {
                case ReportToolReportType.PowerPoint:
                    return new PresentationExport.PresentationExporter();
                case ReportToolReportType.PortableDocumentFormat:
                    return new PdfExport.PdfExporter();
                // Any other enum value throws ArgumentException rather than returning null.
                default:
                    throw new System.ArgumentException("Unknown document type", nameof(documentType));
            }
        }
    }
}
