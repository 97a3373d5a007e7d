/*
 * Holds one timed event in a cycle: its time, event id, parameter string, its own key and its
 * owning cycle.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class CycleEvent
    {
		public int EventTime { get; set; }
		public short EventId { get; set; }
		public string EventParameters { get; set; }
		public int CycleEventId { get; set; }
		
		public virtual Cycle Cycle { get; set; }
	}
}
