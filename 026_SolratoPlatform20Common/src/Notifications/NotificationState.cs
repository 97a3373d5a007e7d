namespace Solrato.Platform20.Common.Notifications
{
	/// <summary>
	/// Values are set explicitly because they may be stored; keep existing numbers when adding
	/// states.
	/// </summary>
	public enum NotificationState
	{
		/// <summary>
		/// Waiting for confirmation.
		/// </summary>
		Unconfirmed = 0,

		/// <summary>
		/// Confirmed.
		/// </summary>
		Confirmed = 1,

		/// <summary>
		/// Dismissed without confirmation.
		/// </summary>
		Ignored = 2
	}
}
