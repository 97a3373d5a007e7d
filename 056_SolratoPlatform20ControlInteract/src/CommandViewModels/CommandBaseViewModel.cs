/*
 * Base for the interactive-run command view models that carry a flow path. It adds a toggle flag
 * and a closing flag that are static, so every instance of every derived command shares them.
 * Constructing any instance re-subscribes the static abort handler and may clear both flags.
 */
using System;
using System.Windows;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels
{
    public class CommandBaseViewModel : InteractiveRunCommandViewModel
    {
        #region Constructor

        public CommandBaseViewModel
            (Common.Components.Microplate.WellColor color,
            LockState lockState,
            FlowPathProvider flowPathProvider,
            IFlowPathModel flowPath,
            InteractiveRunCommandModel interactiveRunCommandModel,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
            ICommandCommentViewModel commandCommentViewModel,
            bool isReadOnly)
            : base
                (color,
                lockState,
                flowPathProvider,
                flowPath,
                interactiveRunCommandModel,
                flowPathCommandViewModelCallback,
                interactiveRunCommandCallback,
                commandCommentViewModel,
                isReadOnly)
        {
			// One shared handler is subscribed to abort, at most once at a time. The handler
			// removes that shared subscription.
			EndRunConfirmationViewModel.AbortRunOccurred -= OnAbortRunOccurred;
			EndRunConfirmationViewModel.AbortRunOccurred += OnAbortRunOccurred;

			// The reset needs three things: the toggle is set, an abort has been seen, and the
			// callback is a CommandsViewModel whose flow path holds no commands. For example,
			// after an abort with an empty command list, the next command built starts with
			// IsToggled false.
			if (_isToggled)
			{
				if (flowPathCommandViewModelCallback is CommandsViewModel commandsViewModel
					&& commandsViewModel.FlowPathViewModel.Commands.Count == 0)
				{
					if (_isClosing)
					{
						_isToggled = false;
						_isClosing = false;
					}
				}
			}
		}

		/// <summary>
		/// The handler is static, so one handler serves all instances. It only records the abort
		/// and unsubscribes itself, leaving the reset to the next constructor.
		/// </summary>
		private static void OnAbortRunOccurred(object sender, EventArgs e)
		{
			_isClosing = true;
			EndRunConfirmationViewModel.AbortRunOccurred -= OnAbortRunOccurred;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Backed by the static field, so a value set through one instance is what every other
		/// instance returns.
		/// </summary>
		public bool IsToggled
		{
			get { return _isToggled; }
			set
			{
				SetAndRaise(value, () => IsToggled, ref _isToggled);
			}
		}

		#endregion

		#region Fields

		private static bool _isClosing;
        private static bool _isToggled;
		#endregion
	}
}
