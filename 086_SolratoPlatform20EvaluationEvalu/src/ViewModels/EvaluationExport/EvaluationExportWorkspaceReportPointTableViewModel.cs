/*
 * Report point table export entry without extra options; it relies entirely on the base for its
 * name and included state.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceReportPointTableViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        public EvaluationExportWorkspaceReportPointTableViewModel(EvaluationExportBaseModel exportSettings, string itemName)
            : base(exportSettings, itemName)
        {
        }
    }
}
