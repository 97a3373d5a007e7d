/*
 * A view model for one notification category, such as all malfunctions, that keeps that category's
 * entries as item view models in an observable list with the newest first. The parent adds and
 * removes entries by calling AddNotification and RemoveNotification. Each change raises change
 * events for the count properties. Through the INotificationCallback it asks for this category's
 * notifications to be opened when one arrives, and for notifications to be closed when the list
 * becomes empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.NotificationView
{
    public class NotificationViewModel : PropertyChangedNotifier
    {
        #region *** Fields ***

        private readonly NotificationManager _notificationManager;
        private readonly INotificationCallback _notificationCallback;

        #endregion

        #region *** Ctors ***

        public NotificationViewModel(NotificationCategory category,
            NotificationManager notificationManager,
            INotificationCallback notificationCallback)
        {
            _notificationCallback = notificationCallback;
            _notificationManager = notificationManager;
            Category = category;
            Notifications = new ObservableCollection<NotificationItemViewModel>();
            
            OpenNotificationsCommand = new DelegateCommand(OpenNotifications);
        }

        #endregion

        #region *** Properties ***

        public NotificationCategory Category { get; private set; }
        /// <summary>
        /// For example, category Alert gives "AlertNotificationButton", which gives each group a
        /// distinct automation id.
        /// </summary>
        public string CategoryAutomationId => Category + "NotificationButton";

        public ObservableCollection<NotificationItemViewModel> Notifications { get; }

        #endregion

        #region *** Methods ***

        /// <summary>
        /// Inserting at index 0 keeps the newest entry on top. Every added notification also asks
        /// the callback to open this category.
        /// </summary>
        internal void AddNotification(Notification notification)
        {
            Notifications.Insert(0, new NotificationItemViewModel(notification, _notificationManager));
            RefreshPropertyValues();
            OpenNotifications();
        }

        /// <summary>
        /// The count properties are computed from the collection, so they have no setters that
        /// would raise these events themselves.
        /// </summary>
        private void RefreshPropertyValues()
        {
            RaisePropertyChanged(() => NotificationsExist);
            RaisePropertyChanged(() => NumberOfNotifications);
        }

        /// <summary>
        /// A notification whose Id is not in the list is ignored. Removing the last entry asks the
        /// callback to close notifications.
        /// </summary>
        internal void RemoveNotification(Notification notification)
        {
            if (!TryRemoveNotification(notification))
            {
                return;
            }

            RefreshPropertyValues();

            if (!NotificationsExist)
            {
                CloseNotifications();
            }
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a different Notification instance with the
        /// same Id removes the entry. Only the first match is removed.
        /// </summary>
        private bool TryRemoveNotification(Notification malfunction)
        {
            NotificationItemViewModel vmToRemove =
                Notifications.FirstOrDefault(viewModel => viewModel.NotificationItem.Id == malfunction.Id);

            if (vmToRemove == null)
            {
                return false;
            }

            Notifications.Remove(vmToRemove);
            return true;
        }

        #endregion

        #region *** Props ***

        public bool NotificationsExist => Notifications.Count > 0;
        public int NumberOfNotifications => Notifications.Count;

        #endregion

        #region *** Commands ***

        public DelegateCommand OpenNotificationsCommand { get; private set; }

        public void CloseNotifications()
        {
            _notificationCallback.CloseNotifications();
        }

        private void OpenNotifications()
        {
            _notificationCallback.OpenNotifications(Category);
        }

        #endregion
    }
}
