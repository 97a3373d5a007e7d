using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Assay step with the flow path and immobilization settings.
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// Flow path of flow cells in the order is should be used and the channel of each flow cell
        /// </summary>
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        /// <summary>
        /// LigandTestInjectCommand need this info
        /// True if all commands has same solutionName
        /// </summary>
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }

        /// <summary>
        /// Also read by each alternative, which is an AssayStepImmobilization too.
        /// </summary>
        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// Alternative assaysteps for alternative paths.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }
}
