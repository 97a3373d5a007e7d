/*
 * Defines three non-checkable context-menu items that accept, reject, or clear the acceptance
 * state of the selected series through AcceptanceModel. Each command's can-execute delegate asks
 * AcceptanceModel whether any series in the list qualifies. An item can therefore run when at
 * least one series allows that action.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus
{
    internal class AcceptMenuItemViewModel : MenuItemViewModel
    {
        internal AcceptMenuItemViewModel(List<SeriesModel> series, AcceptanceModel model)
        {
            Header = "Accept selected";
            IsCheckable = false;
            // Both delegates capture the list reference, so they work on whatever the list holds
            // when they are called.
            Command = new DelegateCommand(
                () => model.AcceptSeries(series),
                () => AcceptanceModel.CanAnyBeAccepted(series));
        }
    }

    internal class RejectMenuItemViewModel : MenuItemViewModel
    {
        internal RejectMenuItemViewModel(List<SeriesModel> series, AcceptanceModel model)
        {
            Header = "Reject selected";
            IsCheckable = false;
            Command = new DelegateCommand(
                () => model.RejectSeries(series),
                () => AcceptanceModel.CanAnyBeRejected(series));
        }
    }

    internal class ClearAcceptMenuItemViewModel : MenuItemViewModel
    {
        internal ClearAcceptMenuItemViewModel(List<SeriesModel> series, AcceptanceModel model)
        {
            Header = "Clear accepted and rejected state";
            IsCheckable = false;
            Command = new DelegateCommand(
                () => model.ClearAcceptanceState(series),
                () => AcceptanceModel.CanAnyBeCleared(series));
        }
    }
}
