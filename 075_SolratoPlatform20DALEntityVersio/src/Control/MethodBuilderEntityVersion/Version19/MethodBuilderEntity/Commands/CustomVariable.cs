/*
 * Data contract for a custom variable with a name, an integer id, a ValueType and a Value held as
 * a plain object.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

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
