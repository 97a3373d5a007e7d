using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// User activities that may be pending for the user for a tray in the Hotel.
	/// </summary>
	[Flags]
	public enum HotelTrayPendingUserActivities : ulong
	{
		/// <summary>
		/// No user activity pending.
		/// </summary>
		None = 0uL,

		/// <summary>
		/// The user needs to close the door to continue a command.
		/// </summary>
		CloseDoor = 0x01uL,

		/// <summary>
		/// The user needs to resolve a jammed tray issue.
		/// </summary>
		JammedTray = 0x02uL,

		/// <summary>
		/// The user needs to reopen the door after a command as been done.
		/// </summary>
		OpenDoor = 0x04uL,

		/// <summary>
		/// Shelf flags run from bit 4 to bit 9, one bit per shelf. Upper and Lower are the names
		/// for shelves 1 and 2.
		/// </summary>
		RemoveUpperTray = 0x10uL,
		RemoveTrayOnShelf1 = RemoveUpperTray,

		RemoveLowerTray = 0x20uL,
		RemoveTrayOnShelf2 = RemoveLowerTray,

		RemoveTrayOnShelf3 = 0x40uL,

		RemoveTrayOnShelf4 = 0x80uL,

		RemoveTrayOnShelf5 = 0x100uL,

		RemoveTrayOnShelf6 = 0x200uL,

		/// <summary>
		/// Load flags use the same shelf layout as the remove flags, shifted 12 bits higher. For
		/// example, shelf 3 is 0x40 for remove and 0x40000 for load.
		/// </summary>
		LoadUpperTray = 0x10000uL,
		LoadTrayOnShelf1 = LoadUpperTray,

		LoadLowerTray = 0x20000uL,
		LoadTrayOnShelf2 = LoadLowerTray,

		LoadTrayOnShelf3 = 0x40000uL,

		LoadTrayOnShelf4 = 0x80000uL,

		LoadTrayOnShelf5 = 0x100000uL,

		LoadTrayOnShelf6 = 0x200000uL,

		/// <summary>
		/// The reagent rack flags start at bit 28, so they never overlap the shelf bits.
		/// </summary>
		LoadTray1ReagA = 0x10000000uL,

		LoadTray1ReagB = 0x20000000uL,

		LoadTray2ReagA = 0x40000000uL,

		LoadTray2ReagB = 0x80000000uL,
	}
}
