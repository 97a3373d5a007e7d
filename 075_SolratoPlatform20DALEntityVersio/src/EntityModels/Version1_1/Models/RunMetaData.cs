/*
 * Key-value pair attached to one run through RunId, with the value stored as text next to a byte
 * ValueType code.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class RunMetaData
    {
        public Guid RunId { get; set; }
        public string Key { get; set; }
        public byte ValueType { get; set; }
        public string Value { get; set; }

        public virtual Run Run { get; set; }
    }
}
