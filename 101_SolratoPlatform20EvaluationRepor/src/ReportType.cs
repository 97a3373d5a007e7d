/*
 * Fixed set of export targets. Each one bundles the export service's report type, the evaluation
 * item type, an item name, the export button text, a help page, and the save-dialog filter and
 * extension. The constructor is private, so PowerPoint and PDF are the only instances this class
 * creates.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportType
    {
        public ReportToolReportType Type { get; }
        public EvaluationItemType EvalItemType { get; }
        public string ItemName { get; }
        public string ExportButtonText { get; }
        public HelpPages HelpContext { get; }
        public string FileFilter { get; }
        public string FileExtension { get; }

        private ReportType(ReportToolReportType type, EvaluationItemType evalItemType, string itemName, string exportButtonText, HelpPages helpContext, string fileFilter, string fileExtension)
        {
            Type = type;
            EvalItemType = evalItemType;
            ItemName = itemName;
            ExportButtonText = exportButtonText;
            HelpContext = helpContext;
            FileFilter = fileFilter;
            FileExtension = fileExtension;
        }

        /// <summary>
        /// FileFilter follows the file dialog syntax: a description, a pipe, then a wildcard
        /// pattern. FileExtension leaves out the leading dot. ItemName and ExportButtonText hold
        /// the same text.
        /// </summary>
        public static ReportType PowerPoint = new ReportType(
            ReportToolReportType.PowerPoint, EvaluationItemType.ReportTool, "Export to presentation", "Export to presentation", HelpPages.Evaluation_ReportTool_ExportToPresentation, "PowerPoint presentation|*.pptx", "pptx");
        public static ReportType PDF = new ReportType(
            ReportToolReportType.PortableDocumentFormat, EvaluationItemType.ReportToolPdf, "Export to PDF", "Export to PDF", HelpPages.Evaluation_ReportTool_ExportToPDF, "Portable document format|*.pdf", "pdf");
    }
}
