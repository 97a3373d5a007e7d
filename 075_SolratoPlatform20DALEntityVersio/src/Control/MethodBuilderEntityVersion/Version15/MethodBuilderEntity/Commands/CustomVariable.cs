/*
 * A named, numbered variable carrying a value of any type together with a VariableValueType tag.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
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
        /// Value is typed as object, so the serializer stores its runtime type. Nothing here checks
        /// that this type agrees with ValueType.
        /// </summary>
        [DataMember]
        public object Value { get; set; }  
    }
}
