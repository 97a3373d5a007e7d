/*
 * Holds one key and value pair of cycle metadata, with a byte ValueType and a link back to its
 * cycle.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class CycleMetaData
    {
		public int CycleId { get; set; }
		public string Key { get; set; }
        public byte ValueType { get; set; }
	    public string Value { get; set; }

		public virtual Cycle Cycle { get; set; }
	}
}
