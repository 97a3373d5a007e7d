/*
 * Hosts the user interaction for a queued activity request that is waiting on the user. Only
 * requests of type ImmobilizationCheckpoint get a child view model, created in the constructor;
 * for any other type UserInteractionViewModel stays null. The class also manages at most one
 * "Action required" alert in the notification manager, and replaces it each time a new one is
 * added. Dispose removes that alert and disposes the child view model.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionBlocking.ViewModels
{
    public class InstrumentActionBlockingViewModel : ValidatingViewModel
    {
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private readonly IControlSoftware _controlSoftware;
        private readonly IMainNavigationControl _mainNavigationControl;
        private readonly NotificationManager _notificationManager;
        private readonly InstrumentActionDataProvider _instrumentActionDataProvider;
        private UserInputRequiredNotificationHandler _notificationHandler;
        /// <summary>
        /// Null unless the request is an immobilization checkpoint, and set back to null on
        /// dispose.
        /// </summary>
        public InstrumentActionBlockingImmobilizationCheckpointViewModel ImmobilizationCheckpointViewModel { get; private set; }

        private object _userActionViewModel;
        private bool _isDisposed;

        /// <summary>
        /// Typed as object; it holds the checkpoint child view model or stays null.
        /// </summary>
        public object UserInteractionViewModel
        {
            get { return _userActionViewModel; }
            set
            {
                if (_userActionViewModel == value)
                {
                    return;
                }
                _userActionViewModel = value;
                RaisePropertyChanged(() => UserInteractionViewModel);
            }
        }

        public InstrumentActionBlockingViewModel(IInstrumentActivityQueuedRequest listItem, IControlSoftware controlSoftware, IMainNavigationControl mainNavigationControl, NotificationManager notificationManager, InstrumentActionDataProvider instrumentActionDataProvider)
        {
            _instrumentActivityListItem = listItem;
            _controlSoftware = controlSoftware;
            _mainNavigationControl = mainNavigationControl;
            _notificationManager = notificationManager;
            _instrumentActionDataProvider = instrumentActionDataProvider;
            // The child view model is decided once here, from the request's action type.
            ProcessUserInteractionViewModel();
        }

        public void UpdateUserControls()
        {
            ImmobilizationCheckpointViewModel?.UpdateUserControls();
        }

        public void AddNotificationUserInputRequired()
        {
            // The previous alert is removed first, so this view model never leaves more than one
            // of its alerts in the manager.
            RemoveExistingNotification();
            _notificationHandler = new UserInputRequiredNotificationHandler(_mainNavigationControl, "Action required", "The ongoing activity needs user action to continue");
            // Confirming the alert goes through the handler, which navigates to the instrument
            // control view with the running item selected.
            _notificationManager.AddNotificationAlert(_notificationHandler, true, "Go to activity", "Ignore", null);
        }

        private void RemoveExistingNotification()
        {
            if (_notificationHandler == null)
            {
                return;
            }
            // The alert may already be gone from the manager, so it is looked up by id and removed
            // only if it is still there.
            var notification = _notificationManager.GetNotification(_notificationHandler.NotificationId);
            if (notification != null)
            {
                _notificationManager.RemoveNotification(notification);
            }
            // Clearing the handler makes later calls return early until a new alert is added.
            _notificationHandler = null;
        }

        private void ProcessUserInteractionViewModel()
        {
            if (_instrumentActivityListItem.ActionType != RunTypeEnumeration.ImmobilizationCheckpoint)
            {
                return;
            }
            CreateUserInteractionViewModelImmobilizationCheckpoint();
        }

        private void CreateUserInteractionViewModelImmobilizationCheckpoint()
        {
            // The data provider is cached per request id, so creating this view model again for
            // the same request reuses the same checkpoint instead of adding a new one. The channel
            // and flow-cell counts matter only when the cache has no entry yet.
            var dataProvider = _instrumentActionDataProvider.GetImmobilizationCheckpointDataProvider(_instrumentActivityListItem.RequestId, _controlSoftware.Instrument.MaxChannels, _controlSoftware.Instrument.MaxFlowCellsPerChannel);
            ImmobilizationCheckpointViewModel = new InstrumentActionBlockingImmobilizationCheckpointViewModel(_instrumentActivityListItem, _controlSoftware, dataProvider);
            UserInteractionViewModel = ImmobilizationCheckpointViewModel;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard stops a repeated Dispose from removing or disposing twice; base.Dispose is
            // still called every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveExistingNotification();
                    // Only the child view model is disposed here; the checkpoint data provider
                    // remains in InstrumentActionDataProvider's cache until its Remove is called.
                    ImmobilizationCheckpointViewModel?.Dispose();
                    ImmobilizationCheckpointViewModel = null;
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
