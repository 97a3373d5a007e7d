/*
 * Builds the marker part of a series context menu. When any series is selected, it adds a
 * "Markers" submenu with one entry per curve-marker definition. It then always adds the item for
 * editing marker definitions. Each entry's usage state covers the sample curves of every selected
 * series together, so one check state stands for the whole selection.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus
{
    internal class SeriesMarkerAssignmentMenuItems
    {
        internal static List<IMenuItemViewModel> CreateMarkerAssignmentMenuItemsForSelection(CurveMarkerAssignmentModel curveMarkerAssignmentModel, List<SeriesModel> selectedSeries)
        {
            var result = new List<IMenuItemViewModel>();

            // With no series selected there are no curves to mark, so the Markers submenu is left
            // out and only the edit item is returned.
            if (selectedSeries.Any())
            {
                result.Add(GetMarkersSubMenuItem(curveMarkerAssignmentModel, selectedSeries));
            }

            result.Add(MarkerAssignmentMenuItems.CreateEditMarkerDefinitionsMenuItem(curveMarkerAssignmentModel));

            return result;
        }

        private static MenuItemViewModel GetMarkersSubMenuItem(CurveMarkerAssignmentModel curveMarkerAssignmentModel, List<SeriesModel> selectedSeries)
        {
            var parentItem = new MenuItemViewModel { Header = "Markers" };

            // Only definitions of type CurveMarker are listed. They are sorted by Name, so entries
            // appear alphabetically.
            foreach (var markerDefinition in curveMarkerAssignmentModel.MarkerDefinitions.MarkerDefinitionsByType(MarkerDefinitionType.CurveMarker).OrderBy(x => x.Name))
            {
                AddMenuItem(curveMarkerAssignmentModel, selectedSeries, markerDefinition, parentItem.SubmenuItems);
            }

            // When no curve-marker definitions exist, the submenu has no entries and the Markers
            // item stays in the menu but disabled.
            parentItem.IsEnabled = parentItem.HasSubmenu;

            return parentItem;
        }
        
        private static void AddMenuItem(CurveMarkerAssignmentModel curveMarkerAssignmentModel, List<SeriesModel> selectedSeries, MarkerDefinitionModel markerDefinition, List<IMenuItemViewModel> menuItems)
        {
            // The state is computed for one definition over the pooled curves. For example, two
            // selected series with three sample curves each give one state over all six curves.
            var markerDefinitionUsageState = CurveMarkerAssignmentModel.GetMarkerDefinitionUsageState(markerDefinition, selectedSeries.SelectMany(s => s.SampleCurves));

            menuItems.Add(new SeriesMarkerAssignmentMenuItemViewModel(markerDefinition, markerDefinitionUsageState, curveMarkerAssignmentModel, selectedSeries));
        }
    }
}
