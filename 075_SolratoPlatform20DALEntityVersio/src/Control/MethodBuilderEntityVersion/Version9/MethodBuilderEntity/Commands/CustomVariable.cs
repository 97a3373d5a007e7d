using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class representing the custom variables within the method builder
    /// </summary>
    [DataContract]
    public class CustomVariable
    {
        /// <summary>
        /// Name of variable
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Id of variable
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Type of value
        /// </summary>
        [DataMember]
        public VariableValueType ValueType { get; set; }

        /// <summary>
        /// Value of variable
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }

}
