using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
  /// <summary>
  /// Class EnhancementCommand.
  /// </summary>
  [DataContract]
  public sealed class EnhancementCommand : BaseCommand
  {
    /// <summary>
    /// Gets or sets a value indicating whether this instance is solution variable.
    /// </summary>
    /// <value><c>true</c> if this instance is solution variable; otherwise, <c>false</c>.</value>

    [DataMember]
    public override bool IsSolutionVariable { get; set; }

    /// <summary>
    /// Gets or sets the name of the solution.
    /// </summary>
    /// <value>The name of the solution.</value>

    [DataMember]
    public override string SolutionName { get; set; }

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
    /// Gets or sets a value indicating whether this instance is concentration variable.
    /// </summary>
    /// <value><c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.</value>

    [DataMember]
    public override bool IsConcentrationVariable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is molecular weight variable.
    /// </summary>
    /// <value><c>true</c> if this instance is molecular weight variable; otherwise, <c>false</c>.</value>

    [DataMember]
    public override bool IsMolecularWeightVariable { get; set; }

    /// <summary>
    /// Gets or sets the concentration.
    /// </summary>
    /// <value>The concentration.</value>

    [DataMember]
    public double? Concentration { get; set; }

    /// <summary>
    /// Gets or sets the molecular weight.
    /// </summary>
    /// <value>The molecular weight.</value>

    [DataMember]
    public double? MolecularWeight { get; set; }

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
    /// Gets or sets a value indicating whether this instance use predip position.
    /// </summary>
    /// <value><c>true</c> if this instance use predip position; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool UsePredipPosition { get; set; }
  }
}
