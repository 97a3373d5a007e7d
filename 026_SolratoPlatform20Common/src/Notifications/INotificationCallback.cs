/*
 * Callback pair for opening notifications of one category and closing them.
 */
namespace Solrato.Platform20.Common.Notifications
{
	public interface INotificationCallback
	{
		void OpenNotifications(NotificationCategory notificationCategory);
		void CloseNotifications();
	}
}
