/*
 * Shows the result of an immobilization checkpoint that stopped the activity queue and lets the
 * user either resume or stop the queue. The constructor takes the checkpoint from the data
 * provider and builds the result view model from it. Both commands lead to Complete, which allows
 * only one decision. Complete passes the control software a parameters object whose start action
 * records the decision on the checkpoint and returns the next activity state.
 */
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionBlocking.ViewModels
{
    public class InstrumentActionBlockingImmobilizationCheckpointViewModel : ValidatingViewModel
    {
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private readonly IControlSoftware _controlSoftware;
        private readonly IImmobilizationCheckpointDataProvider _immobilizationCheckpointDataProvider;

        private ImmobilizationCheckpoint ImmobilizationCheckpoint { get; }

        public ImmobilizationCheckpointResultViewModel ResultViewModel { get; }

        public DelegateCommand ResumeQueueCommand { get; }

        public DelegateCommand StopQueueCommand { get; }

        /// <summary>
        /// One flag serves both commands, so firing either command disables both for the lifetime
        /// of this view model.
        /// </summary>
        private bool _canResumeOrStopQueue = true;

        public InstrumentActionBlockingImmobilizationCheckpointViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem, IControlSoftware controlSoftware, IImmobilizationCheckpointDataProvider immobilizationCheckpointDataProvider)
        {
            _instrumentActivityListItem = instrumentActivityListItem;
            _controlSoftware = controlSoftware;
            _immobilizationCheckpointDataProvider = immobilizationCheckpointDataProvider;
            ImmobilizationCheckpoint = _immobilizationCheckpointDataProvider.ImmobilizationCheckpoint;
            ResultViewModel = new ImmobilizationCheckpointResultViewModel(ImmobilizationCheckpoint);
            ResumeQueueCommand = new DelegateCommand(ResumeQueue, CanResumeOrStopQueue);
            StopQueueCommand = new DelegateCommand(StopQueue, CanResumeOrStopQueue);
        }

        public void UpdateUserControls()
        {
            ResultViewModel.UpdateUserControls();
        }

        private void ResumeQueue()
        {
            Complete(false);
        }

        private void StopQueue()
        {
            Complete(true);
        }

        private bool CanResumeOrStopQueue()
        {
            return _canResumeOrStopQueue;
        }

        private void Complete(bool isStopped)
        {
            // The flag is cleared and both commands re-queried before the request is sent, so a
            // second click on either button cannot submit a second decision.
            _canResumeOrStopQueue = false;
            ResumeQueueCommand.RaiseCanExecuteChanged();
            StopQueueCommand.RaiseCanExecuteChanged();
            BusyMouseCursor.Show();
            // The lambda is deferred: the checkpoint's Result is set only when the start action
            // runs, not here. A stop maps to Failed and a resume maps to Running.
            var action = new InstrumentActivityParametersImmobilizationCheckpoint(_immobilizationCheckpointDataProvider,
                new InstrumentActionParametersImmobilizationCheckpointStartAction(() =>
                {
                    ImmobilizationCheckpointCalculator.UpdateFromBlocking(ImmobilizationCheckpoint, isStopped);
                    return isStopped ? InstrumentActivityState.Failed : InstrumentActivityState.Running;
                }));
            // The request id ties this decision to the queued request that is blocked.
            _controlSoftware.CompleteImmobilizationCheckpointWithUserInput(_instrumentActivityListItem.RequestId, action);
        }
    }
}
