/*
 * Assembles the positioning settings panel from a general-settings view model, a group header view
 * model, a list of groups built with the factory and a target for creating new groups, all over
 * one PositioningSettingsModel. Refresh first removes empty groups from the model, then refreshes
 * the groups, the general settings and the header in that order. RefreshGroupsAndScrollToLast
 * prunes the same way but only updates the groups.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
	public sealed class NewPositioningSettingsViewModel : IRefreshable, IRefreshAndScroll
	{
		/// <summary>
		/// The model and the two settings view models are checked for null. The group factory and
		/// the dialog service are passed on without a check.
		/// </summary>
		public NewPositioningSettingsViewModel(PositioningSettingsModel positioningSettingsModel,
			IRefreshable generalSettingsViewModel,
			IRefreshable groupSettingHeaderViewModel,
			IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> positioningGroupFactory,
			IDialogService dialogService)
		{
			PositioningSettingsModel = positioningSettingsModel ??
									   throw new ArgumentNullException(nameof(positioningSettingsModel));
			GeneralSettingsViewModel = generalSettingsViewModel ??
									   throw new ArgumentNullException(nameof(generalSettingsViewModel));
			GroupSettingHeaderViewModel = groupSettingHeaderViewModel ??
										  throw new ArgumentNullException(nameof(groupSettingHeaderViewModel));

			GroupsViewModel = new NewPositioningGroupsViewModel(positioningSettingsModel, positioningGroupFactory,
				dialogService);
			// The new-group view model receives this instance, which implements both IRefreshable
			// and IRefreshAndScroll.
			NewGroupViewModel = new CreateNewPositioningGroupViewModel(positioningSettingsModel, this);
		}

		PositioningSettingsModel PositioningSettingsModel { get; }

		public IRefreshable GeneralSettingsViewModel { get; }
		public IRefreshable GroupSettingHeaderViewModel { get; }

		public NewPositioningGroupsViewModel GroupsViewModel { get; }
		public CreateNewPositioningGroupViewModel NewGroupViewModel { get; }

		/// <summary>
		/// Empty groups are pruned from the model before any view model refreshes.
		/// </summary>
		public void Refresh()
		{
			PositioningSettingsModel.RemoveEmptyGroups();
			GroupsViewModel.Refresh();
			GeneralSettingsViewModel.Refresh();
			GroupSettingHeaderViewModel.Refresh();
		}

        public void RefreshGroupsAndScrollToLast()
        {
            PositioningSettingsModel.RemoveEmptyGroups();
            GroupsViewModel.RefreshGroupsAndScrollToLast();
        }
	}
}
