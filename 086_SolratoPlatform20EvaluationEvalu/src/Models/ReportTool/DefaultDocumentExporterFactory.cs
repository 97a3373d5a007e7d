namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    using System;
    using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PdfExport;
    using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport;
    using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

    /// <summary>
    /// Represent the default document exporter factory.
    /// </summary>
    public class DefaultDocumentExporterFactory : IDocumentExporterFactory
    {
        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="documentType">
        /// The document type.
        /// </param>
        /// <returns>
        /// A document exporter.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Thrown if the document type is unknown.
        /// </exception>
        public IDocumentExporter Create(ReportToolReportType documentType)
        {
            // Only Powerpoint and Pdf have exporters. Any other value, including an undefined cast
            // integer, falls through to the exception below. Each call returns a new exporter
            // instance.
            switch (documentType)
            {
                case ReportToolReportType.PowerPoint:
                    return new PresentationExporter();

                case ReportToolReportType.PortableDocumentFormat:
                    return new PdfExporter();
            }

            // Adding a report type without a case here makes Create throw for that type at runtime
            // instead of failing at compile time.
            throw new ArgumentException("Unknown document type", "documentType");
        }
    }
}
