/*
 * Named, numbered variable whose Value is typed object, so the serializer records its runtime type
 * and can only restore types it knows.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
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
