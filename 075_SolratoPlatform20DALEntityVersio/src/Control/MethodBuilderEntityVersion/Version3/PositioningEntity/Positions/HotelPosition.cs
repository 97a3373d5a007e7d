/*
 * Locates a vial by tray and rack indexes plus a row and column position.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions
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
