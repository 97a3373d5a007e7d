using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// A named response value read from a curve at an alignment position.
    /// </summary>
    [Serializable]
    public class ResponseReading
    {
        public int ResponseReadingId { get; set; }
        public string Name { get; set; }
        public double AlignmentValue { get; set; }
        public double ResponseValue { get; set; }

        public virtual Curve Curve { get; set; }
    }
}
