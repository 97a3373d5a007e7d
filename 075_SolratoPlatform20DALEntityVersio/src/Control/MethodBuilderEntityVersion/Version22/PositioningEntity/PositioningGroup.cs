/*
 * Identifies a positioning group by type, index and id, with a pooling flag, a vial affinity and a
 * placement direction; commands reference groups through several PositioningGroup properties.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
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

        [DataMember]
        public VialAffinity VialAffinity { get; set; }
    }
}
