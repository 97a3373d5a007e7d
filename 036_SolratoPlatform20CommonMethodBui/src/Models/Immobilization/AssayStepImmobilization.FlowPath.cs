using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    /// <summary>
    /// The flow path, step type and flow cell lock of an immobilization step, as the
    /// immobilization wizard (Control.Immobilization) edits them.
    /// </summary>
    public partial class AssayStepImmobilization
    {
        /// <summary>
        /// The flow cells, in order, the step immobilizes on.
        /// </summary>
        public FlowPathValue FlowPathValue { get; set; }

        /// <summary>
        /// Whether the step immobilizes by contact time or aims for a level.
        /// </summary>
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// True while the flow cell choice of the step is locked (GxP).
        /// </summary>
        public bool IsGxPLockedFlowCells { get; set; }

        /// <summary>
        /// Clones the step on another flow path; the alternatives are cloned the same way.
        /// </summary>
        public AssayStepImmobilization Clone(AssayStepCollection assaySteps, List<ChannelSelection> channelSelections, FlowPathValue flowPathValue)
        {
            var cloned = Clone(assaySteps, channelSelections);
            cloned.FlowPathValue = flowPathValue;
            cloned.AssayStepImmobilizationAlternatives = AssayStepImmobilizationAlternatives
                .ConvertAll(x => x.Clone(assaySteps, channelSelections, flowPathValue));
            return cloned;
        }
    }
}
