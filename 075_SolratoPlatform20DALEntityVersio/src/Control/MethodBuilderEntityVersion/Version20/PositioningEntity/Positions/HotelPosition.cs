namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Hotel position
    /// </summary>
    [DataContract]
    public class HotelPosition
    {
        /// <summary>
        /// Gets or sets index of the tray.
        /// </summary>
        /// <value>The index of the tray.</value>
        [DataMember]
        public int TrayIndex { get; set; }

        /// <summary>
        /// Gets or sets index of the rack.
        /// </summary>
        /// <value>The index of the rack.</value>
        [DataMember]
        public int RackIndex { get; set; }

        /// <summary>
        /// Gets or sets the vial position.
        /// </summary>
        /// <value>The vial position.</value>
        [DataMember]
        public VialPosition Position { get; set; }
    }
}
