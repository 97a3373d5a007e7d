/*
 * A serializable variable with a name, an integer id, a VariableValueType and a Value declared as
 * object, so the serializer writes Value by its runtime type.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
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
