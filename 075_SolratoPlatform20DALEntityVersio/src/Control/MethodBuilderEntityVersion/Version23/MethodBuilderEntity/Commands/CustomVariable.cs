using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Value is typed object, so the serializer must know its runtime type; ValueType records which
    /// kind was stored.
    /// </summary>
    [DataContract]
    public class CustomVariable
    {
        /// <summary>
        /// Property for Name
        /// </summary>       
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Property for id
        /// </summary>        
        [DataMember]
        public int Id { get; set; }


        /// <summary>
        /// Property for VariableValueType
        /// </summary>        
        [DataMember]
        public VariableValueType ValueType { get; set; }

        /// <summary>
        /// Property for Value
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
