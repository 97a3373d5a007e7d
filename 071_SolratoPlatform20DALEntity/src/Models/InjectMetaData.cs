/*
 * One key/value pair attached to an injection, stored as a string with a byte tag that says how to
 * read it and a lock flag; the nested constants list the tag values.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class InjectMetaData
    {
        public int InjectDataId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public byte ValueType { get; set; }
        public bool ValueLocked { get; set; }

        public virtual InjectData InjectData { get; set; }

        /// <summary>
        /// Values of <see cref="ValueType"/>.
        /// </summary>
        public static class InjectMetadataTypes
        {
            public const byte String = 0;
            public const byte Number = 1;
        }
    }
}
