/*
 * Concentration export entry that adds one option, whether parameters are included, stored
 * directly in the concentration settings. Groups, images and thumbnail placement come from the
 * item base class, with no image-position table column.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceConcentrationViewModel: EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        private readonly EvaluationExportConcentrationModel _concentrationExportSettings;

        public bool IncludeParameters
        {
            get { return _concentrationExportSettings.IncludeParameters; }
            set
            {
                // An unchanged value returns early, so no notification is raised and bound views
                // are not refreshed needlessly.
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
            _concentrationExportSettings = exportSettings;
        }
    }
}
