/*
 * Holds one notification: its category, confirm and cancel texts, lifecycle state and UTC
 * timestamps, with heading and description taken from an optional handler. Handle passes the work
 * to the handler and confirms itself on success unless explicit confirmation is required. Confirm
 * and Ignore close it, while Cancel only tells the handler. NotificationManager creates these
 * objects and removes them from its lists around these calls.
 */
using System;

namespace Solrato.Platform20.Common.Notifications
{
    public class Notification
    {
        private Guid _id;
        private string _confirmHeading;
        private string _cancelHeading;
        private string _cancelConfirmationText;
        private NotificationCategory _category;
        private NotificationState _state;
        private bool _needsExplicitConfirmation;
        private DateTime _createdTimestamp;
        private DateTime _lastUpdatedTimestamp;
        private DateTime _closedTimestamp;
        private INotificationHandler? _handler;

        public Notification(NotificationCategory category, INotificationHandler? handler, bool needsExplicitConfirmation,
            string confirmHeading, string cancelHeading, string cancelConfirmationText)

        {
            // The id is also given to the handler, so the handler can refer back to this
            // notification, for example through NotificationManager.GetNotification.
            _id = Guid.NewGuid();
            _category = category;
            _handler = handler;
            if (handler != null)
            {
                _handler.NotificationId = _id;
            }
            _confirmHeading = confirmHeading;
            _cancelHeading = cancelHeading;
            _cancelConfirmationText = cancelConfirmationText;
            _state = NotificationState.Unconfirmed;
            _needsExplicitConfirmation = needsExplicitConfirmation;
            // LastUpdatedTimestamp and ClosedTimestamp keep DateTime.MinValue until the first
            // state change.
            _createdTimestamp = DateTime.UtcNow;
        }

        /// <summary>
        ///     Сам обработчик асинхронно изменяет состояние, но он здесь меняется мгновенно для удобства, чтобы в enum не было
        ///     состояния, сохранять которое нельзя
        /// </summary>
        private void UpdateState(NotificationState state)
        {
            _state = state;
            // Unconfirmed only stamps the update time; any other state closes the notification, so
            // ClosedTimestamp equals LastUpdatedTimestamp.
            if (_state == NotificationState.Unconfirmed)
            {
                _lastUpdatedTimestamp = DateTime.UtcNow;
            }
            else
            {
                _lastUpdatedTimestamp = DateTime.UtcNow;
                _closedTimestamp = _lastUpdatedTimestamp;
            }
        }

        /// <returns>Результат обработки. В случае неудачи содержит текст ошибки или false если даже текста ошибки нет</returns>
        public NotificationHandlingResult Handle()
        {
            if (_handler == null)
            {
                // With no handler there is nothing to do: a fresh result reports Success true and
                // the state stays Unconfirmed.
                return new NotificationHandlingResult();
            }

            var result = _handler.HandleNotification(this);
            // A notification that needs explicit confirmation stays Unconfirmed after successful
            // handling until Confirm is called.
            if (result.Success && !_needsExplicitConfirmation)
            {
                UpdateState(NotificationState.Confirmed);
            }
            return result;
        }

        public void Cancel()
        {
            // Cancelling leaves State unchanged; only the handler is told.
            _handler?.CancelNotification(this);
        }

        public void Confirm()
        {
            UpdateState(NotificationState.Confirmed);
        }

        public void Ignore()
        {
            UpdateState(NotificationState.Ignored);
        }

        public Guid Id => _id;

        /// <summary>
        /// Without a handler both Heading and Description read "Undefined".
        /// </summary>
        public string Heading => _handler != null ? _handler.Heading : "Undefined";

        public string Description => _handler != null ? _handler.Description : "Undefined";

        public NotificationCategory Category => _category;

        public NotificationState State => _state;

        public string ConfirmHeading => _confirmHeading;
        public string CancelHeading => _cancelHeading;
        public string CancelConfirmationText => _cancelConfirmationText;

        public bool NeedsExplicitConfirmation => _needsExplicitConfirmation;

        public DateTime CreatedTimestamp => _createdTimestamp;

        public DateTime LastUpdatedTimestamp => _lastUpdatedTimestamp;

        public DateTime ClosedTimestamp => _closedTimestamp;
    }
}
