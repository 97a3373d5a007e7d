using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions
{
    /// <summary>
    /// Class that represents the position of a vial within a rack.
    /// </summary>
    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        [DataMember]
        public int Column { get; set; }
    }
}
