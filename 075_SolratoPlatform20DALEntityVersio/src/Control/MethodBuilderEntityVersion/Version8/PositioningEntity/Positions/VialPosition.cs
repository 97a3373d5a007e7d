using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions
{
    /// <summary>
    /// Represents a vial position used for injections on Solrato.
    /// </summary>
    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// Integer value representing the row index in the tray. First entity is one.
        /// </summary>
        [DataMember] 
        public int Row { get; set; }

        /// <summary>
        /// Integer value representing the column index in the tray. First entity is one.
        /// </summary>
        [DataMember] 
        public int Column { get; set; }
    }
}
