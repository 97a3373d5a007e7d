/*
 * One numbered instance tied to an assay step id and a cycle row; stored data names this type
 * AssayStepCycleRunList.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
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
