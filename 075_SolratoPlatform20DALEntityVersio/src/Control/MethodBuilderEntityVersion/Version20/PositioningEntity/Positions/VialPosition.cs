namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Position on sub rack
    /// </summary>
    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// Gets or sets the row number. Numbering starts at 1
        /// </summary>
        /// <value>The row.</value>
        [DataMember]
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column number. Numbering starts at 1
        /// </summary>
        /// <value>The column.</value>
        [DataMember]
        public int Column { get; set; }
    }
}
