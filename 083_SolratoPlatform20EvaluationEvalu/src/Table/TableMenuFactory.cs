/*
 * Builds context-menu items for the table: either the marker assignment items for the current
 * selection or none. A Copy item bound to the standard WPF copy command is always placed first.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public static class TableMenuFactory
    {
        public static List<IMenuItemViewModel> MarkerAssignmentAndCopyMenuItems(CurveMarkerAssignmentModel markerAssignmentModel)
        {
            var result = MarkersMenuItems(markerAssignmentModel);
            AddCopyMenuItem(result);
            return result;
        }

        /// <summary>
        /// Returns a fresh list holding only the Copy item.
        /// </summary>
        public static List<IMenuItemViewModel> OnlyCopyMenuItems()
        {
            var result = new List<IMenuItemViewModel>();
            AddCopyMenuItem(result);
            return result;
        }

        private static List<IMenuItemViewModel> MarkersMenuItems(CurveMarkerAssignmentModel markerAssignmentModel)
        {
            // A null assignment model gives an empty list, so the menu then holds only Copy.
            if (markerAssignmentModel != null)
            {
                return MarkerAssignmentMenuItems.CreateMarkerAssignmentMenuItemsForSelection(markerAssignmentModel);
            }
            return new List<IMenuItemViewModel>();
        }

        private static void AddCopyMenuItem(List<IMenuItemViewModel> menuItems)
        {
            // Inserting at index 0 puts Copy above any marker items.
            menuItems.Insert(0, new MenuItemViewModel
            {
                Header = "Copy",
                Command = ApplicationCommands.Copy
            });
        }
    }
}
