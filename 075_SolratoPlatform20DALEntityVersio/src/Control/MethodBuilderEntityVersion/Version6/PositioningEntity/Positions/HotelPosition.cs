/*
 * Serializable location made of a tray index, a rack index and a row and column VialPosition.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions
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
