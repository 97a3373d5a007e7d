/*
 * Links a numbered cycle instance to its CycleDataRow and to an assay step by string id.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// The contract name differs from the class name. Stored data uses that name, so changing it
    /// breaks reading.
    /// </summary>
    [DataContract(Name="AssayStepCycleRunList")]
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
