/*
 * Locates a solution either in a hotel slot or in a bottle. A hotel slot is given by tray index,
 * rack index and a row and column vial position. An inject position holds a reference to each of
 * these.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity.Positions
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
