/*
 * An indexed decimal delta with an optional decimal offset, belonging to one curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
