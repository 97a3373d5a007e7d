/*
 * Stores one key and string value pair attached to a curve by CurveId, with a byte that tags the
 * kind of value held in the string.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class CurveMetaData
    {
        public int CurveId { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public byte ValueType { get; set; }

        public virtual Curve Curve { get; set; }
    }
}
