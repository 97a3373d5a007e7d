/*
 * Contract for a custom variable: a name, an integer id, a VariableValueType and a value typed as
 * object, all four serialized as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"CustomVariable")]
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
