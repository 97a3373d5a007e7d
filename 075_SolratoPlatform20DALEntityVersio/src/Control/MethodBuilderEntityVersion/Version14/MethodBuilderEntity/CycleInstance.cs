/*
 * Numbered instance tied to an assay step id and a CycleDataRow. It is serialized under the
 * contract name AssayStepCycleRunList, not its class name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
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
