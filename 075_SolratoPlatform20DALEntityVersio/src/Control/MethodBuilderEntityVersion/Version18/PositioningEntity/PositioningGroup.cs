namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the positioning group.
    /// </summary>
    [DataContract]
    public class PositioningGroup
    {
        /// <summary>
        /// Gets or sets the type of the group.
        /// </summary>
        /// <value>The type of the group.</value>
        [DataMember]
        public PositioningGroupType GroupType { get; set; }

        /// <summary>
        /// Gets or sets the index of the group.
        /// </summary>
        /// <value>The index of the group.</value>
        [DataMember]
        public int GroupIndex { get; set; }

        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        /// <value>The id of the group.</value>
        [DataMember]
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pooling is allowed.
        /// </summary>
        /// <value><c>true</c> if pooling is allowed; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        /// <summary>
        /// Gets or sets the positioning direction for dropping substance name.
        /// </summary>
        /// <value>The positioning direction for drop-down substance name.</value>
        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }

        /// <summary>
        /// Gets or sets the vial affinity.
        /// </summary>
        /// <value>The vial affinity.</value>
        [DataMember]
        public VialAffinity VialAffinity { get; set; }
    }
}
