/*
 * Holds one key and value pair of curve metadata, with a byte ValueType and a link back to its
 * curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class CurveMetaData
    {
		public int CurveId { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }
		public byte ValueType { get; set; }

		public virtual Curve Curve { get; set; }
	}
}
