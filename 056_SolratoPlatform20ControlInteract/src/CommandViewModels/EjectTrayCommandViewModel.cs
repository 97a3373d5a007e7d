/*
 * View model for a tray ejection command. It has no flow path provider, no flow path callback and
 * no parameters to edit, so its start button stays enabled.
 */
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels
{
    public class EjectTrayCommandViewModel : InteractiveRunCommandViewModel
    {
        public EjectTrayCommandViewModel(
            InteractiveRunCommandModel interactiveRunCommandModel,
            IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
            ICommandCommentViewModel commandCommentViewModel,
            bool isReadOnly)
            : base(Common.Components.Microplate.WellColor.DefaultWellColor,
				  LockState.UnlockedUnlockable,
				  null,
				  interactiveRunCommandModel.FlowPathModel,
				  interactiveRunCommandModel,
				  null,
				  interactiveRunCommandCallback,
				  commandCommentViewModel,
				  isReadOnly)
		{
            IsReadyToStartButtonEnabled = true;
        }

        /// <summary>
        /// There is nothing to validate here, so every revalidation simply re-enables the start
        /// button.
        /// </summary>
        public override void Revalidate()
        {
            IsReadyToStartButtonEnabled = true;
		}
    }
}
