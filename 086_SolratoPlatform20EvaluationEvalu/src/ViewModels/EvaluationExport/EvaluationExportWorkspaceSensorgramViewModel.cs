/*
 * Sensorgram export entry that adds nothing to the item base: group selection, image options and
 * thumbnail placement, without the image-position table column.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceSensorgramViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        public EvaluationExportWorkspaceSensorgramViewModel(EvaluationExportSensorgramModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
        }
    }
}
