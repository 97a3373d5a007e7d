namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The vial position.
    /// </summary>
    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        /// <value>The row.</value>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        [DataMember]
        public int Column { get; set; }
    }
}
