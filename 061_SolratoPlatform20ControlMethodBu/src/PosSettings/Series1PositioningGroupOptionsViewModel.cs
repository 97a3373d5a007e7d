/*
 * Builds the option controls for one positioning group: a Yes/No pooling choice backed by
 * PoolingQuestionValue, a Small/Large vial size choice, and a plate selection offering Plate and
 * Rack. The vial size choice starts enabled only for groups that are neither Wash nor Predip and
 * whose direction is BottomRight. Direction changes then go through PlateChanged. Refresh updates
 * the pooling and vial size choices.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Patterns.Refreshable;
    using Solrato.Platform20.Common.Patterns.Values;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Resources.Components.Selection;
    using Control.Common.Components.PosSettings.PlateSelect;
    using MethodBuilderModel.PosSettings;

    public sealed class Series1PositioningGroupOptionsViewModel : IRefreshable
    {
        public Series1PositioningGroupOptionsViewModel(PositioningGroupModel positioningGroupModel, IDialogService dialogService)
        {
            PoolingViewModel = new TextButtonsChoiceViewModel<bool>(
                TextOption.ForBool("Yes", "No"),
                new PoolingQuestionValue(positioningGroupModel.IsPooled, positioningGroupModel.Group, dialogService,
                    positioningGroupModel.SettingsModel));

            VialSizeViewModel = new TextButtonsChoiceViewModel<VialAffinity>(
                new[]
                {
                    new TextOption<VialAffinity>(VialAffinity.Small, "Small"),
                    new TextOption<VialAffinity>(VialAffinity.Large, "Large"),
                },
                positioningGroupModel.VialAffinity)
            {
                                 // All three conditions must hold at construction. For example, a
                                 // Predip group stays disabled even with BottomRight, and any
                                 // group with another direction starts disabled.
                                 IsEnabled = positioningGroupModel.Group.GroupType
                                             != PositioningGroupType.Wash
                                             && positioningGroupModel.Group.GroupType != PositioningGroupType.Predip
                                             && positioningGroupModel.PositioningDirection.GetValue() == PositioningDirection.BottomRight
            };

            PlateViewModel = new PlateSelectionViewModel(
                positioningGroupModel.PositioningDirection.WithListener(PlateChanged),
                RackType.Plate,
                RackType.Rack);

            ShowPooling = positioningGroupModel.Group.PoolingEnabled;
        }

        /// <summary>
        /// Enables the vial size choice exactly when the new direction is BottomRight and disables
        /// it otherwise.
        /// </summary>
        private void PlateChanged(PositioningDirection obj)
        {
            VialSizeViewModel.IsEnabled = obj == PositioningDirection.BottomRight;
        }

        public TextButtonsChoiceViewModel<bool> PoolingViewModel { get; }
        public PlateSelectionViewModel PlateViewModel { get; }
        public TextButtonsChoiceViewModel<VialAffinity> VialSizeViewModel { get; }

        public bool ShowPooling { get; }

        /// <summary>
        /// Only the two choices are refreshed; the plate selection is left as it is.
        /// </summary>
        public void Refresh()
        {
            PoolingViewModel.Refresh();
            VialSizeViewModel.Refresh();
        }
    }
}
