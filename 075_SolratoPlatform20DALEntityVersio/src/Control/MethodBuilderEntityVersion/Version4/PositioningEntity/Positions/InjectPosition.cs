/*
 * Names where a solution comes from, as a hotel position and a Bottle. The class does not require
 * exactly one of them to be set.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions
{
    [DataContract]
    public class InjectPosition
    {
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
