/*
 * Holds a HotelPosition and a Bottle as one position value, which the command channel data classes
 * use as SolutionPosition.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions
{
    [DataContract(Name = "InjectPosition")]
    public class InjectPosition
    {
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
