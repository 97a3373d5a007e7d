/*
 * Top-level view model for an interactive run screen: it owns the command list, tracks which
 * command's settings are open, and drives the end and abort run controls. It listens to the run
 * model's cycle and abort-enabled events and, when the run is not read-only, to queue state
 * changes, and maps them onto visibility flags and the command list state. End and abort go
 * through a confirmation view model that calls back into EndingRun, AbortingRun or AbortRunFailed.
 * Dispose unhooks the same handlers the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.InteractiveRun;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class InteractiveRunViewModel : ValidationBase, IEndRunConfirmationViewModelCallback, IInteractiveRunContent, ICommandsViewModelCallback
    {
        private InteractiveRunModel _interactiveRunModel;
        private IInteractiveRunCommandForm _selectedCommandViewModel;
        private bool _isCommandSequenceVisible;
        private bool _isEndRunWhenQueueEmptyInfoVisible;
        /// <summary>
        /// End and abort start visible and are hidden only by EndingRun or SetAbortingRunState;
        /// AbortRunFailed shows them again.
        /// </summary>
        private bool _isEndRunVisible = true;
        private bool _isAbortRunVisible = true;
        private bool _isCommandSettingsOpen;
        private bool _disposed;
        /// <summary>
        /// False until the model raises AbortRunEnabledChangedEvent, so the abort command cannot
        /// execute before that.
        /// </summary>
        private bool _abortRunEnabled;

        public string EndRunWhenQueueEmptyText => "Waiting for all commands to finish";
        public IInjectionControlAvailability InjectionControlAvailability { get; set; }

        public InteractiveRunViewModel(InteractiveRunModel interactiveRunModel,
	        IEnumerable<InjectionType> availableInjectionTypesAnalyteCommand)
        {
	        _interactiveRunModel = interactiveRunModel;
            _interactiveRunModel.CycleChanged += CycleChanged;
            _interactiveRunModel.AbortRunEnabledChangedEvent += AbortRunEnabledChanged;
			CommandsViewModel = new CommandsViewModel(this, interactiveRunModel, availableInjectionTypesAnalyteCommand);
            CloseCommandSettingsCommand = new DelegateCommand(() => CommandsViewModel.CloseSettings());
            // A read-only run gets no end or abort commands, no confirmation view model and no
            // queue listener; those members stay null, which is why AbortRunEnabledChanged uses
            // null-conditional calls.
            if (!_interactiveRunModel.IsReadOnly)
            {
                AbortRunCommand = new DelegateCommand(ShowAbortRunDialog, CanExecuteAbortRun);
                EndRunCommand = new DelegateCommand(ShowEndRunDialog);
                EndRunConfirmationViewModel = new EndRunConfirmationViewModel(interactiveRunModel, this);
                AddQueueStateChangedListener();
            }

            _isCommandSequenceVisible = true;
		}

        private bool CanExecuteAbortRun()
        {
            return _abortRunEnabled;
        }

        private void AbortRunEnabledChanged(object sender, AbortRunEnabledChangedEventArgs e)
        {
            // Any change in abort availability closes an open confirmation pop-up and then makes
            // the abort command re-query CanExecute.
            _abortRunEnabled = e.IsAbortRunEnabled;
            EndRunConfirmationViewModel?.ClosePopUpDialog();
            AbortRunCommand?.RaiseCanExecuteChanged();
        }

        private void CycleChanged(object sender, CycleChangedEventArgs e)
        {
	        CommandsViewModel.CycleChanged(e.CycleChangedType);
        }

        public ICommand CloseCommandSettingsCommand { get; }

        public CommandsViewModel CommandsViewModel { get; }

        public bool IsCommandSequenceVisible
        {
            get => _isCommandSequenceVisible;
            set
            {
                _isCommandSequenceVisible = value;
                RaisePropertyChanged(() => IsCommandSequenceVisible);
            }
        }

        public DelegateCommand EndRunCommand { get; }

        public DelegateCommand AbortRunCommand { get; }

        public bool IsEndRunVisible
        {
            get => _isEndRunVisible;
            private set
            {
                if (_isEndRunVisible == value) { return; }
                _isEndRunVisible = value;
                RaisePropertyChanged(() => IsEndRunVisible);
            }
        }

        public bool IsAbortRunVisible
        {
            get => _isAbortRunVisible;
            private set
            {
                if (_isAbortRunVisible == value) { return; }
                _isAbortRunVisible = value;
                RaisePropertyChanged(() => IsAbortRunVisible);
            }
        }

        public bool IsEndRunWhenQueueEmptyInfoVisible
        {
            get => _isEndRunWhenQueueEmptyInfoVisible;
            private set
            {
                if (_isEndRunWhenQueueEmptyInfoVisible == value) { return; }
                _isEndRunWhenQueueEmptyInfoVisible = value;
                RaisePropertyChanged(() => IsEndRunWhenQueueEmptyInfoVisible);
            }
        }

        public EndRunConfirmationViewModel EndRunConfirmationViewModel { get; }

        public bool IsCommandSettingsOpen
        {
            get => _isCommandSettingsOpen;
            set {
                _isCommandSettingsOpen = value;
                RaisePropertyChanged(() => IsCommandSettingsOpen);
            }
        }

        public IInteractiveRunCommandForm SelectedCommandViewModel {
            get => _selectedCommandViewModel;
            set
            {
                _selectedCommandViewModel = value;
                // Selecting null or a command without a form, such as eject tray, closes the
                // settings panel; any other command opens it.
                IsCommandSettingsOpen = _selectedCommandViewModel != null && _selectedCommandViewModel.HasCommandForm;
                RaisePropertyChanged(() => SelectedCommandViewModel);
            } 
        }

        /// <summary>
        /// A removed command may have been the last one in the queue, so the waiting-for-commands
        /// banner is checked again.
        /// </summary>
        public void CommandRemoved()
        {
            HideEndRunWhenQueueEmptyInfoWhenNoCommandsAreRemaining();
        }

        private void AddQueueStateChangedListener() {
            // Repeats the constructor's read-only guard, so the remove path undoes only an add
            // that actually happened.
            if(!_interactiveRunModel.IsReadOnly) {
                _interactiveRunModel.AddQueueStateChangedListener(QueueStateChanged);
            }
        }

        private void RemoveQueueStateChangedListener() {
            if(!_interactiveRunModel.IsReadOnly) {
                _interactiveRunModel.RemoveQueueStateChangedListener(QueueStateChanged);
            }
        }

        private void QueueStateChanged(Guid commandId, CommandQueueState newState)
        {
			// Any queue change can empty the queue, so the banner is hidden as soon as nothing is
			// running, waiting or ready.
			HideEndRunWhenQueueEmptyInfoWhenNoCommandsAreRemaining();

            // Once the cycle has run past its maximum length the run is stopped, so end and abort
            // are hidden and the run moves into the aborting state.
            if (newState.CurrentState == CommandState.CycleTooLong)
            {
                SetAbortingRunState();
            }
		}

        /// <summary>
        /// Only ever hides the banner; EndingRun is the only place that shows it.
        /// </summary>
        private void HideEndRunWhenQueueEmptyInfoWhenNoCommandsAreRemaining()
        {
            if (!AnyCommandsRemainingInRunQueue())
            {
                IsEndRunWhenQueueEmptyInfoVisible = false;
            }
        }

        private void ShowEndRunDialog()
        {
            EndRunConfirmationViewModel.ShowPopUpDialog(false);
        }

        private void ShowAbortRunDialog()
        {
            EndRunConfirmationViewModel.ShowPopUpDialog(true);
        }

        public void AbortingRun() => SetAbortingRunState();

        public void AbortRunFailed()
        {
            IsEndRunVisible = true;
            IsAbortRunVisible = true;
        }

        public void EndingRun()
        {
            IsEndRunVisible = false;
            // With commands left, the run ends once the queue drains, so the banner shows that it
            // is waiting; with an empty queue it stays hidden.
            if (AnyCommandsRemainingInRunQueue())
            {
                IsEndRunWhenQueueEmptyInfoVisible = true;
            }

            CommandsViewModel.SetEndingRunState();
        }

        private bool AnyCommandsRemainingInRunQueue()
        {
            // True if any command is running, not ready, or ready; for example, a single command
            // not yet ready keeps the queue counted as non-empty.
            return _interactiveRunModel.AnyCommandRunning() ||
                   _interactiveRunModel.AnyCommandNotReadyToRun() ||
                   _interactiveRunModel.AnyCommandReadyToRun();
        }

        /// <summary>
        /// Opening a run reuses the aborting state: end, abort and the banner are hidden, the
        /// commands are put into the aborting state, and injection control is turned off.
        /// </summary>
        public void SetOpenRunState() => SetAbortingRunState();

        private void SetAbortingRunState()
        {
            IsEndRunVisible = false;
            IsAbortRunVisible = false;
            IsEndRunWhenQueueEmptyInfoVisible = false;
			CommandsViewModel.SetAbortingRunState();

            // Injection control is optional; when it is set it is hidden and its toggle is
            // disabled.
            if (InjectionControlAvailability != null)
            {
                InjectionControlAvailability.ShowInjectionControl = false;
                InjectionControlAvailability.IsShowInjectionControlEnabled = false;
            }
		}

		#region IDisposable Support
		protected override void Dispose(bool disposing)
        {
            // A second call returns here, and clearing the model reference after unhooking means
            // the handlers are removed only once; with disposing false only the flag is set.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_interactiveRunModel != null)
                {
                    _interactiveRunModel.CycleChanged -= CycleChanged;
                    _interactiveRunModel.AbortRunEnabledChangedEvent -= AbortRunEnabledChanged;
                    RemoveQueueStateChangedListener();
                }

                _interactiveRunModel = null;
            }

            _disposed = true;
        }
        #endregion
    }
}
