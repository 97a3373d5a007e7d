/*
 * Unnumbered members take 0, 1 and 2 in order, so reordering them changes their values.
 */
namespace Solrato.Platform20.Common.Notifications
{
	public enum NotificationCategory
	{
		Malfunction,
		Alert,
		Reminder
	}
}
