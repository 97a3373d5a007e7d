/*
 * One cycle instance of an assay step, identified by InstanceId and AssayStepId. In serialized
 * data the contract name AssayStepCycleRunList appears instead of the class name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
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
