/*
 * Identifies one cycle instance by id, with its cycle data row and the id of its assay step.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Stored under the contract name AssayStepCycleRunList, so stored data uses that name, not
    /// CycleInstance.
    /// </summary>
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
