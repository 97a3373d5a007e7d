using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions
{
    /// <summary>
    /// Response object representing a position in the hotel storage 
    /// </summary>
    [DataContract]
    public class HotelPosition
    {
        /// <summary>
        /// The index for the tray
        /// </summary>
        [DataMember] 
        public int TrayIndex { get; set; }

        /// <summary>
        /// The index for the rack in the tray
        /// </summary>
        [DataMember]
        public int RackIndex { get; set; }

        /// <summary>
        /// The position inside the rack
        /// </summary>
        [DataMember]
        public VialPosition Position { get; set; }
    }
}
