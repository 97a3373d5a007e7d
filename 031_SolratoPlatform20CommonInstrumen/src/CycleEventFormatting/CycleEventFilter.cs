using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.Control.Comp;

namespace Solrato.Platform20.Common.Instrument.CycleEventFormatting
{
	public static class CycleEventFilter
	{
		/// <summary>
		/// Get max value in CycleEventId enumeration
		/// Hope that they are all sequential values
		/// Add 1 because we will use this number as array size.
		/// </summary>
		private static int MaxCycleEventIdPlusOne { get; } = Enum.GetValues(typeof(CycleEventId)).Cast<CycleEventId>().Max(e => (int)e) + 1;

		/// <summary>
		/// Created lazily on first use and indexed directly by event id; true means the customer
		/// may see the event.
		/// </summary>
		private static bool[] _visibleCycleEventMap;

		private static int[] _sortOrderCycleEventMap;

		/// <summary>
		/// Ids of the cycle events visible for customer
		/// </summary>
		private static readonly int[] CustomerVisibleCycleEventIds =
		{
			10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
			22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34,
			35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46,
			49, 50, 51, 52,
			54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66,
			67, 68, 69, 70, 71, 72,
			74,
			77, 78, 79, 80, 81,
			83,
			85,
			93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103, 104,
			105, 106, 107, 108,
			113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123,
			125, 126, 127,
			130, 131, 132, 133, 134, 135, 136, 137, 138
		};

		/// <summary>
		/// Initialize map for cycle events visible for customer
		/// </summary>

		private static void InitializeMap()
		{
			_visibleCycleEventMap = new bool[MaxCycleEventIdPlusOne];

			foreach (int cycleEventId in CustomerVisibleCycleEventIds)
			{
				// Every id listed above must exist in CycleEventId, or this index goes out of
				// range.
				_visibleCycleEventMap[cycleEventId] = true;
			}
		}

		private static void InitializeSortOrderMap()
		{
			// An event sorts by its own id.
			_sortOrderCycleEventMap = new int[MaxCycleEventIdPlusOne];
			foreach (CycleEventId val in Enum.GetValues(typeof(CycleEventId)))
			{
				_sortOrderCycleEventMap[(int)val] = (int)val;
			}
		}

		/// <summary>
		/// Defines if cycle event should be visible for sustomer or should be hidden
		/// </summary>
		/// <param name="cycleEventId">the cycle event id</param>
		/// <returns>True if the cycle event should be visible for customer</returns>
		/// <remarks>If cycle event is not defined in the map or is out of range, then return false</remarks>
		public static bool IsCycleEventVisibleToCustomer(int cycleEventId)
		{
			if (_visibleCycleEventMap == null)
			{
				InitializeMap();
			}
			
			if (cycleEventId < 0 || cycleEventId >= _visibleCycleEventMap.Length)
			{
				return false;
			}

			return _visibleCycleEventMap[cycleEventId];
		}

		/// <summary>
		/// Filter cycle events based on visible or hidden
		/// </summary>
		/// <param name="cycleEvents">Cycle events for filtering</param>
		/// <param name="isServiceMode">
		/// if in service portal, TRUE
		/// if in customer portal, FALSE
		/// </param>
		/// <returns>Cycle events either for customer or service</returns>
		public static IEnumerable<ICycleEventReadOnly> Filter(IEnumerable<ICycleEventReadOnly> cycleEvents, bool isServiceMode)
		{
			// The map fills on first use; every EventId passed in must lie within the enum range,
			// or the ThenBy lookup throws.
			if (_sortOrderCycleEventMap == null)
			{
				InitializeSortOrderMap();
			}

			// Sorts by time first; the map only breaks ties between events with equal time.
			var orderedCycleEvents = cycleEvents.OrderBy(e => e.EventTime).
												ThenBy(e => _sortOrderCycleEventMap[e.EventId]);

			// Runs lazily, so sorting and filtering happen when the caller enumerates, and again
			// on each enumeration.
			foreach (ICycleEventReadOnly ev in orderedCycleEvents)
			{
				if (isServiceMode)
				{
					yield return ev;
				}
				else if (IsCycleEventVisibleToCustomer(ev.EventId))
				{
					{
						yield return ev;
					}
				}
			}
		}

		/// <summary>
		/// Filter cycle events based on visible or hidden
		/// </summary>
		/// <param name="cycleEvents">Cycle events for filtering</param>
		/// <param name="isServiceMode">
		/// if in service portal, TRUE
		/// if in customer portal, FALSE
		/// </param>
		/// <returns>Cycle events either for customer or service</returns>
		public static IEnumerable<CycleEventLogEntryViewModel> Filter(IEnumerable<CycleEventLogEntryViewModel> cycleEvents, bool isServiceMode)
		{
			// Ties are broken by the raw id here, without the sort-order map.
			var orderedCycleEvents = cycleEvents.OrderBy(e => e.CycleEvent.EventTime).
												ThenBy(e => e.CycleEvent.EventId);

			foreach (CycleEventLogEntryViewModel ev in orderedCycleEvents)
			{
				if (isServiceMode)
				{
					yield return ev;
				}
				else if (IsCycleEventVisibleToCustomer(ev.CycleEvent.EventId))
				{
					{
						yield return ev;
					}
				}
			}
		}
	}
}
