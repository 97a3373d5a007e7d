/*
 * Workspace for an epitope binning export section; it titles its images as charts.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public class EvaluationExportWorkspaceEpitopeBinningViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        public override string ImagesTitle => "Charts (images)";

        public EvaluationExportWorkspaceEpitopeBinningViewModel(EvaluationExportEpitopeBinningModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
            // Runs after the base constructor, so this value replaces whatever availability was
            // set on ThumbnailPlacement there.
            ThumbnailPlacement.IsAvailable = false;
        }
    }
}
