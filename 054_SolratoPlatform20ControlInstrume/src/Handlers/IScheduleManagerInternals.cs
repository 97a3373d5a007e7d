using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Control.InstrumentManagement.Internals;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Defines schedule item type.
	/// </summary>
	internal enum ScheduleItemType
	{
		/// <summary>
		/// The numeric values are fixed, so keep them stable. Only UserNoIgnore and ServiceNoIgnore
		/// skip the ignore handling.
		/// </summary>
		None = 0, //No notifications pending on user to empty shelves
		User = 1, //Only user scheduled items are enforced (assay driver used for scheduling)
		UserAndServiceResets = 2, //Only user and service defined periodic items are enforced
		UserNoIgnore = 3, //Only user scheduling items are enforced, but there is no ignore system. This is for testing user notifications.
		ServiceNoIgnore = 4, //Only service scheduling items are enforced, but there is no ignore syste. This is used when trying to start a method AFTER the warm-up period. 
	}

	/// <summary>
	/// Delegate definition for method that is called when <see cref="IHotelManagerInternals.HotelShelfState"/>  changes.
	/// </summary>
	internal delegate void ShelfStateChangedCallback(System.Collections.Generic.IReadOnlyList<Solrato.Platform20.Control.Interfaces.Hotel.HotelShelfRunState> shelfState);
}
