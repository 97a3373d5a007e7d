/*
 * Serializable named variable. Value is typed object, so the serializer records its runtime type,
 * and ValueType is a separate integer stored beside it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity
{
    [DataContract]
    public class PositioningVialVariable
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public int ValueType { get; set; }
    }
}
