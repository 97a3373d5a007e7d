/*
 * Locates a vial by tray index, rack index, and the row and column held in a VialPosition.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions
{
    [DataContract]
    public class HotelPosition
    {
        [DataMember]
        public int TrayIndex { get; set; }

        [DataMember]
        public int RackIndex { get; set; }

        [DataMember]
        public VialPosition Position { get; set; }
    }
}
