/*
 * Serializable key/value entry attached to a curve. The value is held as a string, with a byte
 * giving its value type, and CurveId links it to its Curve.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class CurveMetaData
    {
        #region Public properties

        public int CurveId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte ValueType { get; set; }

        #region navigation properties
        public virtual Curve Curve { get; set; }
        #endregion
        #endregion
    }
}
