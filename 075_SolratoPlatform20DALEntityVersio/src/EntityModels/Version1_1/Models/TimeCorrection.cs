/*
 * Entity holding a decimal Correction and a FromTime value for one curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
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
