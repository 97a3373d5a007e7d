using System.Runtime.Serialization;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for cycle instance.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        /// <summary>
        /// Gets or sets cycle instance ID.
        /// </summary>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// Gets or sets cycle data row.
        /// </summary>
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        /// <summary>
        /// Gets or sets assay step ID.
        /// </summary>
        [DataMember]
        public string AssayStepId { get; set; }
    }//class CycleInstance
}
