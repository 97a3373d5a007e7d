/*
 * Creates an Open XML presentation on the given stream and has a page builder fill it from the
 * report model.
 */
using System.IO;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport
{
    public class PresentationExporter : IDocumentExporter
    {
        public void ExportTo(Stream stream, ReportExportModel model)
        {
            // The document is disposed after Build returns or throws.
            using (var doc = new OpenXmlPresentationFactory().Create(stream))
            {
                var builder = new PageBuilder(doc, model);

                builder.Build();
            }
        }
    }
}
