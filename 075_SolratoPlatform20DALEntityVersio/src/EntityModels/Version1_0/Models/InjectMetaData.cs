/*
 * Serializable key/value entry for an injection, carrying InjectDataId and Key, the value as text
 * and a byte for its value type, linked to InjectData.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class InjectMetaData
    {
        #region Public properties

        public int InjectDataId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte ValueType { get; set; }

        #region navigation properties
        public virtual InjectData InjectData { get; set; }
        #endregion
        #endregion
    }
}
