/*
 * Sealed immobilization inject command that overrides the inherited flow rate, contact time,
 * solution and variable flags as serialized auto-properties and adds BaselineReportPoint.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
{
  [DataContract]
  public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
  {
    /// <summary>
    /// Each override carries its own DataMember, so these values are part of this type's contract.
    /// </summary>
    [DataMember]
    public override int FlowRate { get; set; }

    [DataMember]
    public override int ContactTime { get; set; }

    [DataMember]
    public override string SolutionName { get; set; }

    [DataMember]
    public override bool IsMix { get; set; }

    [DataMember]
    public override bool IsSolutionVariable { get; set; }

    [DataMember]
    public override bool IsMolecularWeightVariable { get; set; }

    [DataMember]
    public bool BaselineReportPoint { get; set; }
  }
}
