/*
 * Locates a spot by tray index, rack index and a row/column VialPosition. PositioningSettings
 * lists these as excluded positions.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity.Positions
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
