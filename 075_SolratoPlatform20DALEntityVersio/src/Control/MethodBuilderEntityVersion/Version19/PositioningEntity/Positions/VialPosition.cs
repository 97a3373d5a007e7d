/*
 * Row and column of a vial within a rack, serialized as two integers; HotelPosition adds the tray
 * and rack.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions
{
    [DataContract]
    public class VialPosition
    {
        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public int Column { get; set; }
    }
}
