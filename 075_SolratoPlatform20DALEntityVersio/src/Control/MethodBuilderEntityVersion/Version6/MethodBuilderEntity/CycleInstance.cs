/*
 * Identifies one run of a CycleDataRow by InstanceId and assay step id, and is serialized under
 * the contract name AssayStepCycleRunList.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  [DataContract(Name = "AssayStepCycleRunList")]
  public class CycleInstance
  {
    [DataMember]
    public int InstanceId { get; set; }

    [DataMember]
    public CycleDataRow CycleDataRow { get; set; }

    [DataMember]
    public string AssayStepId { get; set; }
  }
}
