namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Delegate to update the change rack notification at a given point in the instrument activity.
	/// This allows the notification to be updated when specific conditions exist as opposed to it
	/// always being updated via the sensor monitor.
	/// </summary>
	/// <param name="show">If this is true then show the notification
	/// Otherwise it means hide the notification</param>
	/// <param name="reminders">Flags based upon whether it is
	/// for the upper tray or the lower tray</param>
	/// <param name="shelfCount">The current count of shelves for the hotel</param>
	public delegate void UpdateTrayReminderNotifications(bool show, HotelTrayPendingUserActivities reminders, int shelfCount);
}
