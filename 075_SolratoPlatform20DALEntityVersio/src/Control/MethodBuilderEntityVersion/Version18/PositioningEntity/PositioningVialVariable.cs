namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the positioning vial instance of user variable.
    /// </summary>
    [DataContract]
    public class PositioningVialVariable
    {
        /// <summary>
        /// Gets or sets the name of variable.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of variable.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        [DataMember]
        public int ValueType { get; set; }
    }
}
