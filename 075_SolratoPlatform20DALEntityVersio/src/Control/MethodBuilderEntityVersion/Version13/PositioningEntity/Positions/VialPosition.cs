using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity.Positions
{
  /// <summary>
  /// Class VialPosition.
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
