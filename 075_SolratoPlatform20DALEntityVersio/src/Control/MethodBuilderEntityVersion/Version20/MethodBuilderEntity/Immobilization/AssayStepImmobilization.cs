/*
 * Immobilization assay step extending AssayStep with a flow path, a same-ligand-for-all-channels
 * flag, a step type and a list of alternative steps of the same class, so alternatives can nest
 * further alternatives.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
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

        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }

}
