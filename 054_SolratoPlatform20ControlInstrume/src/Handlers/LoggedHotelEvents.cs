namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Hotel events written to the instrument's cycle event log with "LogEvent"; the numbers are the
	/// instrument's own event ids (EV_HOTELDOOR_OPEN and EV_HOTELDOOR_CLOSE in Control.Comp.CycleEventId).
	/// </summary>
	internal enum LoggedHotelEvents
	{
		DoorOpened = 116,
		DoorClosed = 117,
	}
}
