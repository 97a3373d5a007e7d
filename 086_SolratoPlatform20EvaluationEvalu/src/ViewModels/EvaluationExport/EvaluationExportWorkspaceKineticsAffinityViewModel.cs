/*
 * Kinetics/affinity export entry that adds on/off rate map and rejected-series options on top of
 * the item base and supports the image-position table column. Toggling rejected series can change
 * the visible groups, so when any group is rejected the groups are rebuilt and all of them are
 * selected.
 */
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceKineticsAffinityViewModel: EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        private readonly EvaluationExportKineticsAffinityModel _kineticsAffinityExportSettings;

        public bool IncludeOnOffRateMap
        {
            get { return _kineticsAffinityExportSettings.IncludeOnOffRateMap; }
            set
            {
                _kineticsAffinityExportSettings.IncludeOnOffRateMap = value;
            }
        }

        public bool IncludeRejectedSeries
        {
            get { return _kineticsAffinityExportSettings.IncludeRejectedSeries; }
            set
            {
                if (_kineticsAffinityExportSettings.IncludeRejectedSeries == value)
                {
                    return;
                }

                _kineticsAffinityExportSettings.IncludeRejectedSeries = value;
                RaisePropertyChanged(() => IncludeRejectedSeries);
                // If no group is rejected, the change ends after its notification. Otherwise
                // AvailableGroups is recreated from the settings' visible groups, and selecting
                // all sets IsIncluded to true on each of them, subject to the IsCurrentlySelected
                // check in SelectedGroups.
                if (!_kineticsAffinityExportSettings.IsAnyGroupRejected)
                {
                    return;
                }

                CreateGroups();
                RaisePropertyChanged(() => AvailableGroups);
                RaisePropertyChanged(() => IsMoreThanOneAvailableGroups);
                AllGroupsSelected = true;
            }
        }

        internal EvaluationExportWorkspaceKineticsAffinityViewModel(EvaluationExportKineticsAffinityModel exportSettings, string itemName)
            : base(exportSettings, itemName, true)
        {
            _kineticsAffinityExportSettings = exportSettings;
        }
    }
}
