/*
 * Pairs the chosen export format with the file path the user picked. Both values are fixed at
 * construction, and the file location requester returns this pair once a save is confirmed.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ExternalExportFileLocation
    {
        public ExternalExportFormat ExternalExportFormat { get; }
        public string AbsoluteFileLocation { get; }

        public ExternalExportFileLocation(
                ExternalExportFormat externalExportFormat,
                string absoluteFileLocation) {
            ExternalExportFormat = externalExportFormat;
            AbsoluteFileLocation = absoluteFileLocation;
        }
    }
}
