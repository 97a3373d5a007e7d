/*
 * Builds the context menu for the current curve selection from a CurveMarkerAssignmentModel. With
 * at least one curve selected, it adds the global exclude item and then the local exclude item.
 * The local item is left out if any selected curve is globally excluded. Next comes a Markers
 * submenu listing the curve-marker definitions sorted by name. The "Edit markers..." entry is
 * added last whether or not anything is selected. Each marker item takes its usage state from the
 * assignment model.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
	public static class MarkerAssignmentMenuItems
	{
		public static List<IMenuItemViewModel> CreateMarkerAssignmentMenuItemsForSelection(
			CurveMarkerAssignmentModel curveMarkerAssignmentModel )
		{
			if ( curveMarkerAssignmentModel == null )
            {
                throw new ArgumentNullException( nameof( curveMarkerAssignmentModel ) );
            }
            
            var menuItems = new List<IMenuItemViewModel>();

			// With nothing selected, the menu consists only of the edit entry.
			if ( curveMarkerAssignmentModel.IsAnyCurveSelected )
			{
				AddExcludeMenuItems( curveMarkerAssignmentModel, menuItems );

				var markersMenuItem = GetMarkersSubMenuItem( curveMarkerAssignmentModel );
				menuItems.Add( markersMenuItem );
			}

			menuItems.Add( CreateEditMarkerDefinitionsMenuItem( curveMarkerAssignmentModel ) );
			return menuItems;
		}
		
		private static void AddExcludeMenuItems( 
			CurveMarkerAssignmentModel curveMarkerAssignmentModel, 
			List<IMenuItemViewModel> menuItems )
		{
			AddMenuItem( curveMarkerAssignmentModel, curveMarkerAssignmentModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition, menuItems );
			
			var localMarkerDefinition = curveMarkerAssignmentModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition;
			// The local exclude item is hidden while any selected curve is globally excluded,
			// whereas the global exclude item is added whenever curves are selected.
			if ( !curveMarkerAssignmentModel.IsAnySelectedCurveGloballyExcluded )
			{
				AddMenuItem( curveMarkerAssignmentModel, localMarkerDefinition, menuItems );
			}
		}

		private static MenuItemViewModel GetMarkersSubMenuItem( 
			CurveMarkerAssignmentModel curveMarkerAssignmentModel )
		{
			var item = new MenuItemViewModel
			{
				Header = "Markers"
			};

			var curveMarkers = curveMarkerAssignmentModel.MarkerDefinitions
				.MarkerDefinitionsByType( MarkerDefinitionType.CurveMarker );

			// OrderBy uses the default culture-aware string comparer. So "alpha" sorts before
			// "Beta", although ordinal order would put "Beta" first.
			var sorted = curveMarkers.OrderBy( x => x.Name );
			foreach ( var markerDefinition in sorted )
			{
				AddMenuItem( curveMarkerAssignmentModel, markerDefinition, item.SubmenuItems );
			}
			// Enabled follows HasSubmenu, so a Markers submenu with no curve-marker definitions is
			// still added but disabled.
			item.IsEnabled = item.HasSubmenu;
			return item;
		}

		private static void AddMenuItem( 
			CurveMarkerAssignmentModel curveMarkerAssignmentModel, 
			MarkerDefinitionModel markerDefinition, 
			List<IMenuItemViewModel> menuItems )
		{
			var state = curveMarkerAssignmentModel.GetMarkerDefinitionUsageState( markerDefinition );
			var item = new MarkerAssignmentMenuItemViewModel( markerDefinition, state, curveMarkerAssignmentModel );
			menuItems.Add( item );
		}
		
		public static IMenuItemViewModel CreateEditMarkerDefinitionsMenuItem(
			CurveMarkerAssignmentModel curveMarkerAssignmentModel )
		{
			var item = new MenuItemViewModel
			{
				Header = "Edit markers...",
				Command = new DelegateCommand( curveMarkerAssignmentModel.EditMarkerDefinitions )
			};
			return item;
		}
	}
}
