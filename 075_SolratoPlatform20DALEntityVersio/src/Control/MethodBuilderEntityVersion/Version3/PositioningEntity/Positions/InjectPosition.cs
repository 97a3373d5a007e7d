/*
 * Combines a hotel position with a Bottle to locate an injection source; nothing here checks which
 * one is set.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions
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
