using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
	/// <summary>
	/// Cycle event extensions.
	/// </summary>
	public static class CycleEventExtensions
	{
		/// <summary>
		/// Get event time in seconds.
		/// </summary>
		/// <param name="cycleEvent">Riference cycle event.</param>
		/// <returns>Time in seconds.</returns>
		public static float EventTimeInSeconds(this CycleEvent cycleEvent)
		{
			if (cycleEvent == null) throw new ArgumentNullException("cycleEvent");
			// EventTime is held in milliseconds; for example 2500 becomes 2.5 seconds.
			return (float)(cycleEvent.EventTime / 1000.0);
		}
	}
}
