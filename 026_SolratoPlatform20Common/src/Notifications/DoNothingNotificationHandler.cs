using System;

namespace Solrato.Platform20.Common.Notifications
{
	/// <summary>
	/// An <see cref="INotificationHandler"/> that takes no action when a notification is raised.
	/// This is useful for ignoring an otherwise unhandled notification.
	/// </summary>
	public sealed class DoNothingNotificationHandler : INotificationHandler
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DoNothingNotificationHandler(string heading, string description)
		{
			Heading     = heading     ?? throw new ArgumentNullException(nameof(heading));
			Description = description ?? throw new ArgumentNullException(nameof(description));
		}

		public string Heading { get; }
		public string Description { get; }

		/// <summary>
		/// Settable from outside; this class does not assign it.
		/// </summary>
		public Guid NotificationId { get; set; }

		/// <summary>
		/// Does nothing.
		/// </summary>
		public NotificationHandlingResult HandleNotification(Notification notification)
			=> new NotificationHandlingResult();

		public void CancelNotification(Notification notification) { }
	}
}
