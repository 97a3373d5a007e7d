/*
 * Builds a positioning group's options: a Yes/No pooling choice backed by PoolingQuestionValue and
 * a plate selection given RackType.Plate for both options. Unlike
 * Series1PositioningGroupOptionsViewModel, it has no vial size choice and attaches no direction
 * listener.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Patterns.Refreshable;
    using Solrato.Platform20.Common.Resources.Components.Selection;
    using Control.Common.Components.PosSettings.PlateSelect;
    using MethodBuilderModel.PosSettings;

    public sealed class Series8PositioningGroupOptionsViewModel : IRefreshable
    {
        public Series8PositioningGroupOptionsViewModel(PositioningGroupModel positioningGroupModel, IDialogService dialogService)
        {
            PoolingViewModel = new TextButtonsChoiceViewModel<bool>(
                TextOption.ForBool("Yes", "No"),
                new PoolingQuestionValue(positioningGroupModel.IsPooled, positioningGroupModel.Group, dialogService,
                    positioningGroupModel.SettingsModel));

            // The direction value is passed as is, without a listener.
            PlateViewModel = new PlateSelectionViewModel(
                positioningGroupModel.PositioningDirection,
                RackType.Plate,
                RackType.Plate);

            ShowPooling = positioningGroupModel.Group.PoolingEnabled;
        }

        public bool ShowPooling { get; }
        public TextButtonsChoiceViewModel<bool> PoolingViewModel { get; }
        public PlateSelectionViewModel PlateViewModel { get; }

        /// <summary>
        /// Does nothing, so the pooling choice is not refreshed through this object.
        /// </summary>
        public void Refresh()
        {
            //nop
        }
    }
}
