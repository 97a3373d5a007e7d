using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity
{
  /// <summary>
  /// Class EmptyPositioningVial.
  /// </summary>
  [DataContract]
  public class EmptyPositioningVial : PositioningVial
  {

  }
}
