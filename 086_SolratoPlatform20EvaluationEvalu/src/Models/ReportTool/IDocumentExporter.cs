/*
 * Writes a report export model into a stream the caller supplies.
 */
using System.IO;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public interface IDocumentExporter
    {
        void ExportTo(Stream stream, ReportExportModel model);
    }
}
