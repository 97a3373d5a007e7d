/*
 * Locates vials in the version 23 hotel. A HotelPosition is a tray index and a rack index plus a
 * row-and-column VialPosition. An InjectPosition pairs a hotel position with a Bottle. Both of its
 * members are references that nothing here fills, so either can be null after reading.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions
{
    // Version 23 positioning contracts, the same as version 22 (the upgrade to 23 leaves positioning as it is).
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

    [DataContract]
    public class InjectPosition
    {
        [DataMember]
        public HotelPosition HotelPosition { get; set; }
        [DataMember]
        public Bottle Bottle { get; set; }
    }

    [DataContract]
    public class VialPosition
    {
        [DataMember]
        public int Row { get; set; }
        [DataMember]
        public int Column { get; set; }
    }
}
