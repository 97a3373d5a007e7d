namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The inject position.
    /// </summary>
    [DataContract]
    public class InjectPosition
    {
        /// <summary>
        /// Gets or sets the hotel position.
        /// </summary>
        /// <value>The hotel position.</value>
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        /// <summary>
        /// Gets or sets the bottle.
        /// </summary>
        /// <value>The bottle.</value>
        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
