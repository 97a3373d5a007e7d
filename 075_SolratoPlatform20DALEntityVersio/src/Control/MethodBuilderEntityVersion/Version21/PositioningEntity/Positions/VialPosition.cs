#region using

using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions
{
    /// <summary>
    /// A structure to locate a row and column within a plate area.
    /// </summary>
    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// Gets or sets the row (y axis) used by this instance.
        /// </summary>
        /// <value>The row.</value>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column (x axis) used by this instance.
        /// </summary>
        /// <value>The column.</value>
        [DataMember]
        public int Column { get; set; }
    }
}
