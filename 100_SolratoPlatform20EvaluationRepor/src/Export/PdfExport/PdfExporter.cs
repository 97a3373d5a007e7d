/*
 * Renders a report export model as a PDF into the caller's stream.
 */
using PdfExporter.API;
using System.IO;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PdfExport
{
    public class PdfExporter : IDocumentExporter
    {
        public void ExportTo(Stream stream, ReportExportModel model)
        {
            // Build runs inside this using block, so every page is built before the document is
            // disposed.
            using (IPdfDocument doc = new PdfFactory().Create(stream, 14f, 14f, 14f, 14f))
            {
                new PageBuilder(doc, model).Build();
            }
        }
    }
}
