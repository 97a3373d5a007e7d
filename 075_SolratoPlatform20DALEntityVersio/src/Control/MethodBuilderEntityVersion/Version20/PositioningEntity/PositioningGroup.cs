namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Positioning group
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
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [pooling allowed].
        /// </summary>
        /// <value><c>true</c> if [pooling allowed]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        /// <summary>
        /// Gets or sets the positioning direction.
        /// </summary>
        /// <value>The positioning direction.</value>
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
