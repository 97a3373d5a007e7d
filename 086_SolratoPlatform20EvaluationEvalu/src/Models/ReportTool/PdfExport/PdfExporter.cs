/*
 * Renders a report model as a PDF into the given stream by letting a page builder fill a newly
 * created document.
 */
using System.IO;
using PdfExporter.API;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PdfExport
{
    public class PdfExporter : IDocumentExporter
    {
        public void ExportTo(Stream stream, ReportExportModel model)
        {
            // The document is disposed once Build returns, even if Build throws.
            using (IPdfDocument pdfDocument = new PdfFactory().Create(stream, 14f, 14f, 14f, 14f))
            {
                var pageBuilder = new PageBuilder(pdfDocument, model);
                pageBuilder.Build();
            }
        }
    }
}
