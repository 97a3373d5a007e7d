/*
 * Wraps a setting of any type with a Used flag telling whether its Value applies; both members are
 * optional when read.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
    [DataContract]
    public class PositioningValue<T>
    {
        [DataMember(IsRequired = false)]
        public bool Used { get; set; }

        [DataMember(IsRequired = false)]
        public T Value { get; set; }
    }
}
