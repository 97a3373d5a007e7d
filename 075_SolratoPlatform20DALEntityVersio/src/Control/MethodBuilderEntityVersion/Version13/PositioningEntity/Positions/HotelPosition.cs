using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity.Positions
{
  /// <summary>
  /// Class HotelPosition.
  /// </summary>
  [DataContract]
  public class HotelPosition
  {
    /// <summary>
    /// Gets or sets the index of the tray.
    /// </summary>
    /// <value>The index of the tray.</value>
    [DataMember]
    public int TrayIndex { get; set; }

    /// <summary>
    /// Gets or sets the index of the rack.
    /// </summary>
    /// <value>The index of the rack.</value>
    [DataMember]
    public int RackIndex { get; set; }

    /// <summary>
    /// Gets or sets the vial position.
    /// </summary>
    /// <value>The position.</value>
    [DataMember]
    public VialPosition Position { get; set; }
  }
}
