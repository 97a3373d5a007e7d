namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the positioning value.
    /// </summary>
    /// <typeparam name="T">Type of value that can be used.</typeparam>
    [DataContract]
    public class PositioningValue<T>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this value is used when defining vial position.
        /// </summary>
        /// <value><c>true</c> if this instance is used; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Used { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public T Value { get; set; }
    }
}
