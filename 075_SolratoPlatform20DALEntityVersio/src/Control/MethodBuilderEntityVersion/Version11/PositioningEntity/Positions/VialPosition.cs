/*
 * Serializable row and column pair that HotelPosition uses as its Position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    [DataContract]
    public class VialPosition
    {
        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public int Column { get; set; }
    }
}
