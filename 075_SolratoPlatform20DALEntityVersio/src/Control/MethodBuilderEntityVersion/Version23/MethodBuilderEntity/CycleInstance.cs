/*
 * Identifies one cycle run by instance id and assay step id, and holds its CycleDataRow. The
 * contract is named AssayStepCycleRunList, so stored data knows it by that name rather than
 * CycleInstance.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        [DataMember]
        public Int32 InstanceId { get; set; }
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }
        [DataMember]
        public string AssayStepId { get; set; }
    }
}
