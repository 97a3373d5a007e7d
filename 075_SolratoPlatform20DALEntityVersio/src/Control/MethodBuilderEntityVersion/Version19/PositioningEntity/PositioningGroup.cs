/*
 * Data contract describing one positioning group: its type, index and string id, whether pooling
 * is allowed, the positioning direction and the vial affinity.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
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

        /// <summary>
        /// Defaults to false when the member is absent from the serialized data.
        /// </summary>
        [DataMember]
        public bool PoolingAllowed { get; set; }

        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }

        [DataMember]
        public VialAffinity VialAffinity { get; set; }
    }
}
