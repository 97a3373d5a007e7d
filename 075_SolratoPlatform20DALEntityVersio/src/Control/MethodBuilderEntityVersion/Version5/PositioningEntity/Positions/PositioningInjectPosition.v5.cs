using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions
{
    /// <summary>
    /// Class that represents a position for a syringe inject on a bottle.
    /// </summary>
    [DataContract]
    public class InjectPosition
    {
        /// <summary>
        /// Gets or sets the hotel position.
        /// </summary>
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        /// <summary>
        /// Gets or sets the bottle.
        /// </summary>
        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
