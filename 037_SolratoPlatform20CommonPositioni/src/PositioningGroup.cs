/*
 * Describes a positioning group as a data contract; GroupId is set only by the constructor or by
 * deserialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Positioning
{
    [DataContract(Name = "PositioningGroup")]
    public class PositioningGroup
    {
        [DataMember(Name = "GroupType")]
        public PositioningGroupType GroupType { get; set; }
        [DataMember(Name = "GroupIndex")]
        public int GroupIndex { get; set; }
        [DataMember(Name = "GroupId")]
        public string GroupId { get; private set; }
        [DataMember(Name = "PoolingAllowed")]
        public bool PoolingAllowed { get; set; }
        /// <summary>
        /// Not serialized and derived only from GroupType: only EmptyMix groups have pooling
        /// disabled, whatever PoolingAllowed says.
        /// </summary>
        public bool PoolingEnabled => GroupType != PositioningGroupType.EmptyMix;
        [DataMember(Name = "PositioningDirection")]
        public PositioningDirection PositioningDirection { get; set; }
        [DataMember(Name = "VialAffinity")]
        public VialAffinity VialAffinity { get; set; }
        
        public PositioningGroup(string groupId, PositioningGroupType groupType)
        {
            GroupId = groupId;
            GroupType = groupType;
        }

        /// <summary>
        /// Left directions start on plate 0 and every other direction on plate 1; for example,
        /// TopRight gives 1.
        /// </summary>
        public static int PreferredStartPlate(PositioningDirection direction)
        {
            return direction == PositioningDirection.BottomLeft || direction == PositioningDirection.TopLeft ? 0 : 1;
        }
    }
}
