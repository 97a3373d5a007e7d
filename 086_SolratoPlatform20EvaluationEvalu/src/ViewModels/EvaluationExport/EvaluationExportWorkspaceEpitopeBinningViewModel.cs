/*
 * Epitope binning export entry that relabels the image option as charts and marks thumbnail
 * placement unavailable right after the base constructor creates it.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceEpitopeBinningViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        public override string ImagesTitle => "Charts (images)";

        public EvaluationExportWorkspaceEpitopeBinningViewModel(EvaluationExportEpitopeBinningModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
            ThumbnailPlacement.IsAvailable = false;
        }
    }
}
