using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class DipWarning
    {
        /// <summary>
        /// Index and Flag record a warning at a position on the linked curve.
        /// </summary>
        public int DipWarningId { get; set; }

        public int Index { get; set; }

        public byte Flag { get; set; }

        public virtual Curve Curve { get; set; }
    }
}
