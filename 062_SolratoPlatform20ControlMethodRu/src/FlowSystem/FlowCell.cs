namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Flow cell, it is one of the addressing levels in the flow system.
    /// </summary>
    public class FlowCell
    {
        /// <summary>
        /// Gets flow cell number (greater or equal to 1).
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Flow path keys ignore case. A path must match the registered text exactly, for example
        /// "1,3" does not match "1, 3".
        /// </summary>
        private Dictionary<string, IFlowCellVolumeOffset> _flowPathVolumeOffsetMap = new Dictionary<string, IFlowCellVolumeOffset>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of <see cref="FlowCell"/>.
        /// </summary>
        /// <param name="flowCellNumber">Flow cell number</param>
        public FlowCell(int flowCellNumber)
        {
            Number = flowCellNumber;
        }

        /// <summary>
        /// Returns the volume offset at a flow cell for a specific flow path and flow rate.
        /// </summary>
        /// <param name="theFlowPath">Flow path.</param>
        /// <param name="flow">Flow rate.</param>
        /// <returns>Dead volume in microliters.</returns>
        public double GetFlowPathVolumeOffset(string theFlowPath, float flow)
        {
            // A flow rate within 0.0001 of zero counts as no flow, so the offset is 0.
            if (Math.Abs(flow - 0.0F) <= 0.0001F)
            {
                return 0;
            }

            if (_flowPathVolumeOffsetMap.TryGetValue(theFlowPath, out var handler))
            {
                return handler.GetVolumeOffset(flow);
            }
            // A flow path with no registered handler has no dead volume.
            return 0;
        }

        /// <summary>
        /// Registers a callback handler which will be called each time dead volume 
        /// is requested for the specified flow path.
        /// </summary>
        /// <param name="theFlowPath">Flow path to be matched against dead volume query.</param>
        /// <param name="volumeOffset">Custom method to calculate dead volume.</param>
        internal void SetFlowPathVolumeOffset(string theFlowPath, IFlowCellVolumeOffset volumeOffset)
        {
            _flowPathVolumeOffsetMap[theFlowPath] = volumeOffset;
        }
    }
}
