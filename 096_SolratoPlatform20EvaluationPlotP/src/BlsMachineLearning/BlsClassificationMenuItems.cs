/*
 * Builds the context-menu entries for assigning classifications to the selected curves. It returns
 * a "Classification" submenu only when curves are selected, with one checkable item per available
 * classification. Each item takes the selection state of its classification when it is built and
 * uses it to choose the state that a click sends back to that classification.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    internal static class BlsClassificationMenuItems
    {
        internal static List<IMenuItemViewModel> CreateClassificationMenuItemsForSelection(BlsMachineLearningViewModel viewModel)
        {
            // A null view model gives an empty list, not an exception.
            if (viewModel is null)
            {
                return new List<IMenuItemViewModel>();
            }

            List<IMenuItemViewModel> list = new List<IMenuItemViewModel>();
            if (viewModel.AnySelectedCurves)
            {
                list.Add(GetClassificationSubMenuItem(viewModel));
            }

            return list;
        }

        private static MenuItemViewModel GetClassificationSubMenuItem(BlsMachineLearningViewModel viewModel)
        {
            MenuItemViewModel classificationSubMenu = new MenuItemViewModel
            {
                Header = "Classification"
            };

            foreach (BlsSelectionViewModel blsselectionViewModel in viewModel.AllAvailableClassifications)
            {
                classificationSubMenu.SubmenuItems.Add(new BlsClassificationMenuItemViewModel(blsselectionViewModel));
            }

            // The submenu is disabled when no classifications are available.
            classificationSubMenu.IsEnabled = classificationSubMenu.HasSubmenu;

            return classificationSubMenu;
        }
    }

    internal class BlsClassificationMenuItemViewModel : MenuItemViewModel
    {
        internal BlsClassificationMenuItemViewModel(BlsSelectionViewModel viewModel)
        {
            // Both values are captured once, when the item is built, so the click command uses the
            // state as it was when the menu opened.
            bool? isAssigned = viewModel.IsAppliedToCurrentSelection;
            bool allHaveMarker = viewModel.AllHaveMarker;

            // Null means the classification covers some of the selection but not all of it. Such
            // an item gets a "[*] " prefix and is shown checked and dimmed.
            string prefix = (isAssigned is null) ? "[*] " : "";

            Header = prefix + viewModel.DisplayName;
            IsCheckable = true;
            IsChecked = isAssigned != false;
            IsDimmed = isAssigned is null;
            Command = new DelegateCommand(() => viewModel.UpdateState(UpdateToState(allHaveMarker, isAssigned)));
        }

        /// <summary>
        /// For a mixed (null) state a click always sends true. Otherwise the expression reduces to
        /// !allHaveMarker: if all keys have the marker the click sends false, and if not it sends
        /// true.
        /// </summary>
        private bool UpdateToState(bool allHaveMarker, bool? someHaveMarker)
        {
            if (someHaveMarker is null)
            {
                return true;
            }

            return someHaveMarker.Value && !allHaveMarker || !allHaveMarker;
        }
    }
}
