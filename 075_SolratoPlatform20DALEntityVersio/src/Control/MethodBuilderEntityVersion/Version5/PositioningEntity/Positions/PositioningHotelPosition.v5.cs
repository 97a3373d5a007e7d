using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions
{
    /// <summary>
    /// Class that represents the position of a vial in the hotel.
    /// </summary>
    [DataContract]
    public class HotelPosition
    {
        /// <summary>
        /// Gets or sets the tray index position.
        /// </summary>
        [DataMember]
        public int TrayIndex { get; set; }

        /// <summary>
        /// Gets or sets the row rack index position.
        /// </summary>
        [DataMember]
        public int RackIndex { get; set; }

        /// <summary>
        /// Gets or sets the position of the vial.
        /// </summary>
        [DataMember]
        public VialPosition Position { get; set; }
    }
}
