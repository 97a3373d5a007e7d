/*
 * Describes one positioning group: its type, index, string id, whether pooling is allowed and the
 * positioning direction. BaseCommand refers to four of these.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
    [DataContract]
    public class PositioningGroup
    {
        [DataMember]
        public PositioningGroupType GroupType { get; set; }

        [DataMember]
        public int GroupIndex { get; set; }

        [DataMember]
        public string GroupId { get; set; }

        [DataMember]
        public bool PoolingAllowed { get; set; }

        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }
    }
}
