/*
 * Keeps notifications in five lists by category and raises NotificationAdded or
 * NotificationRemoved synchronously after each list change. The Add methods build a Notification
 * and store it. The confirm, ignore, cancel and successful handle paths first change the
 * notification through its own methods, then drop it with RemoveNotification, which finds it by
 * Id. Lookups and removals scan the lists in a fixed order: malfunction, alert, completed, hint,
 * reminder. Getters hand out copies, and Dispose clears and drops every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Notifications
{
    public class NotificationManager : IDisposable
    {
        /// <summary>
        /// One list per category. Add methods exist for malfunction, alert and reminder, while
        /// lookups and removals scan all five lists.
        /// </summary>
        private List<Notification> _notificationsMalfunction;

        private List<Notification> _notificationsAlert;

        private List<Notification> _notificationsCompleted;

        private List<Notification> _notificationsHint;

        private List<Notification> _notificationsReminder;

        /// <summary>
        /// Raised on the calling thread after the list has changed, so a subscriber already sees
        /// the new contents.
        /// </summary>
        public event EventHandler<NotificationEventArgs>? NotificationAdded;
        public event EventHandler<NotificationEventArgs>? NotificationRemoved;

        public NotificationManager()
        {
            // All five lists exist from construction, so no member needs a null check until
            // Dispose.
            _notificationsMalfunction = new List<Notification>();
            _notificationsAlert = new List<Notification>();
            _notificationsCompleted = new List<Notification>();
            _notificationsHint = new List<Notification>();
            _notificationsReminder = new List<Notification>();
        }

        #region Notifications

        /// <summary>
        /// The three text arguments default to null and go unchanged into the Notification; the
        /// event fires only after the add.
        /// </summary>
        public void AddNotificationMalfunction(INotificationHandler? handler, bool needsExplicitConfirmation, string confirmHeading = null, string cancelHeading = null, string cancelConfirmationText = null)
        {
            var notification = new Notification(NotificationCategory.Malfunction, handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
            _notificationsMalfunction.Add(notification);
            OnNotificationAdded(notification);
        }

        public void AddNotificationAlert(INotificationHandler? handler, bool needsExplicitConfirmation, string confirmHeading = null, string cancelHeading = null, string cancelConfirmationText = null)
        {
            var notification = new Notification(NotificationCategory.Alert, handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
            _notificationsAlert.Add(notification);
            OnNotificationAdded(notification);
        }

        public void AddNotificationReminder(INotificationHandler? handler, bool needsExplicitConfirmation, string confirmHeading = null, string cancelHeading = null, string cancelConfirmationText = null)
        {
            // Each category keeps insertion order within its own list; there is no ordering across
            // lists.
            var notification = new Notification(NotificationCategory.Reminder, handler, needsExplicitConfirmation, confirmHeading, cancelHeading, cancelConfirmationText);
            _notificationsReminder.Add(notification);
            OnNotificationAdded(notification);
        }

        /// <summary>
        /// Удаляет нотификацию
        /// </summary>
        public void SetNotificationIgnored(Notification? notification)
        {
            if (notification != null)
            {
                // A null argument does nothing. Ignore sets the state and the closed time before
                // removal, so NotificationRemoved subscribers see State Ignored.
                notification.Ignore();
                RemoveNotification(notification);
            }
        }

        /// <summary>
        /// Удаляет нотификацию
        /// </summary>
        public void SetNotificationConfirmed(Notification? notification)
        {
            if (notification != null)
            {
                // Likewise, removal subscribers see State Confirmed and a set ClosedTimestamp.
                notification.Confirm();
                RemoveNotification(notification);
            }
        }

        public NotificationHandlingResult HandleNotification(Notification? notification)
        {
            // Starts as a failure so that a null argument returns Success false with an error
            // text; otherwise it is replaced by the notification's own result.
            var result = new NotificationHandlingResult();
            result.Success = false;

            if (notification != null)
            {
                result = notification.Handle();
                // Same test as in Notification.Handle. A successful notification without explicit
                // confirmation is already Confirmed and leaves the lists here, while one needing
                // confirmation stays until SetNotificationConfirmed. A notification with no
                // handler also counts as a success and is removed.
                if (result.Success && !notification.NeedsExplicitConfirmation)
                {
                    RemoveNotification(notification);
                }
            }
            else
            {
                result.ErrorText = "Failed to obtain the notification. Please report to support.";
            }

            return result;
        }

        public void CancelNotification(Notification? notification)
        {
            if (notification != null)
            {
                // Notification.Cancel only informs the handler, so the removed notification keeps
                // its Unconfirmed state.
                notification.Cancel();
                RemoveNotification(notification);
            }
        }

        public Notification? GetNotification(Guid id)
        {
            // Returns the first notification with this Id in the scan order, or null when none
            // matches.
            var result = _notificationsMalfunction.Where(n => n.Id.Equals(id)).ToList().FirstOrDefault();
            if (result == null)
            {
                result = _notificationsAlert.Where(n => n.Id.Equals(id)).ToList().FirstOrDefault();
            }

            if (result == null)
            {
                result = _notificationsCompleted.Where(n => n.Id.Equals(id)).ToList().FirstOrDefault();
            }

            if (result == null)
            {
                result = _notificationsHint.Where(n => n.Id.Equals(id)).ToList().FirstOrDefault();
            }

            if (result == null)
            {
                result = _notificationsReminder.Where(n => n.Id.Equals(id)).ToList().FirstOrDefault();
            }

            return result;
        }

        #endregion

        #region Getters

        public List<Notification> NotificationsMalfunction
        {
            // ToList makes a new list on each call, so callers may change the returned list
            // without touching the manager's own, though the Notification objects are shared.
            get => _notificationsMalfunction.AsReadOnly().ToList();
        }

        public List<Notification> NotificationsAlert
        {
            get => _notificationsAlert.AsReadOnly().ToList();
        }

        public List<Notification> NotificationsCompleted
        {
            get => _notificationsCompleted.AsReadOnly().ToList();
        }

        public List<Notification> NotificationsHint
        {
            get => _notificationsHint.AsReadOnly().ToList();
        }

        public List<Notification> NotificationsReminder
        {
            get => _notificationsReminder.AsReadOnly().ToList();
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Matches by Id rather than by reference, removes the notification from the first list
        /// that holds it and raises NotificationRemoved once; an Id found in no list raises
        /// nothing. Called by all the state-changing methods above and open to outside callers as
        /// well.
        /// </summary>
        public void RemoveNotification(Notification notificationToRemove)
        {
            var notification = _notificationsMalfunction.Where(n => n.Id.Equals(notificationToRemove.Id)).ToList()
                .FirstOrDefault();
            if (notification != null)
            {
                _notificationsMalfunction.Remove(notification);
                OnNotificationRemoved(notification);
                return;
            }

            notification = _notificationsAlert.Where(n => n.Id.Equals(notificationToRemove.Id)).ToList()
                .FirstOrDefault();
            if (notification != null)
            {
                _notificationsAlert.Remove(notification);
                OnNotificationRemoved(notification);
                return;
            }

            notification = _notificationsCompleted.Where(n => n.Id.Equals(notificationToRemove.Id)).ToList()
                .FirstOrDefault();
            if (notification != null)
            {
                _notificationsCompleted.Remove(notification);
                OnNotificationRemoved(notification);
                return;
            }

            notification = _notificationsHint.Where(n => n.Id.Equals(notificationToRemove.Id)).ToList()
                .FirstOrDefault();
            if (notification != null)
            {
                _notificationsHint.Remove(notification);
                OnNotificationRemoved(notification);
                return;
            }

            notification = _notificationsReminder.Where(n => n.Id.Equals(notificationToRemove.Id)).ToList()
                .FirstOrDefault();
            if (notification != null)
            {
                _notificationsReminder.Remove(notification);
                OnNotificationRemoved(notification);
            }
        }

        private void OnNotificationAdded(Notification notification)
        {
            NotificationAdded?.Invoke(this, new NotificationEventArgs(notification));
        }

        private void OnNotificationRemoved(Notification notification)
        {
            NotificationRemoved?.Invoke(this, new NotificationEventArgs(notification));
        }

        #endregion

        #region IDisposable Members

        // Track whether Dispose has been called.
        private bool _disposed;

        // This destructor will run only if the Dispose method does not get called.
        ~NotificationManager()
        {
            // The finalizer path only marks the object as disposed; the lists are left to the
            // garbage collector.
            Dispose(false);
        }

        // Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);

            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(Boolean disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    _notificationsMalfunction.Clear();
                    // Once disposed, the list fields are null, so the manager must not be used
                    // again; the flag makes a second Dispose do nothing.
                    _notificationsMalfunction = null;
                    _notificationsAlert.Clear();
                    _notificationsAlert = null;
                    _notificationsCompleted.Clear();
                    _notificationsCompleted = null;
                    _notificationsHint.Clear();
                    _notificationsHint = null;
                    _notificationsReminder.Clear();
                    _notificationsReminder = null;
                }
                // Note disposing has been done.
                _disposed = true;
            }
        }

        #endregion
    }
}
