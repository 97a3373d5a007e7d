/*
 * Identifies one cycle instance by InstanceId and AssayStepId and links it to a CycleDataRow. The
 * contract is stored as AssayStepCycleRunList, so renaming the class leaves stored data
 * compatible.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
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
