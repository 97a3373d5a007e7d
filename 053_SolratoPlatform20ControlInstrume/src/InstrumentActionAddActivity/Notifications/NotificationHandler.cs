/*
 * Connects instrument notification events from the control software to the application's
 * notification manager. The constructor subscribes to scheduled user reminders and service
 * notifications, and Dispose unsubscribes from them. User reminders become at most one desorb and
 * one desorb-and-sanitize notification, each held in a field and replaced when a new one arrives.
 * Service notifications are tracked by instrument id in a MaintenanceReminderNotificationManager
 * whose removal callback is this class's RemoveNotification. When the user ignores or closes a
 * notification, the action flows back to the control software.
 * SetToolReminderNotificationConfirmed closes reminders once the matching tool has been started.
 */
using System;

using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications
{
    /// <summary>
    /// The <see cref="NotificationHandler"/> is responsible for club holding <see cref="Notifications"/> under single Identification umbrella.
    /// </summary>
    public class NotificationHandler : IDisposable
    {
        #region Constants
        /// <summary>
        /// Used as the heading for desorb reminders and as the fallback heading for Reminder-level
        /// service notifications that have no heading.
        /// </summary>
        private const string ReminderHeading = "Maintenance reminder";
        /// <summary>
        /// The create, confirm and remove paths skip their work when this is null, but the service
        /// notification path calls it without a check.
        /// </summary>
        private NotificationManager _notificationManager;
        private Interfaces.IControlSoftware _controlSoftware;

        private Interfaces.Navigation.IMainNavigationControl _mainNavigationControl;
        #endregion Constants

        #region Members
        /// <summary>
        /// Holds the current reminder of this kind and is replaced when a new one is created.
        /// Removal goes through the manager by NotificationId and does not reset this field.
        /// </summary>
        private MaintenanceReminderNotificationHandler _desorbAndSanitizeNotification;
        private MaintenanceReminderNotificationHandler _desorbNotification;
        /// <summary>
        /// Tracks service notifications by instrument id so that repeats replace earlier entries
        /// and hide events can find them.
        /// </summary>
        private readonly MaintenanceReminderNotificationManager _autoNotifications;

        /// <summary>
        /// Ensures the unsubscription in Dispose runs only once.
        /// </summary>
        private bool _disposed = false;
        #endregion Members

        #region ctor
        public NotificationHandler(NotificationManager notificationManager, Interfaces.IControlSoftware controlSoftware, Interfaces.Navigation.IMainNavigationControl mainNavigationControl)
        {
            _notificationManager = notificationManager;
            _controlSoftware = controlSoftware;

            _mainNavigationControl = mainNavigationControl;

            // Built before subscribing, because service events arriving later are routed into it.
            // Its callback is RemoveNotification, so removals there also remove the shown
            // notification.
            _autoNotifications = new MaintenanceReminderNotificationManager(RemoveNotification);

            // The subscription keeps this object reachable from the control software's events
            // until Dispose removes it.
            AddControlSoftwareEventListeners();
        }
        #endregion ctor


        #region SubscribeInstrumentEvents

        private void AddControlSoftwareEventListeners()
        {
            // When the control software or its notification source is null, no subscription
            // happens, and removal checks the same condition.
            if (_controlSoftware?.InstrumentNotifications != null)
            {
                _controlSoftware.InstrumentNotifications.ScheduledUserReminder +=
                    InstrumentScheduledUserReminder;
                _controlSoftware.InstrumentNotifications.ScheduledServiceNotification +=
                    InstrumentScheduledServiceNotification;
            }
        }

        private void RemoveControlSoftwareEventListeners()
        {
            if (_controlSoftware?.InstrumentNotifications != null)
            {
                _controlSoftware.InstrumentNotifications.ScheduledUserReminder -=
                    InstrumentScheduledUserReminder;
                _controlSoftware.InstrumentNotifications.ScheduledServiceNotification -=
                    InstrumentScheduledServiceNotification;
            }
        }

        /// <summary>
        /// Visible reminders create or replace a notification, and hidden ones remove the one
        /// currently held for that type.
        /// </summary>
        private void InstrumentScheduledUserReminder(object sender, UserReminderNotificationEventArgs e)
        {
            if (e.IsVisible)
            {
                // Any type other than Desorb is handled as desorb-and-sanitize.
                if (e.ReminderType == UserReminderType.Desorb)
                {
                    CreateDesorbReminderNotification(e.Id, e.Message);
                }
                else
                {
                    CreateDesorbAndSanitizeReminderNotification(e.Id, e.Message);
                }
            }
            else
            {
                // Picks _desorbNotification for Desorb and otherwise
                // _desorbAndSanitizeNotification. e.Id is not compared, so whichever notification
                // is currently held for that type is removed.
                var desorbAndSanitizeReminder = e.ReminderType == UserReminderType.Desorb ? _desorbNotification : _desorbAndSanitizeNotification;

                // Nothing of this type has been shown yet, so there is nothing to remove.
                if (desorbAndSanitizeReminder == null)
                {
                    return;
                }

                RemoveNotification(desorbAndSanitizeReminder);
            }
        }

        /// <summary>
        /// Splits an optional "#heading" first line from the body. For example, "  #Filter
        /// due\r\nReplace filter" gives ("Filter due", "Replace filter"), and "#Only" gives
        /// ("Only", ""). Text not starting with '#' after leading whitespace gives ("", message),
        /// with the untrimmed original kept. The message must not be null.
        /// </summary>
        private (string heading, string text) ExtractInstrumentScheduledServiceNotificationHeadingAndText(string message)
        {
            var trimmedMessage = message.TrimStart();
            if (!trimmedMessage.StartsWith("#", StringComparison.OrdinalIgnoreCase))
            {
                return ("", message);
            }

            // A limit of two parts keeps any later newlines inside the body.
            var strippedMessage = trimmedMessage.Split("\n".ToCharArray(), 2);

            // Substring(1) drops the '#', and TrimEnd removes the '\r' left over from CRLF line
            // endings.
            return (strippedMessage[0].Substring(1).TrimEnd('\r'), strippedMessage.Length > 1 ? strippedMessage[1] : "");
        }

        private void InstrumentScheduledServiceNotification(object sender, InstrumentNotificationMessageEventArgs args)
        {
            if (args.IsVisible)
            {
                var (heading, text) = ExtractInstrumentScheduledServiceNotificationHeadingAndText(args.Message);

                switch (args.Level)
                {
                    case NotificationLevel.Reminder:
                        // Only the Reminder level substitutes ReminderHeading for a blank heading.
                        // The null navigation control means confirming this handler neither
                        // navigates nor closes the instrument notification.
                        var reminderHandler = new MaintenanceReminderNotificationHandler(ReminderToolType.Unknown, null, args.Id, 
                            string.IsNullOrWhiteSpace(heading) ? ReminderHeading : heading, text, IgnoreReminder, CloseReminder);
                        // If the same id is already tracked, the old shown notification is removed
                        // first, so a repeated event does not leave a duplicate.
                        _autoNotifications.AddOrReplaceNotification(args.Id, reminderHandler);

                        // The Ignore button text is passed only when the instrument allows
                        // ignoring, and empty text is passed otherwise.
                        var reminderButton = args.CanBeIgnored ? "Ignore" : string.Empty;
                        _notificationManager.AddNotificationReminder(reminderHandler, false, null, reminderButton);
                        break;

                    case NotificationLevel.Alert:
                        var alertHandler = new MaintenanceReminderNotificationHandler(ReminderToolType.Unknown, null, args.Id, heading, text, IgnoreReminder, CloseReminder);
                        _autoNotifications.AddOrReplaceNotification(args.Id, alertHandler);

                        var alertButton = args.CanBeIgnored ? "Ignore" : string.Empty;
                        _notificationManager.AddNotificationAlert(alertHandler, false, null, alertButton);
                        break;

                    case NotificationLevel.Malfunction:
                        var errorHandler = new MaintenanceReminderNotificationHandler(ReminderToolType.Unknown, null, args.Id, heading, text, IgnoreReminder, CloseReminder);
                        _autoNotifications.AddOrReplaceNotification(args.Id, errorHandler);

                        var errorButton = args.CanBeIgnored ? "Ignore" : string.Empty;
                        _notificationManager.AddNotificationMalfunction(errorHandler, false, null, errorButton);
                        break;

                    // Any other level throws inside the event handler, so the exception propagates
                    // to the code raising the event.
                    default:
                        throw new NotImplementedException();
                }
            }
            else
            {
                // Removes the notification by instrument id, and an id that is not tracked is a
                // no-op.
                _autoNotifications.RemoveNotification(args.Id);
            }
        }

        /// <summary>
        /// Given to each handler as its ignore callback, and does nothing when the control software
        /// or its notification source is missing.
        /// </summary>
        private void IgnoreReminder(Guid instrumentNotificationId)
        {
            _controlSoftware?.InstrumentNotifications?.IgnoreReminder(instrumentNotificationId);
        }

        /// <summary>
        /// Given to each handler as its close callback, and is also reached through
        /// SetNotificationConfirmed.
        /// </summary>
        private void CloseReminder(Guid instrumentNotificationId)
        {
            _controlSoftware?.InstrumentNotifications?.CloseReminder(instrumentNotificationId);
        }

        /// <summary>Creates a new desorb reminder notification.</summary>
        /// <param name="instrumentNotificationId">The instrument notification id for the new desorb reminder notification.</param>
        /// <param name="message">The description for the desorb reminder notification.</param>
        public void CreateDesorbReminderNotification(Guid instrumentNotificationId, string message)
        {
            // Removes the earlier desorb reminder so that only one is shown.
            if (_desorbNotification != null)
            {
                RemoveNotification(_desorbNotification);
            }

            // Without a manager no handler is created, and the field keeps its previous value.
            if (_notificationManager != null)
            {
                _desorbNotification = new MaintenanceReminderNotificationHandler(
                    ReminderToolType.Desorb,
                    _mainNavigationControl,
                    instrumentNotificationId,
                    ReminderHeading,
                    message,
                    IgnoreReminder,
                    CloseReminder);
                // "Add to activity queue" confirms the notification. HandleNotification then opens
                // the add view with the desorb tool selected and closes the instrument reminder.
                _notificationManager.AddNotificationReminder(_desorbNotification, false, "Add to activity queue", "Ignore");
            }
        }

        /// <summary>Creates a new desorb &amp; sanitize reminder notification.</summary>
        /// <param name="instrumentNotificationId">The instrument notification id for the new desorb &amp; sanitize reminder notification.</param>
        /// <param name="message">The description for the desorb &amp; sanitize reminder notification.</param>
        public void CreateDesorbAndSanitizeReminderNotification(Guid instrumentNotificationId, string message)
        {
            if (_desorbAndSanitizeNotification != null)
            {
                RemoveNotification(_desorbAndSanitizeNotification);
            }

            if (_notificationManager != null)
            {
                _desorbAndSanitizeNotification = new MaintenanceReminderNotificationHandler(
                    ReminderToolType.DesorbAndSanitize,
                    _mainNavigationControl,
                    instrumentNotificationId,
                    ReminderHeading,
                    message,
                    IgnoreReminder,
                    CloseReminder);
                _notificationManager.AddNotificationReminder(_desorbAndSanitizeNotification, false, "Add to activity queue", "Ignore");
            }
        }

        /// <summary>Sets the handler for the given tool type to be confirmed.</summary>
        /// <param name="reminderToolType">Tool type for which the handler should be confirmed.</param>
        public void SetToolReminderNotificationConfirmed(ReminderToolType reminderToolType)
        {
            // Starting desorb-and-sanitize confirms both reminders, while Desorb confirms only its
            // own. Unknown and other values do nothing.
            switch (reminderToolType)
            {
                case ReminderToolType.Desorb:
                    SetNotificationConfirmed(_desorbNotification);
                    break;

                case ReminderToolType.DesorbAndSanitize:
                    SetNotificationConfirmed(_desorbNotification);
                    SetNotificationConfirmed(_desorbAndSanitizeNotification);
                    break;
            }
        }

        /// <summary>
        /// The notification is looked up before the instrument reminder is closed, and then it is
        /// marked confirmed in the manager.
        /// </summary>
        private void SetNotificationConfirmed(INotificationHandler handler)
        {
            if (_notificationManager != null && handler != null)
            {
                var notification = _notificationManager.GetNotification(handler.NotificationId);

                if (handler is MaintenanceReminderNotificationHandler reminderHandler)
                {
                    // This reaches CloseReminder, which tells the control software the reminder is
                    // done.
                    reminderHandler.CloseInstrumentNotification();
                }

                _notificationManager.SetNotificationConfirmed(notification);
            }
        }

        /// <summary>
        /// This method is public and also serves as the tracker's callback. It does nothing when
        /// the handler's NotificationId matches no current notification.
        /// </summary>
        public void RemoveNotification(INotificationHandler handler)
        {
            if (_notificationManager != null && handler != null)
            {
                var notification = _notificationManager.GetNotification(handler.NotificationId);
                if (notification != null)
                {
                    _notificationManager.RemoveNotification(notification);
                }
            }
        }
        #endregion SubscribeInstrumentEvents

        #region Dispose

        /// <summary>
        /// Finalizes an instance of the <see cref="NotificationHandler"/> class.
        /// </summary>
        ~NotificationHandler()
        {
            // Passing false means the event listeners are not touched from the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After a full cleanup the finalizer has nothing left to do, so it is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops once disposed.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Unsubscribes from the same events the constructor subscribed to.
                    this.RemoveControlSoftwareEventListeners();
                    // Avoid memory leak and remove eventhandler
                }

                _disposed = true;
            }
        }
        #endregion Dispose
    }
}
