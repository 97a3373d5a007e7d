/*
 * Holds a named, numbered variable with a declared value type and an untyped value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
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

        /// <summary>
        /// Typed object, so the serializer records the runtime type of the stored value.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
