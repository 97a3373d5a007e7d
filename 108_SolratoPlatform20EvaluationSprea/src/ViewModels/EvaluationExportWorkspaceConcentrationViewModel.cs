/*
 * Workspace for a concentration export section; it adds an IncludeParameters switch that reads and
 * writes the concentration export model directly.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public class EvaluationExportWorkspaceConcentrationViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        private readonly EvaluationExportConcentrationModel _concentrationExportSettings;
        public bool IncludeParameters
        {
            get => _concentrationExportSettings.IncludeParameters;
            set
            {
                // Setting the current value again neither writes the model nor raises a
                // notification.
                if (value == _concentrationExportSettings.IncludeParameters)
                {
                    return;
                }

                _concentrationExportSettings.IncludeParameters = value;
                RaisePropertyChanged(() => IncludeParameters);
            }
        }

        public EvaluationExportWorkspaceConcentrationViewModel(EvaluationExportConcentrationModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
            // Kept as the derived model type so that IncludeParameters can reach its property; the
            // same object is also passed to the base.
            _concentrationExportSettings = exportSettings;
        }
    }
}
