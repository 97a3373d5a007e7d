using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Custom variable class for the AnalyteGridView
    /// </summary>
    [DataContract]
    public class CustomVariable
    {
        /// <summary>
        /// Gets or sets the name. The custom variable name defined for custom variable command.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifier.To get Identifier, join CustomVariableId of CustomVariableValueAssignmentInfo on VariableId of CustomVariableInfo.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the value.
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
