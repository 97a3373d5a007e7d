/*
 * Holds a spot's flow cell and flow channel plus the number of distinct channels and cells on its
 * chip, which the color providers use. A channel count above one selects the multi-channel color
 * path.
 */
using System.Linq;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public class SpotModel
    {
        private readonly int _ifcFlowChannelCount;
        private readonly int _ifcFlowCellCount;
        public string Name { get; set; }
        public int SpotNumber { get; set; }
        public int FlowCell { get; }
        public int FlowChannel { get; }
        public int FlowCellCount
        {
            get { return _ifcFlowCellCount; }
        }
        public int FlowChannelCount
        {
            get { return _ifcFlowChannelCount; }
        }

        public SpotModel(DAL.Entity.Models.Spot spot)
        {
            Name = spot.Name;
            SpotNumber = spot.SpotNumber;
            FlowCell = spot.FlowCell;
            FlowChannel = spot.FlowChannel;
            // Counts distinct values across every spot on the same Ifc; for example, spots on
            // channels 1 to 8 in cells 1 and 2 give 8 channels and 2 cells.
            _ifcFlowChannelCount = spot.Ifc.Spots.Select(s => s.FlowChannel).Distinct().Count();
            _ifcFlowCellCount = spot.Ifc.Spots.Select(s => s.FlowCell).Distinct().Count();
            // Fall back to one flow cell.
            if (_ifcFlowCellCount <= 0)
            {
                // Only the cell count is clamped; a channel count of zero simply routes to the
                // one-channel color path.
                _ifcFlowCellCount = 1;
            }
        }

        /// <summary>
        /// Takes the channel first and the cell second, and assumes 8 channels and 2 cells, so such
        /// spots always use the multi-channel color path.
        /// </summary>
        public SpotModel(int flowChannel, int flowCell) : this(flowChannel, flowCell, 8, 2)
        {
        }

        /// <summary>
        /// Counts are stored unchecked; flowCellCount must be positive when flowChannelCount
        /// exceeds one, because it serves as a modulus in the color index.
        /// </summary>
        public SpotModel(int flowChannel, int flowCell, int flowChannelCount, int flowCellCount)
        {
            FlowChannel = flowChannel;
            FlowCell = flowCell;
            _ifcFlowCellCount = flowCellCount;
            _ifcFlowChannelCount = flowChannelCount;
        }
    }
}
