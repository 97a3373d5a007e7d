/*
 * Pairs a double FromTime with a decimal Correction and belongs to one curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
