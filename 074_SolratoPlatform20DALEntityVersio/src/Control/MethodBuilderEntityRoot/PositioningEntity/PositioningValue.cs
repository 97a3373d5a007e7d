/*
 * Generic data contract that pairs a value with a Used flag, so a value can be kept while marked
 * unused.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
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
