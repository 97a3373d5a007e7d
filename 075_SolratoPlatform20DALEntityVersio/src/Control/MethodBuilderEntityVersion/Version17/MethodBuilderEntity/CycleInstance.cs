/*
 * Identifies one run of a cycle by its instance number, the data row it uses and a string id of
 * its assay step. It is written under the contract name AssayStepCycleRunList.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        #region Properties
        [DataMember]
        public int InstanceId { get; set; }

        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        [DataMember]
        public string AssayStepId { get; set; }

        #endregion
    }
}
