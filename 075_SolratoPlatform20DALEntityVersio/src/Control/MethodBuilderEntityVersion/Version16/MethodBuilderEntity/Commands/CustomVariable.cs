/*
 * Describes a user-defined variable by id and name, with its declared value type stored next to
 * the value itself.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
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
        /// Typed as object, so the serializer records the runtime type with the value; a
        /// non-primitive type has to be known to the serializer to be read back.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
