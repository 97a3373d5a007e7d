/*
 * Audit-trail export entry with no settings of its own; its name and enabled state come entirely
 * from the base workspace view model.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceAuditTrailViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        public EvaluationExportWorkspaceAuditTrailViewModel(EvaluationExportBaseModel exportSettings, string itemName) : base(exportSettings, itemName)
        {
        }
    }
}
