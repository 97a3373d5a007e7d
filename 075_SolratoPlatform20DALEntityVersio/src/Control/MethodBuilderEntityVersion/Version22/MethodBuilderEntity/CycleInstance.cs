using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CycleDataRow.CycleInstance,
    /// by serializing a the Asssay step cycle run list from Iris.Shim service, which represents the source.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        #region Properties

        /// <summary>
        /// Unique cycle instance id.
        /// <see cref="CycleInstance.InstanceId"/>
        /// </summary>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// Sub data row representing the concrete command and position objects saved into channel, which is resposible for concrete injections.
        /// <see cref="CycleInstance.CycleDataRow"/>
        /// </summary>
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        /// <summary>
        /// Unique id of the assay step. All assay steps have this Id in their <see cref="AssayStep.AssayStepID"/>.
        /// <see cref="CycleInstance.AssayStepId"/>
        /// </summary>
        [DataMember]
        public string AssayStepId { get; set; }

        #endregion

    }
}
