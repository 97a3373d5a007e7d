/*
 * Serializable key/value entry for a cycle, carrying CycleId and Key, the value as text and a byte
 * for its value type.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class CycleMetaData
    {
        #region Public properties

        public int CycleId { get; set; }
        public string Key { get; set; }
        public byte ValueType { get; set; }
        public string Value { get; set; }

        #region navigation properties
        public virtual Cycle Cycle { get; set; }
        #endregion
        #endregion
    }
}
