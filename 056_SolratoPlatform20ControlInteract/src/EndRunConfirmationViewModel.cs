/*
 * Drives a confirmation pop-up for ending or aborting an interactive run, choosing its text and
 * buttons from the state of the run's command queue. Callers open it with ShowPopUpDialog, whose
 * flag picks between the end-run button and the two abort buttons. While the pop-up is open, queue
 * state changes from the model refresh its bindings. The commands call into the model, close the
 * pop-up, notify the callback and raise the static AbortRunOccurred event. The queue listener is
 * added in the constructor and removed on Dispose.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using QueueStateChangedEventHandler = Solrato.Platform20.Control.InteractiveRunBusiness.QueueStateChangedEventHandler;
using static System.Environment;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class EndRunConfirmationViewModel : ValidatingViewModel
    {
        private const string EndRunText = "The ongoing run will be ended";
        private const string EndRunCommandsInQueueText = "Run will end when all commands are finished";
        private const string AbortRunOngoingCommandText = "Ongoing command will be aborted";
        private const string AbortRunPendingCommandsText = "Pending commands will be discarded";
        private const string AbortRunSelectionText = "Please select how to abort";

        private readonly InteractiveRunModel _interactiveRunModel;
        private readonly IEndRunConfirmationViewModelCallback _callback;

        private DelegateCommand _endRunCommand = null;
        private DelegateCommand _abortRunCommand = null;
        private DelegateCommand _abortRunWithWashCommand = null;
        private bool _isOpen = false;
        private bool _isAbortMode = false;

        /// <summary>
        /// Static, so a handler attached here hears the event from every instance; it is raised
        /// after an abort and also after a normal end-run request.
        /// </summary>
        public static event EventHandler AbortRunOccurred;

        public EndRunConfirmationViewModel(InteractiveRunModel interactiveRunModel, IEndRunConfirmationViewModelCallback callback)
        {
            _interactiveRunModel = interactiveRunModel;
            _callback = callback;

            IsOpen = false;
            IsAbortMode = false;
            AddQueueStateChangedListener();
        }
        
        /// <summary>
        /// Computed on every read with no backing field, so a bound view only sees new text when
        /// UpdateControls raises the change.
        /// </summary>
        public string DialogText => GetDialogText();

        /// <summary>
        /// Created lazily on first read and cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand EndRunCommand => _endRunCommand ?? (_endRunCommand = new DelegateCommand(EndRun));

        public ICommand AbortRunCommand => _abortRunCommand ?? (_abortRunCommand = new DelegateCommand(AbortRun));

        public ICommand AbortRunWithWashCommand => _abortRunWithWashCommand ?? (_abortRunWithWashCommand = new DelegateCommand(AbortRunWithWash));

        public bool IsEndRunVisible => !IsAbortMode;
        public bool IsAbortRunVisible => IsAbortMode;
        public bool IsAbortRunWithWashVisible => IsAbortMode;

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // Skips the notification when the value is unchanged, so setting the same value
                // twice raises PropertyChanged only once.
                if (_isOpen == value)
                    return;

                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public bool IsAbortMode
        {
            get => _isAbortMode;
            set
            {
                if (_isAbortMode == value)
                    return;

                _isAbortMode = value;
                RaisePropertyChanged(() => IsAbortMode);
            }
        }

        /// <summary>
        /// Every property raised here is derived from IsAbortMode or from the model's queue, so
        /// none of them notify on their own.
        /// </summary>
        public void UpdateControls()
        {
            RaisePropertyChanged(() => DialogText);
            RaisePropertyChanged(() => IsEndRunVisible);
            RaisePropertyChanged(() => IsAbortRunVisible);
            RaisePropertyChanged(() => IsAbortRunWithWashVisible);
        }

        /// <summary>
        /// The mode is set and the derived bindings are refreshed before IsOpen turns true, so the
        /// pop-up never opens showing the other mode's text or buttons.
        /// </summary>
        public void ShowPopUpDialog(bool isAbortMode)
        {
            IsAbortMode = isAbortMode;
            UpdateControls();
            IsOpen = true;
        }

        public void ClosePopUpDialog()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Each line is added only if it applies, so with a running command and pending commands
        /// abort mode gives the ongoing-command line, the pending line and the selection prompt,
        /// joined by Environment.NewLine; with an empty queue it gives only the prompt.
        /// </summary>
        private string GetDialogText()
        {
            if (IsAbortMode)
            {
                string text = string.Empty;

                if (_interactiveRunModel.AnyCommandRunning())
                {
                    text += AbortRunOngoingCommandText + NewLine;
                }

                // Commands that are not yet ready and commands that are ready both count as
                // pending.
                if (_interactiveRunModel.AnyCommandNotReadyToRun() || _interactiveRunModel.AnyCommandReadyToRun())
                {
                    text += AbortRunPendingCommandsText + NewLine;
                }

                text += AbortRunSelectionText;

                return text;
            }

            // Outside abort mode, any running or pending command changes the text to say the run
            // waits for the queue to finish.
            if (_interactiveRunModel.AnyCommandRunning() || _interactiveRunModel.AnyCommandNotReadyToRun() || _interactiveRunModel.AnyCommandReadyToRun())
            {
                return EndRunCommandsInQueueText;
            }

            return EndRunText;
        }
        
        private void EndRun()
        {
            EndRunWhenQueueIsEmpty();
        }

        private void AbortRunWithWash()
        {
            PerformAbortRun(true);
        }

        private void AbortRun()
        {
            PerformAbortRun(false);
        }

        /// <summary>
        /// The callback hears AbortingRun before the model aborts, and the pop-up closes and the
        /// event is raised only when the abort returns without throwing.
        /// </summary>
        private void PerformAbortRun(bool doWash)
        {
            try
            {
                _callback.AbortingRun();
                _interactiveRunModel.AbortInteractiveRun(doWash);
                ClosePopUpDialog();
                RaiseAbortRunOccurred();
            }
            catch
            {
                // On failure the pop-up stays open, the callback is told, and the original
                // exception is rethrown to the command's caller.
                _callback.AbortRunFailed();
                throw;
            }
        }

        /// <summary>
        /// Unlike the abort path, the model call comes first and the callback is told after the
        /// pop-up has closed.
        /// </summary>
        private void EndRunWhenQueueIsEmpty()
        {
            _interactiveRunModel.EndRunWhenQueueIsEmpty();
            ClosePopUpDialog();
            _callback.EndingRun();
            RaiseAbortRunOccurred();
        }

        private void RaiseAbortRunOccurred()
        {
            AbortRunOccurred?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The command id and new state are ignored; any change just refreshes the text and button
        /// visibility, and only while the pop-up is shown.
        /// </summary>
        private void QueueStateChanged(Guid commandId, CommandQueueState newState)
        {
            if (IsOpen)
            {
                UpdateControls();
            }
        }

        private void AddQueueStateChangedListener()
        {
            _interactiveRunModel.AddQueueStateChangedListener(QueueStateChanged);
        }

        private void RemoveQueueStateChangedListener()
        {
            _interactiveRunModel.RemoveQueueStateChangedListener(QueueStateChanged);
        }

        /// <summary>
        /// Removing the listener here ends the model's hold on QueueStateChanged, which the
        /// constructor added.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveQueueStateChangedListener();
            }

            base.Dispose(disposing);
        }
    }
}
