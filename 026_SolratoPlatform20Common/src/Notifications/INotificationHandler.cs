/*
 * Handles or cancels a notification, and exposes a heading, a description and a settable
 * identifier.
 */
using System;

namespace Solrato.Platform20.Common.Notifications
{
	public interface INotificationHandler
	{
		string Heading { get; }
		string Description { get; }
		Guid NotificationId { get; set; }

		NotificationHandlingResult HandleNotification(Notification notification);
		void CancelNotification(Notification notification);
	}
}
