/*
 * Extends an assay step with a flow path value, a same-ligand-for-all-channels switch, a step type
 * and a list of alternative steps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization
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
        /// Recursive, so each alternative can hold alternatives of its own.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }
}
