/*
 * Plot export entry that adds one option, whether adjustments are included, stored directly in the
 * plot settings. Groups, images and thumbnail placement come from the item base, without the
 * image-position table column.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspacePlotViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        private readonly EvaluationExportPlotModel _plotExportSettings;

        public bool IncludeAdjustments
        {
            get { return _plotExportSettings.IncludeAdjustments; }
            set
            {
                // An equal value returns early, so no notification is raised.
                if (value == _plotExportSettings.IncludeAdjustments)
                {
                    return;
                }

                _plotExportSettings.IncludeAdjustments = value;
                RaisePropertyChanged(() => IncludeAdjustments);
            }
        }

        public EvaluationExportWorkspacePlotViewModel(EvaluationExportPlotModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
            _plotExportSettings = exportSettings;
        }
    }
}
