using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The assay step implementation being used when immobilization is selected as method type
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// Backing field for FlowCellInUse; member name FlowCellInUse is what files store.
        /// </summary>
        private FlowPathSelection _flowCellInUse;
        /// <summary>
        /// Enum indicating the flow cell to be used in the assay step.
        /// </summary>
        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            get { return _flowCellInUse; }
            set { _flowCellInUse = value; }
        }

        /// <summary>
        /// Indicator for setting the same ligand for complete flow path
        /// </summary>
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }

        /// <summary>
        /// Kind of immobilization step this assay step represents.
        /// </summary>
        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// Alternatives chosen by immobilization step on creation of assay step.
        /// Will be used for example for counting assay steps in method when user adds or deletes alternative assay steps.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }
}
