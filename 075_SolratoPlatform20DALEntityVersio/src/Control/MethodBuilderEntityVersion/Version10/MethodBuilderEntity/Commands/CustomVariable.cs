/*
 * A named, numbered variable whose Value is declared object, so any type can be stored; ValueType
 * records text or numeric as a separate member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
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
