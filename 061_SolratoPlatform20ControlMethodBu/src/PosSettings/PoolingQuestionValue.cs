/*
 * Wraps another boolean value for a positioning group's pooling option, so that switching pooling
 * on can first offer to unlock rows. Reads pass straight through to the wrapped value. A write of
 * true checks the model for two or more locked positions with the same content in the group and,
 * only then, asks the user a yes/no question. On yes it unlocks the group's positions and reports
 * any failure in a message box. The new value is always written afterwards, whatever the answer or
 * the unlock result.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings
{
    public sealed class PoolingQuestionValue : IValue<bool>
    {
        public PoolingQuestionValue(
            IValue<bool> isPooled,
            PositioningGroup group,
            IDialogService dialogService,
            IPositioningSettingsModel model)
        {
            // All four dependencies are required, and a missing one fails construction at once
            // rather than on the first write.
            IsPooled = isPooled ?? throw new ArgumentNullException(nameof(isPooled));
            Group = group ?? throw new ArgumentNullException(nameof(group));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }

        private IValue<bool> IsPooled { get; }

        public PositioningGroup Group { get; }

        private IDialogService DialogService { get; }

        private IPositioningSettingsModel Model { get; }

        public bool GetValue()
        {
            return IsPooled.GetValue();
        }

        public bool SetValue(bool newValue)
        {
            // The && chain short-circuits: writing false skips both the model check and the
            // dialog, and the dialog appears only when the model reports matching locked
            // positions.
            if (newValue &&
                Model.GroupHasTwoOrMoreLockedPositionsWithSameContent(Group) &&
                DialogService.ShowMessageBoxYesNo("Unlocking locked rows in this group might make pooling more efficient, do you wish to do that?") ==
                    DialogResponse.Yes)
            {
                // The unlock result is only reported to the user; a failure does not stop the
                // pooling value from being written below.
                HandleUnlockError(Model.UnlockPositionsForGroup(Group));
            }

            // The wrapped value's own return value is passed back to the caller unchanged.
            return IsPooled.SetValue(newValue);
        }

        private void HandleUnlockError(PositioningActionResult positioningActionResult)
        {
            // Success is silent, a GxP-related failure gets its own message, and any other result
            // gets the generic message.
            switch (positioningActionResult)
            {
                case PositioningActionResult.Success:
                    break;
                case PositioningActionResult.GxPRelatedIssues:
                    DialogService.ShowMessageBoxInfo(
                        "Failed to unlock positions because one or more positions are part of a locked step");
                    break;
                default:
                    DialogService.ShowMessageBoxInfo(
                        "Failed to unlock positions due to an unspecified error.");
                    break;
            }
        }
    }
}
