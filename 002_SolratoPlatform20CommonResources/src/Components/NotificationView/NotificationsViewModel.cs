/*
 * A view model that splits notifications from a NotificationManager into three category groups,
 * Malfunctions, Alerts and Reminders, exposed in that order as NotificationGroups. It subscribes
 * to the manager's added and removed events in the constructor and routes each notification to the
 * matching group by its category. Categories other than these three are ignored. Removals are sent
 * to the dispatcher of the thread that built this object, while additions run on whichever thread
 * raises the event. Dispose unsubscribes from the manager and drops the reference to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.NotificationView
{
    public class NotificationsViewModel : PropertyChangedNotifier, IDisposable
    {
        #region *** Fields ***

        private NotificationManager _notificationManager;
        private bool _disposed;

        /// <summary>
        /// Captured in the constructor, so the instance must be created on the UI thread for
        /// removals to reach that thread.
        /// </summary>
        private readonly Dispatcher _currentUiDispatcher;

        #endregion

        #region *** NotificationsViewModel ***

        /// <summary>
        /// All three groups share the same manager and callback and differ only in category.
        /// </summary>
        private NotificationViewModel Malfunctions { get; }

        private NotificationViewModel Alerts { get; }

        private NotificationViewModel Reminders { get; }

        public NotificationsViewModel(NotificationManager notificationManager,
            INotificationCallback notificationCallback)
        {
            _currentUiDispatcher = Dispatcher.CurrentDispatcher;
            // Checked here because the manager is used immediately to subscribe to its events.
            _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            Malfunctions = new NotificationViewModel(NotificationCategory.Malfunction, _notificationManager,
                notificationCallback);
            Alerts = new NotificationViewModel(NotificationCategory.Alert, _notificationManager, notificationCallback);
            Reminders = new NotificationViewModel(NotificationCategory.Reminder, _notificationManager,
                notificationCallback);
            NotificationGroups = new ObservableCollection<NotificationViewModel>
            {
                Malfunctions,
                Alerts,
                Reminders
            };
            AddNotificationEventsHandlers();
        }

        public ObservableCollection<NotificationViewModel> NotificationGroups { get; }

        private void AddNotificationEventsHandlers()
        {
            _notificationManager.NotificationAdded += _notificationManager_NotificationAdded;
            _notificationManager.NotificationRemoved += _notificationManager_NotificationRemoved;
        }

        private void RemoveNotificationManagerEvents()
        {
            _notificationManager.NotificationAdded -= _notificationManager_NotificationAdded;
            _notificationManager.NotificationRemoved -= _notificationManager_NotificationRemoved;
        }

        /// <summary>
        /// Runs on the captured dispatcher. A notification whose category matches none of the
        /// groups is dropped.
        /// </summary>
        private void HandleNotificationRemoved(Notification notification)
        {
            switch (notification.Category)
            {
                case NotificationCategory.Alert:
                    Alerts.RemoveNotification(notification);
                    break;
                case NotificationCategory.Malfunction:
                    Malfunctions.RemoveNotification(notification);
                    break;
                case NotificationCategory.Reminder:
                    Reminders.RemoveNotification(notification);
                    break;
            }
        }

        /// <summary>
        /// Removal is queued with BeginInvoke, so the group changes after this handler has
        /// returned, not while the event is being raised.
        /// </summary>
        private void _notificationManager_NotificationRemoved(object sender, NotificationEventArgs e)
        {
            if (_currentUiDispatcher != null)
            {
                if (e?.Notification != null)
                {
                    _currentUiDispatcher.BeginInvoke(DispatcherPriority.Normal,
                        new Action(() => { HandleNotificationRemoved(e.Notification); }));
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the thread that raised the event; no dispatcher is used here.
        /// </summary>
        private void _notificationManager_NotificationAdded(object sender, NotificationEventArgs e)
        {
            switch (e.Notification.Category)
            {
                case NotificationCategory.Alert:
                    Alerts.AddNotification(e.Notification);
                    break;
                case NotificationCategory.Malfunction:
                    Malfunctions.AddNotification(e.Notification);
                    break;
                case NotificationCategory.Reminder:
                    Reminders.AddNotification(e.Notification);
                    break;
            }
        }

        #endregion

        #region *** Dispose ***

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent through _disposed. Unsubscribing only when disposing lets the manager stop
        /// holding this object through its event handlers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing && _notificationManager != null)
            {
                RemoveNotificationManagerEvents();
                _notificationManager = null;
            }
            _disposed = true;
        }

        #endregion
    }
}
