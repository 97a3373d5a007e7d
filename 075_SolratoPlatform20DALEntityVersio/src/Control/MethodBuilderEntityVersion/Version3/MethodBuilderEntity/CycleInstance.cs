using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    /// <summary>
    /// Represents a CycleInstance.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        /// <value>
        /// The instance id.
        /// </value>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the cycle data row.
        /// </summary>
        /// <value>
        /// The cycle data row.
        /// </value>
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        /// <summary>
        /// Gets or sets the assay step id.
        /// </summary>
        /// <value>
        /// The assay step id.
        /// </value>
        [DataMember]
        public string AssayStepId { get; set; }
    }
}
