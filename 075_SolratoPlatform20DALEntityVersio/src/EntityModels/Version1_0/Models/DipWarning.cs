/*
 * Serializable warning entry for a curve: its own id, an index and a one-byte flag, linked to the
 * owning Curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class DipWarning
    {
        #region Public properties

        public int DipWarningId { get; set; }
        public int Index { get; set; }
        public byte Flag { get; set; }

        #region navigation properties
        public virtual Curve Curve { get; set; }
        #endregion
        #endregion
    }
}
