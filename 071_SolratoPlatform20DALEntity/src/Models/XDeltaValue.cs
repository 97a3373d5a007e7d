/*
 * One indexed decimal delta for a curve, with an Offset that may be null.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class XDeltaValue
    {
        public int XDeltaValuesId { get; set; }
        public int Index { get; set; }
        public decimal DeltaValue { get; set; }
        public decimal? Offset { get; set; }

        public virtual Curve Curve { get; set; }
    }
}
