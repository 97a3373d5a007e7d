using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions
{
    /// <summary>
    /// Represents a position for injecting the needle from an hotel to a bottle.
    /// </summary>
    [DataContract]
    public class InjectPosition
    {
        /// <summary>
        /// Gets or sets the origin position.
        /// </summary>
        /// <value>
        /// The origin position.
        /// </value>
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        /// <summary>
        /// Gets or sets the destination position.
        /// </summary>
        /// <value>
        /// The destination position.
        /// </value>
        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
