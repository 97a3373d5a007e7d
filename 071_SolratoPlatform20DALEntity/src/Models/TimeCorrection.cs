/*
 * A decimal correction paired with a FromTime value, attached to one curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class TimeCorrection
    {
        public int TimeCorrectionId { get; set; }
        public double FromTime { get; set; }
        public decimal Correction { get; set; }
        public virtual Curve Curve { get; set; }
    }
}
