/*
 * Contract for writing a report export model into a stream that the caller supplies.
 */
using System.IO;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
  public interface IDocumentExporter
  {
    void ExportTo(Stream stream, ReportExportModel model);
  }
}
