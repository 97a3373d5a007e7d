/*
 * Data contract for one positioning group: its type, index, string id, pooling flag, direction and
 * vial affinity. Every member is optional, so missing data leaves defaults such as zero, null,
 * false or the enum's zero value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
    [DataContract(Name = @"PositioningGroup")]
    public class PositioningGroup
    {
        #region Properties

        [DataMember(IsRequired = false)]
        public PositioningGroupType GroupType { get; set; }

        [DataMember(IsRequired = false)]
        public int GroupIndex { get; set; }

        [DataMember(IsRequired = false)]
        public string GroupId { get; set; }

        [DataMember(IsRequired = false)]
        public bool PoolingAllowed { get; set; }

        [DataMember(IsRequired = false)]
        public PositioningDirection PositioningDirection { get; set; }

        [DataMember(IsRequired = false)]
        public VialAffinity VialAffinity { get; set; }

        #endregion
    }
}
