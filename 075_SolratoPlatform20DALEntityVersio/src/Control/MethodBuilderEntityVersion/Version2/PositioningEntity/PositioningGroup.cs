using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    /// <summary>
    /// Represents a positioning group, e.g. the POS1-POS4 group.
    /// </summary>
    [DataContract]
    public class PositioningGroup
    {
        /// <summary>
        /// Gets or sets the type of the group.
        /// </summary>
        /// <value>
        /// The type of the group.
        /// </value>
        [DataMember]
        public PositioningGroupType GroupType { get; set; }

        /// <summary>
        /// Gets or sets the index of the group.
        /// </summary>
        /// <value>
        /// The index of the group.
        /// </value>
        [DataMember]
        public int GroupIndex { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pooling is allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if pooling is allowed; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        /// <summary>
        /// Gets or sets how to handle positioning according to this group.
        /// </summary>
        /// <value>
        /// The positioning direction.
        /// </value>
        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }
    }
}
