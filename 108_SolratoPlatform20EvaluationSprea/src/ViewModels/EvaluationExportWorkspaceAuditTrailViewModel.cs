/*
 * Workspace for the audit trail export section; it adds nothing to the base class and only passes
 * the settings and the item name through.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public class EvaluationExportWorkspaceAuditTrailViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        public EvaluationExportWorkspaceAuditTrailViewModel(EvaluationExportBaseModel exportSettings, string itemName)
            : base(exportSettings, itemName)
        {
        }
    }
}
