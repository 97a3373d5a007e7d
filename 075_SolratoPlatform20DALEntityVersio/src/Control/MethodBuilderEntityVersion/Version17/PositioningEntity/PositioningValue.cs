/*
 * Generic pair of a Used flag and a Value of type T; PositioningVial uses it with double?.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity
{
    [DataContract]
    public class PositioningValue<T>
    {
        [DataMember]
        public bool Used { get; set; }

        [DataMember]
        public T Value { get; set; }
    }
}
