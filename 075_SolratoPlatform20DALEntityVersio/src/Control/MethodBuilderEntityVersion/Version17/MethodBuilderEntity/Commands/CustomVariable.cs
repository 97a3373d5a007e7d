/*
 * Holds a named, numbered variable whose Value is typed object, so its runtime type must be one
 * the serializer can write and read back.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public class CustomVariable
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public VariableValueType ValueType { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
