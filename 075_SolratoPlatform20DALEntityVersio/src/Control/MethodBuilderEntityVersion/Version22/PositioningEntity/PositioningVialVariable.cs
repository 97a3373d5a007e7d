/*
 * Stores a named value as object beside an integer ValueType; the Value's runtime type must be
 * known to the serializer.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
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
