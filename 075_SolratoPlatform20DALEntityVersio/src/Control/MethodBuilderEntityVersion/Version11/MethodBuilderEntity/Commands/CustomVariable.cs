/*
 * Named, numbered variable whose Value is typed as object. A separate ValueType tag describes what
 * kind of value it holds.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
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
        /// Declared as object, so the serializer must know the runtime type of whatever is stored
        /// here.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
