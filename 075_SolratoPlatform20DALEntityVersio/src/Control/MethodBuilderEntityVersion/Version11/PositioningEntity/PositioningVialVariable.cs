/*
 * Named vial variable whose Value is held as object next to an integer ValueType; the runtime type
 * of Value must be one the serializer can handle, such as a primitive.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    using System.Runtime.Serialization;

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
