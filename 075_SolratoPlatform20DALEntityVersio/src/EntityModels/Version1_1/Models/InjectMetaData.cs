/*
 * Key-value pair attached to one injection through InjectDataId, with the value kept as text next
 * to a byte ValueType code.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class InjectMetaData
    {
        public int InjectDataId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte ValueType { get; set; }

        public virtual InjectData InjectData { get; set; }
    }
}
