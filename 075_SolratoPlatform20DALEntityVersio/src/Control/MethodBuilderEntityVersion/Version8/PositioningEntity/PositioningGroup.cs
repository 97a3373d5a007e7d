using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    /// <summary>
    /// Represents a group of commands which share positioning of a collection of 
    /// </summary>
    [DataContract]
    public class PositioningGroup
    {
        /// <summary>
        /// GroupType of group
        /// </summary>
        [DataMember] 
        public PositioningGroupType GroupType { get; set; }

        /// <summary>
        /// Index of group from 1 (one) and up.
        /// It is used for populating GUI
        /// </summary>
        [DataMember]
        public int GroupIndex { get; set; }

        /// <summary>
        /// GroupId which is a placeholder that will be used within the position classes"/>.
        /// </summary>
        [DataMember] 
        public string GroupId { get; set; }

        /// <summary>
        /// Defines if it is is allowed to pool the flanking solutions
        /// </summary>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        /// <summary>
        /// Defines how the groups should be positioned
        /// </summary>
        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }
    }
}
