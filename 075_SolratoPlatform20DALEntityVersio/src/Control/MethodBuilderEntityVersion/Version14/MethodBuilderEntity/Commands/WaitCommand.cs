using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
  /// <summary>
  /// Class WaitCommand.
  /// </summary>
  [DataContract]
  public sealed class WaitCommand : BaseCommand
  {
    /// <summary>
    /// Gets or sets a value indicating whether this instance is wait time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is wait time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsWaitTimeVariable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is flow rate enable.
    /// </summary>
    /// <value><c>true</c> if this instance is flow rate enable; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool IsFlowRateEnabled { get; set; }
  }
}
