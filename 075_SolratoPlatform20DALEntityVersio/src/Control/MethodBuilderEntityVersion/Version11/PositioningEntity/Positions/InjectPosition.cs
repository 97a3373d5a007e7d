/*
 * Serializable source of an injected solution, holding a HotelPosition and a Bottle; the command
 * channel data types use it as their SolutionPosition.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    [DataContract]
    public class InjectPosition
    {
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
