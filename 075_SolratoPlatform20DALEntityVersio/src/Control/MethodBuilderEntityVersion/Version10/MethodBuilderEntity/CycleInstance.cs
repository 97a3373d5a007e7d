using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    /// <summary>
    /// One instance (screen) 
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        /// <summary>
        /// Gets or sets the instance id.
        /// empty if cycle instance is not used.
        /// The instance id is unique for all cycles/cycle instances (within the current method).
        /// </summary>
        /// <value>The instance id.</value>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the cycle data.
        /// Row for the cycle in the screen.
        /// </summary>
        /// <value>The cycle data.</value>
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        /// <summary>Gets or sets the assay step id.</summary>
        /// <value>The assay step id.</value>
        [DataMember]
        public string AssayStepId { get; set; }
    }
}
