/*
 * Builds one checkable context-menu entry that assigns or removes a curve marker on the sample
 * curves of all selected series. Header, check state and dimming all come from the marker's usage
 * state across those curves, through the MarkerAssignmentMenuItemViewModel helpers. The command
 * hands that same usage state back to the assignment model together with the marker key and the
 * curves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus
{
    internal class SeriesMarkerAssignmentMenuItemViewModel : MenuItemViewModel
    {
        internal SeriesMarkerAssignmentMenuItemViewModel(MarkerDefinitionModel markerDefinition, MarkerDefinitionUsageState markerDefinitionUsageState, CurveMarkerAssignmentModel assignmentModel, IEnumerable<SeriesModel> selectedSeries)
        {
            Header = MarkerAssignmentMenuItemViewModel.CreateMenuItemText(markerDefinition, markerDefinitionUsageState);
            IsCheckable = true;
            IsChecked = MarkerAssignmentMenuItemViewModel.GetIsChecked(markerDefinitionUsageState);
            IsDimmed = MarkerAssignmentMenuItemViewModel.GetIsDimmed(markerDefinitionUsageState);
            // The command gets the usage state computed here, when the menu is built, not a state
            // worked out again when the item is clicked.
            Command = CreateMenuCommand(assignmentModel, markerDefinition, markerDefinitionUsageState, selectedSeries);
        }

        private static DelegateCommand CreateMenuCommand(CurveMarkerAssignmentModel assignmentModel, MarkerDefinitionModel markerDefinition, MarkerDefinitionUsageState markerDefinitionUsageState, IEnumerable<SeriesModel> selectedSeries)
        {
            return new DelegateCommand(
                () =>
                    {
                        // The busy cursor is shown before the update runs. The curves are gathered
                        // with SelectMany only when the command executes, so each series'
                        // SampleCurves is read at click time, not at menu creation.
                        BusyMouseCursor.Show();
                        assignmentModel.UpdateMarkerAssignmentOfCurves(markerDefinition.Key, markerDefinitionUsageState, selectedSeries.SelectMany(s => s.SampleCurves));
                    });
        }
    }
}
