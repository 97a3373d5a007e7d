/*
 * Records one run of a cycle step: its instance number, the assay step id and the CycleDataRow
 * whose contents it uses, stored under the contract name AssayStepCycleRunList.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        [DataMember] public int InstanceId { get; set; }
        [DataMember] public CycleDataRow CycleDataRow { get; set; }
        [DataMember] public string AssayStepId { get; set; }
    }
}
