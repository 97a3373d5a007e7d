using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
  /// <summary>
  /// Class SolventCorrectionClassicCommand.
  /// </summary>
  [DataContract]
  public sealed class SolventCorrectionClassicCommand : BaseCommand
  {
    /// <summary>
    /// Gets or sets the number of solutions per cycle.
    /// </summary>
    /// <value>The number of solutions per cycle.</value>
    [DataMember]
    public int NumberOfSolutionsPerCycle { get; set; }

    /// <summary>
    /// Gets or sets the flow rate.
    /// </summary>
    /// <value>The flow rate.</value>
    [DataMember]
    public override int FlowRate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is flow rate variable.
    /// </summary>
    /// <value><c>true</c> if this instance is flow rate variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsFlowRateVariable { get; set; }

    /// <summary>
    /// Gets or sets the contact time.
    /// </summary>
    /// <value>The contact time.</value>
    [DataMember]
    public override int ContactTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is contact time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsContactTimeVariable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is concentration variable.
    /// </summary>
    /// <value><c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsConcentrationVariable { get { return true; } set { } }
  }
}
