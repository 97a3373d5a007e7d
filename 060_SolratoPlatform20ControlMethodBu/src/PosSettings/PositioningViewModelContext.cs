/*
 * Bundles the positioning settings model and dialog service used by positioning view models,
 * rejecting null for either at construction so both properties are always set.
 */
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
	/// <summary>
	/// Defines the context for positioning settings.
	/// </summary>
	public sealed class PositioningViewModelContext
	{
		public PositioningViewModelContext(
			PositioningSettingsModel positioningModel,
			IDialogService dialogService)
		{
			PositioningModel = positioningModel ?? throw new System.ArgumentNullException(nameof(positioningModel));
			DialogService = dialogService ?? throw new System.ArgumentNullException(nameof(dialogService));
		}

		public PositioningSettingsModel PositioningModel { get; }
		public IDialogService DialogService { get; }
	}
}
