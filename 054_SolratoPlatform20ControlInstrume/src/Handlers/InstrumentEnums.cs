using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Describes return value from <see cref="INotificationsIO.WaitForJammedTrayConfirmation"/>.
	/// </summary>
	internal enum NotificationResponseCode
	{
		/// <summary>
		/// None means there is no response yet. Other members of this enum are also used outside
		/// the jammed tray wait.
		/// </summary>
		None,
		Abort,
		Retry,
		ConfirmJammedTray,
		ActivityRequiredConfirm,
		OpenHotelDoor
	}

	/// <summary>
	/// The numeric values are fixed explicitly, so code may depend on them. Do not reorder these
	/// members.
	/// </summary>
	internal enum AbortRetry
	{
		Abort = 0,
		Retry = 1,
	}

	/// <summary>
	/// Confirm is zero here, while Abort is zero in AbortRetry, so the two enums must not be cast
	/// into each other.
	/// </summary>
	internal enum ConfirmAbort
	{
		Confirm = 0,
		Abort = 1,
	}

	/// <summary>
	/// Defines the ReagA sensor states.
	/// </summary>
	public enum ReagASensState
	{
		/// <summary>
		/// Unknown state.
		/// </summary>
		None,

		/// <summary>
		/// Detected ReagA
		/// </summary>
		DetectedReagA,

		/// <summary>
		/// No ReagA detected.
		/// </summary>
		NoReagA
	}
}
