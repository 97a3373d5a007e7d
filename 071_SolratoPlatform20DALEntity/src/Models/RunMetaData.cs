/*
 * One key and text value attached to a run, with a byte ValueType stored beside it.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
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
