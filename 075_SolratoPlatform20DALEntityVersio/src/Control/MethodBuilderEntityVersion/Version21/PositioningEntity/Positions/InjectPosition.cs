#region using

using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions
{
    /// <summary>
    /// A structure to identify an injection position.
    /// </summary>
    [DataContract]
    public class InjectPosition
    {
        /// <summary>
        /// Gets or sets the cassette position.
        /// </summary>
        /// <value>The cassette position.</value>
        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        /// <summary>
        /// Gets or sets the bottle position.
        /// </summary>
        /// <value>The bottle position.</value>
        [DataMember]
        public Bottle Bottle { get; set; }
    }
}
