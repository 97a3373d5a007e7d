namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The hotel position.
    /// </summary>
    [DataContract]
    public class HotelPosition
    {
        /// <summary>
        /// Gets or sets the index identifier 
        /// (simply, since you can't count on the name of the tray in this class).
        /// </summary>
        /// <value>The index identifier.</value>
        [DataMember]
        public int TrayIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of rack.
        /// </summary>
        /// <value>The index of rack.</value>
        [DataMember]
        public int RackIndex { get; set; }

        /// <summary>
        /// The position of the vial on the tray
        /// </summary>
        /// <value>The position</value>
        [DataMember]
        public VialPosition Position { get;set; }
    }
}
