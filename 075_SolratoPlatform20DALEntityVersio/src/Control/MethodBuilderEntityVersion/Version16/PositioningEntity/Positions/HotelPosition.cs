/*
 * Locates a vial by tray index, rack index and a VialPosition giving row and column, each stored
 * as its own member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity.Positions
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
