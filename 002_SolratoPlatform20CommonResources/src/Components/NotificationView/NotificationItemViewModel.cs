/*
 * A view model for one notification entry that copies its display texts from the Notification and
 * exposes confirm and cancel commands. Confirming hands the notification to the
 * NotificationManager. If the result reports failure, a popup shows its error text. Cancelling
 * either removes the notification through the manager at once or, when the notification carries
 * cancel confirmation text, first opens a popup whose Ok button performs the removal and whose No
 * button closes it. Both popups are created in the constructor and disposed with this view model.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.NotificationView
{
    public class NotificationItemViewModel : ValidatingViewModel
    {
        internal const string AlertNotificationText = "ALERT";
        internal const string CompletedNotificationText = "INFORMATION";
        internal const string HintNotificationText = "HINT";
        internal const string MalfunctionNotificationText = "MALFUNCTION";
        internal const string ReminderNotificationText = "REMINDER";
        /// <summary>
        /// Shared with the owning group view model; every confirm and cancel request is routed
        /// through it.
        /// </summary>
        private readonly NotificationManager _notificationManager;

        #region *** Fields ***

        /// <summary>
        /// Not readonly because Dispose sets both popups to null after disposing them.
        /// </summary>
        private PopupWindowWithTextViewModel _confirmationFailedViewModel;
        private PopupWindowWithTextViewModel _confirmDiscardViewModel;

        #endregion

        #region *** Properties ***

        public string NotificationText { get; private set; }

        public string HeaderText { get; private set; }

        public string DescriptionText { get; private set; }

        public string ConfirmHeading { get; private set; }

        public string CancelHeading { get; private set; }

        public bool ShowConfirmButton { get; private set; }

        public bool ShowCancelButton { get; private set; }

        public NotificationCategory Category { get; private set; }

        internal Notification NotificationItem { get; }

        #endregion

        #region *** Ctors ***

        internal NotificationItemViewModel(Notification notification, NotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
            // Error popup with a single Ok button, whose handler only closes the popup again.
            _confirmationFailedViewModel = new PopupWindowWithTextViewModel(
                PlacementMode.Left,
                true,
                "Ok",
                ConfirmFailedConfirmation);

            // Discard confirmation popup: Ok cancels the notification through the manager and No
            // only closes the popup.
            _confirmDiscardViewModel = new PopupWindowWithTextViewModel(
                PlacementMode.Right,
                true,
                buttonName: "Ok",
                buttonHandler: HandleDiscard,
                showCancelButton: true,
                cancelButtonName: "No",
                cancelButtonHandler: StopDiscard);

            ConfirmCommand = new DelegateCommand(Confirm);
            CancelCommand = new DelegateCommand(Cancel);
            NotificationItem = notification;
            Category = NotificationItem.Category;
            // Sets NotificationText only for Alert, Malfunction and Reminder; for other categories
            // it stays null.
            SetNotificationText(NotificationItem.Category);
            HeaderText = NotificationItem.Heading;
            DescriptionText = NotificationItem.Description;
            ConfirmHeading = NotificationItem.ConfirmHeading;
            CancelHeading = NotificationItem.CancelHeading;
            // A button is shown only when the notification supplies a non-empty heading for it.
            ShowConfirmButton = !string.IsNullOrEmpty(NotificationItem.ConfirmHeading);
            ShowCancelButton = !string.IsNullOrEmpty(NotificationItem.CancelHeading);
        }

        #endregion

        #region *** Commands ***

        public DelegateCommand ConfirmCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        public PopupWindowWithTextViewModel ConfirmationFailedViewModel => _confirmationFailedViewModel;

        public PopupWindowWithTextViewModel DiscardConfirmationViewModel => _confirmDiscardViewModel;

        /// <summary>
        /// Ok handler of the discard popup. It does not close the popup itself.
        /// </summary>
        private void HandleDiscard()
        {
            _notificationManager.CancelNotification(NotificationItem);
        }

        private void StopDiscard()
        {
            _confirmDiscardViewModel.IsOpen = false;
        }

        private void ConfirmFailedConfirmation()
        {
            _confirmationFailedViewModel.IsOpen = false;
        }

        public void Cancel()
        {
            CancelNotification();
        }

        /// <summary>
        /// Two-step cancel: when confirmation text is present, the popup is opened with that text
        /// as its header and nothing is removed yet. Without it, the notification is cancelled
        /// immediately.
        /// </summary>
        private void CancelNotification()
        {
            if (!string.IsNullOrEmpty(NotificationItem.CancelConfirmationText))
            {
                _confirmDiscardViewModel.HeaderText = NotificationItem.CancelConfirmationText;
                _confirmDiscardViewModel.IsOpen = true;
                return;
            }
            _notificationManager.CancelNotification(NotificationItem);
        }

        public void Confirm()
        {
            ConfirmNotification();
        }

        /// <summary>
        /// A null result counts as success, and so does a result with Success set. Only an explicit
        /// failure opens the error popup, with the result's ErrorText as its header.
        /// </summary>
        private void ConfirmNotification()
        {
            BusyMouseCursor.Show();
            NotificationHandlingResult result = _notificationManager.HandleNotification(NotificationItem);
            if (result != null && !result.Success)
            {
                _confirmationFailedViewModel.HeaderText = result.ErrorText;
                _confirmationFailedViewModel.IsOpen = true;
            }
        }

        #endregion

        #region *** Helpers ***

        protected void SetNotificationText(NotificationCategory category)
        {
            switch (category)
            {
                case NotificationCategory.Alert:
                    NotificationText = AlertNotificationText;
                    break;
                case NotificationCategory.Malfunction:
                    NotificationText = MalfunctionNotificationText;
                    break;
                case NotificationCategory.Reminder:
                    NotificationText = ReminderNotificationText;
                    break;
            }
        }

        #endregion

        #region *** Dispose ***

        /// <summary>
        /// Popups are disposed only on explicit disposal. Nulling them makes later Dispose calls
        /// skip them through the null-conditional calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _confirmationFailedViewModel?.Dispose();
                _confirmationFailedViewModel = null;

                _confirmDiscardViewModel?.Dispose();
                _confirmDiscardViewModel = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
