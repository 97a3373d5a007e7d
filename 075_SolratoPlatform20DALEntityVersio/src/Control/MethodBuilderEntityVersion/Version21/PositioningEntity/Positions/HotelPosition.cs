#region using

using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions
{
    /// <summary>
    /// A definition of a HotelPosition.
    /// </summary>
    [DataContract]
    public class HotelPosition
    {
        /// <summary>
        /// Gets or sets the index of the tray or drawer used by this instance.
        /// </summary>
        /// <value>The index of the tray.</value>
        [DataMember]
        public int TrayIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the rack used by this instance.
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
