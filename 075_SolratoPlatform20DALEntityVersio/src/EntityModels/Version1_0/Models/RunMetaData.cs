/*
 * One key-value entry attached to a run through RunId, holding the value as text with a byte
 * ValueType beside it.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
