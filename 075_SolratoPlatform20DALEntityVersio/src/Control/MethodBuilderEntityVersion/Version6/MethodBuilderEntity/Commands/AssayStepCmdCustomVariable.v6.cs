using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A named, typed value. Value is held as object, so the serializer must be able to resolve its
    /// runtime type when writing and reading.
    /// </summary>
    [DataContract]
    public class CustomVariable
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The data type of the Custom Variable Value
        /// </summary>
        /// <value>
        /// The type of the value.
        /// </value>
        [DataMember]
        public VariableValueType ValueType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public object Value { get; set; }
    }
}
