using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity
{
    /// <summary>
    /// Data contract for a positioning group that commands refer to for vial placement.
    /// </summary>
    [DataContract]
    public class PositioningGroup
    {
        [DataMember]
        public PositioningGroupType GroupType { get; set; }
        /// <summary>
        /// The index of the group. 
        /// </summary>
        [DataMember]
        public int GroupIndex { get; set; }

        /// <summary>
        /// The Id of the group. 
        /// </summary>
        [DataMember]
        public string GroupId { get; set; }

        /// <summary>
        /// If pooling is allowed for a particular group.
        /// </summary>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        /// <summary>
        /// Positioning order for a particular group.
        /// </summary>
        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }
    }
}
