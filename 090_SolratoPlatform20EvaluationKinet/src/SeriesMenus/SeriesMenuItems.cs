/*
 * Assembles the full context menu for a series selection. The three acceptance items come first,
 * then the marker items from SeriesMarkerAssignmentMenuItems.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus
{
    internal static class SeriesMenuItems
    {
        internal static List<IMenuItemViewModel> CreateMenuItemsForSelection(CurveMarkerAssignmentModel curveMarkerAssignmentModel, List<SeriesModel> selectedSeries, AcceptanceModel acceptanceModel)
        {
            var result = new List<IMenuItemViewModel>();

            // The acceptance items are added whatever the size of the selection. Whether each one
            // can run is decided by its command's can-execute check.
            result.AddRange(CreateAcceptanceMenuItems(selectedSeries, acceptanceModel));
            result.AddRange(SeriesMarkerAssignmentMenuItems.CreateMarkerAssignmentMenuItemsForSelection(curveMarkerAssignmentModel, selectedSeries));

            return result;
        }

        /// <summary>
        /// This iterator is lazy, but AddRange consumes it at once. All three items are therefore
        /// created during CreateMenuItemsForSelection, in the order Accept, Reject, Clear.
        /// </summary>
        private static IEnumerable<IMenuItemViewModel> CreateAcceptanceMenuItems(List<SeriesModel> selectedSeries, AcceptanceModel acceptanceModel)
        {
            yield return new AcceptMenuItemViewModel(selectedSeries, acceptanceModel);
            yield return new RejectMenuItemViewModel(selectedSeries, acceptanceModel);
            yield return new ClearAcceptMenuItemViewModel(selectedSeries, acceptanceModel);
        }
    }
}
