using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
  /// <summary>
  /// Class SingleCycleKineticsCommand.
  /// </summary>
  [DataContract]
  public sealed class SingleCycleKineticsCommand : BaseCommand
  {
    /// <summary>
    /// Gets or sets the concentrations per cycle.
    /// </summary>
    /// <value>The concentrations per cycle.</value>
    [DataMember]
    public int ConcentrationsPerCycle { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is solution variable.
    /// </summary>
    /// <value><c>true</c> if this instance is solution variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsSolutionVariable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is molecular weight variable.
    /// </summary>
    /// <value><c>true</c> if this instance is molecular weight variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsMolecularWeightVariable { get; set; }

    /// <summary>
    /// Gets or sets the molecular weight.
    /// </summary>
    /// <value>The molecular weight.</value>
    [DataMember]
    public double? MolecularWeight { get; set; }

    /// <summary>
    /// Gets or sets the name of the solution.
    /// </summary>
    /// <value>The name of the solution.</value>
    [DataMember]
    public override string SolutionName { get; set; }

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
    /// Gets or sets the dissociation time.
    /// </summary>
    /// <value>The dissociation time.</value>
    [DataMember]
    public override int DissociationTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is dissociation time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is dissociation time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public override bool IsDissociationTimeVariable { get; set; }
  }
}
