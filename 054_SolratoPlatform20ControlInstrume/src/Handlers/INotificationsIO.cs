using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Raises the tray, standby, schedule and report notifications for the user. Some members block
	/// until the user answers. WaitForJammedTrayConfirmation and
	/// ReportActivityRequiredAndWaitForConfirmOrAbort return only after a response, so they must
	/// not be called on a thread that has to deliver that response. PendingTrayUserActivities is a
	/// flag set, so several activities can be pending at once. Every method that takes shelfCount
	/// expects the current hotel shelf count, which should match HotelShelfCount.
	/// </summary>
	internal interface INotificationsIO
	{
		/// <summary>
		/// Flags that show any pending user activities to the user.
		/// </summary>
		HotelTrayPendingUserActivities PendingTrayUserActivities { get; }

		/// <summary>
		/// Prepare the notifications manager for a new run.
		/// </summary>
		/// <param name="shelfCount">The current count of shelves for the hotel</param>
		void PrepareForNewRun(int shelfCount);

		/// <summary>
		/// Raises the notification events for hotel tray pending activities.
		/// </summary>
		/// <param name="pendingUserActivities">The pending activities</param>
		/// <param name="shelfCount">The current count of shelves for the hotel</param>
		void SendTrayNotifications(HotelTrayPendingUserActivities pendingUserActivities, int shelfCount);

		/// <summary>
		/// Gets the wait handle for a tray jam.
		/// </summary>
		/// <returns>The wait handle to use for waiting for the notification's response</returns>
		WaitHandle GetJammedTrayConfirmationWaitHandle();

		/// <summary>
		/// Wait for the user to confirm that the jammed tray has been handled.
		/// </summary>
		/// <returns>Either Abort or Retry depending on the user response</returns>
		NotificationResponseCode WaitForJammedTrayConfirmation();

		/// <summary>
		/// Gets the user's response to the jammed tray notification.
		/// </summary>
		/// <returns>The response code of the jammed tray notification</returns>
		NotificationResponseCode GetJammedTrayConfirmation();

		/// <summary>
		/// Raises the change rack notifications for a given situation.
		/// </summary>
		/// <remarks>
		/// This allows the notifications to be raised from outside of the
		/// normal NotificationHandler flow. This is used by the InstrumentManager
		/// and Immobilization code to update the change rack user notification
		/// when needed.
		/// </remarks>
		/// <param name="show">If this is true then show the notification
		/// Otherwise it means hide the notification</param>
		/// <param name="pendingReminders">Flags based upon whether it is
		/// for the upper tray or the lower tray</param>
		/// <param name="shelfCount">The current count of shelves for the hotel</param>
		void UpdateTrayReminderNotifications(bool show, HotelTrayPendingUserActivities pendingReminders, int shelfCount);

		/// <summary>
		/// Raises the change standby notification for a given situation.
		/// </summary>
		/// <param name="show">If this is true then show the notification
		/// Otherwise it means hide the notification</param>
		/// <param name="reminderType">The reminder notification to show</param>
		void UpdateStandbyNotification(bool show, StandbyReminderType reminderType);

		/// <summary>
		/// Raises the schedule notifications for a given situation.
		/// </summary>
		/// <param name="currentNotifications">
		/// The collection of notifications to be visible to the user, only after assets have been emptied.
		/// </param>
		void UpdateScheduleNotifications(IEnumerable<ScheduleItem> currentNotifications);

		/// <summary>
		/// Raises the user notification for a given report activity
		/// </summary>
		/// <param name="headline">The headline to show to the user with the notification.</param>
		/// <param name="message">The notification message shown to the user</param>
		/// <returns>Either Confirm or Abort depending on the user response</returns>
		ConfirmAbort ReportActivityRequiredAndWaitForConfirmOrAbort(string headline, string message);
	}
}
