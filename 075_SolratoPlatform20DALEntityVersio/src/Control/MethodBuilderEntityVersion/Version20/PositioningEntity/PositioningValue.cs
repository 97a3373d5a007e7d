namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Positioning Value
    /// </summary>
    [DataContract]
    public class PositioningValue<T>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="C:PositioningValue`1"/> is used.
        /// </summary>
        /// <value><c>true</c> if used; otherwise, <c>false</c>.</value>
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
