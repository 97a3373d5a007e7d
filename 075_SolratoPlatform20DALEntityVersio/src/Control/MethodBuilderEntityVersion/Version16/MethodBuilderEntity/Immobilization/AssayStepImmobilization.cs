/*
 * An assay step for immobilization that adds a flow path, a same-ligand-for-all-channels flag, a
 * step type and a list of alternative steps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }

        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// Each alternative is a full AssayStepImmobilization, so alternatives can hold
        /// alternatives of their own.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }
}
