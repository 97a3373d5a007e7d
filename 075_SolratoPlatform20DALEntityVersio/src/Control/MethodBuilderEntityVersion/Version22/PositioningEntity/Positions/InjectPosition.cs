/*
 * Gives an injection source as a hotel position and a Bottle; both are independent nullable
 * references, and nothing here requires exactly one.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions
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
