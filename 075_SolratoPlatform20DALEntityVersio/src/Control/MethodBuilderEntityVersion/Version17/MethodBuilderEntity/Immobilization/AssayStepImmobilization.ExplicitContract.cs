/*
 * Assay step contract for immobilization, adding a flow path value, a same-ligand-for-all-channels
 * flag and a step type to AssayStep.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"AssayStepImmobilization")]
    public class AssayStepImmobilization : AssayStep
    {
        [DataMember(IsRequired = false)]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember(IsRequired = false)]
        public bool SetSameLigandForAllChannels { get; set; }

        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// Holds alternative steps of this same type, so the structure can nest to any depth; null
        /// when the data omits it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }
}
