/*
 * Tracks which schedule alerts are currently shown and works out what changed between two schedule
 * checks. UpdateState compares a new batch against the current items by Id and fills the new and
 * removed lists. GetId gives each Id a stable Guid so the show and hide notifications for one
 * alert match. GetReminderNotifications turns either list into notification event args. Lookups by
 * Guid find an item's ignore command or the items that stay after one is closed. Every member that
 * touches the collections locks on this instance.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class ScheduleNotificationManager
    {
        /// <summary>
        /// Items with these Ids become user reminder notifications instead of generic messages,
        /// whatever their schedule type.
        /// </summary>
        public const int DesorbId = 1;
        public const int DesorbAndSanitizeId = 2;

        /// <summary>
        /// This map is never cleared, so an Id keeps the same Guid even after its item disappears
        /// and later returns.
        /// </summary>
        private readonly Dictionary<int, Guid> _notificationIdMap = new Dictionary<int, Guid>();

        /// <summary>
        /// Keyed by item Id and replaced as a whole at the end of each UpdateState.
        /// </summary>
        private Dictionary<int, ScheduleItem> _currentNotifications = new Dictionary<int, ScheduleItem>();
        private readonly List<ScheduleItem> _newNotifications = new List<ScheduleItem>();
        private readonly List<ScheduleItem> _removedNotifications = new List<ScheduleItem>();

        /// <summary>
        /// Returns a copy so a caller can iterate it while a later UpdateState clears the
        /// underlying list.
        /// </summary>
        public IEnumerable<ScheduleItem> NewNotifications
        {
            get
            {
                lock (this)
                {
                    return new List<ScheduleItem>(_newNotifications);
                }
            }
        }

        public IEnumerable<ScheduleItem> RemovedNotifications
        {
            get
            {
                lock (this)
                {
                    return new List<ScheduleItem>(_removedNotifications);
                }
            }
        }

        /// <summary>
        /// UpdateState and GetReminderNotifications call this while already holding the lock.
        /// Monitor locks are re-entrant on the same thread, so this does not deadlock.
        /// </summary>
        internal Guid GetId(int scheduleItemId)
        {
            lock (this)
            {
                if (!_notificationIdMap.TryGetValue(scheduleItemId, out var notificationId))
                { 
                    notificationId = Guid.NewGuid();
                    _notificationIdMap[scheduleItemId] = notificationId;
                }
                return notificationId;
            }
        }

        internal void UpdateState(IEnumerable<ScheduleItem> newItems)
        {
            lock (this)
            {
                // Both lists describe only the difference produced by the latest update.
                _newNotifications.Clear();
                _removedNotifications.Clear();

                var newList = new Dictionary<int, ScheduleItem>();
                foreach (var item in newItems)
                {
                    item.NotificationId = GetId(item.Id);
                    if (_currentNotifications.TryGetValue(item.Id, out var current))
                    {
                        // Removing matched entries leaves only the Ids missing from the new batch
                        // for the loop below. The message comparison ignores case, so a change
                        // only in letter case is not reported, although newList still keeps the
                        // new item.
                        _currentNotifications.Remove(item.Id);

                        // This one is old, is it changed?.
                        if (!item.Message.Equals(current.Message, StringComparison.OrdinalIgnoreCase))
                        {
                            // Message is changed, remove previous, and add new one.
                            _removedNotifications.Add(current);
                            // Both items get their Guid from the same Id. For example, a changed
                            // message for id 5 puts one entry with the same Guid in each list, so
                            // a hide and a show are sent for it.
                            _newNotifications.Add(item);
                        }

                        // Keep it in the list
                        newList[item.Id] = item;
                    }
                    else
                    {
                        // This one is new
                        _newNotifications.Add(item);
                        // If one batch holds an Id twice that was not current, both copies are
                        // added to the new list, and newList keeps only the second one.
                        newList[item.Id] = item;
                    }
                }

                // Any values left in current are outdated remove them.
                foreach (var current in _currentNotifications.Values)
                {
                    // For example, if the current Ids are {1, 3} and the batch holds only 1, item
                    // 3 ends up here.
                    _removedNotifications.Add(current);
                }

                _currentNotifications = newList;
            }
        }

        public IEnumerable<InstrumentNotificationMessageEventArgs> GetReminderNotifications(bool isVisible)
        {
            lock (this)
            {
                var result = new List<InstrumentNotificationMessageEventArgs>();
                // True produces show notifications for added items. False produces hide
                // notifications for removed items with the same Guids.
                var source = isVisible ? _newNotifications : _removedNotifications;
                foreach (var scheduleItem in source)
                {
                    scheduleItem.NotificationId = GetId(scheduleItem.Id);
                    InstrumentNotificationMessageEventArgs notification;
                    switch (scheduleItem.Id)
                    {
                        case DesorbId:
                            notification = new UserReminderNotificationEventArgs(scheduleItem.NotificationId, isVisible, UserReminderType.Desorb, scheduleItem.Level, scheduleItem.Message);
                            break;

                        case DesorbAndSanitizeId:
                            notification = new UserReminderNotificationEventArgs(scheduleItem.NotificationId, isVisible, UserReminderType.DesorbAndSanitize, scheduleItem.Level, scheduleItem.Message);
                            break;

                        default:
                            // Only ServiceNoIgnore and UserNoIgnore items are shown without an
                            // ignore option.
                            bool showWithIgnore = scheduleItem.ScheduleType != ScheduleItemType.ServiceNoIgnore && scheduleItem.ScheduleType != ScheduleItemType.UserNoIgnore;
                            notification = new InstrumentNotificationMessageEventArgs(scheduleItem.NotificationId, isVisible, showWithIgnore, scheduleItem.Level, scheduleItem.Message);
                            break;
                    }

                    result.Add(notification);
                }

                return result;
            }
        }

        public string GetIgnoreCommand(Guid notificationId)
        {
            lock (this)
            {
                // This is a linear scan of the current items only. After an item drops out in
                // UpdateState, its Guid returns null.
                foreach (var scheduleItem in _currentNotifications.Values)
                {
                    if (scheduleItem.NotificationId == notificationId)
                    {
                        return scheduleItem.IgnoreCommand;
                    }
                }

                return null;
            }
        }

        public IEnumerable<ScheduleItem> GetVisibleNotificationsAfterClosing(Guid notificationId)
        {
            lock (this)
            {
                // An unknown Guid excludes nothing, so every current item is returned.
                var list = new List<ScheduleItem>();
                foreach (var scheduleItem in _currentNotifications.Values)
                {
                    if (scheduleItem.NotificationId != notificationId)
                    {
                        list.Add(scheduleItem);
                    }
                }

                return list;
            }
        }
    }
}
