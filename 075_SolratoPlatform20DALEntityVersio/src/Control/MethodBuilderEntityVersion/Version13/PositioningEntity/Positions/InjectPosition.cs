using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity.Positions
{
  /// <summary>
  /// Class InjectPosition.
  /// </summary>
  [DataContract]
  public class InjectPosition
  {
    /// <summary>
    /// Gets or sets the position.
    /// </summary>
    /// <value>The position.</value>
    [DataMember]
    public HotelPosition HotelPosition { get; set; }

    /// <summary>
    /// Gets or sets the bottle.
    /// </summary>
    /// <value>The bottle.</value>
    [DataMember]
    public Bottle Bottle { get; set; }
  }
}
