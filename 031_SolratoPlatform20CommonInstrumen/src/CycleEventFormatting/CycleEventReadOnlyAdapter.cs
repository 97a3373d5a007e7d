/*
 * Wraps a CycleEvent entity in a read-only view, so that parsing code such as CycleEventParameters
 * reads only the event id, time and parameter string. Extension methods convert single events and
 * sequences in both directions.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Instrument.CycleEventFormatting
{
	public interface ICycleEventReadOnly
	{
		int EventTime { get; }
		short EventId { get; }
		string EventParameters { get;  }
	}

	public readonly struct CycleEventReadOnlyAdapter : ICycleEventReadOnly
	{
		internal CycleEvent CycleEvent { get; }

		public int EventTime
			=> CycleEvent.EventTime;

		public short EventId
			=> CycleEvent.EventId;

		public string EventParameters
			=> CycleEvent.EventParameters;

		internal CycleEventReadOnlyAdapter(CycleEvent cycleEvent)
		{
			CycleEvent = cycleEvent;
		}
	}

	public static class CycleEventReadOnlyAdapterExtensions
	{
		public static ICycleEventReadOnly ToAdapter(this CycleEvent cycleEvent)
		{
			return new CycleEventReadOnlyAdapter(cycleEvent);
		}

		/// <summary>
		/// Select is deferred, so each event is wrapped only when the result is enumerated.
		/// </summary>
		public static IEnumerable<ICycleEventReadOnly> ToAdapter(this IEnumerable<CycleEvent> cycleEvents)
		{
			return cycleEvents.Select(ToAdapter);
		}

		/// <summary>
		/// The unboxing cast works only for a CycleEventReadOnlyAdapter; any other implementation,
		/// or null, makes it throw.
		/// </summary>
		public static CycleEvent FromAdapter(this ICycleEventReadOnly cycleEventReadOnly)
		{
			return ((CycleEventReadOnlyAdapter)cycleEventReadOnly).CycleEvent;
		}

		public static IEnumerable<CycleEvent> FromAdapter(this IEnumerable<ICycleEventReadOnly> cycleEventsReadOnly)
		{
			return cycleEventsReadOnly.Select(FromAdapter);
		}
	}
}
