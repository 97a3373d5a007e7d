/*
 * Builds a snapshot of the simulator's chip: one spot record per channel and flow cell pair,
 * holding the ligand's molecular weight and immobilization level.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.Simulator;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class SimulatorChipSpotInfo
    {
        public int FlowChannel { get; private set; }
        public int FlowCell { get; private set; }
        public double MolecularWeight { get; private set; }
        public double ImmobilizationLevel { get; private set; }

        public SimulatorChipSpotInfo(int flowChannel, int flowCell, double mw, double immobilizationLevel)
        {
            FlowChannel = flowChannel;
            FlowCell = flowCell;
            MolecularWeight = mw;
            ImmobilizationLevel = immobilizationLevel;
        }
    }

    public class SimulatorUpdateChipInfoEventArgs : MethodBaseEventArgs
    {
        private readonly List<SimulatorChipSpotInfo> _chipSpots;

        public IEnumerable<SimulatorChipSpotInfo> ChipSpots => _chipSpots;

        /// <summary>
        /// Channels run from 1 to MaxChannels inclusive, and flow cells from 1 up to but not
        /// including MaxFlowcells. For example, 2 channels with MaxFlowcells 4 give 6 spots.
        /// </summary>
        internal SimulatorUpdateChipInfoEventArgs(SimulatorLigands ligands)
        {
            _chipSpots = new List<SimulatorChipSpotInfo>();
            for (var channel = 1; channel <= ligands.MaxChannels; channel++)
            {
                for (var flowCell = 1; flowCell < ligands.MaxFlowcells; flowCell++)
                {
                    var ligand = ligands.GetLigand(channel, flowCell);
                    // A null ligand level is recorded as 0 through GetValueOrDefault.
                    _chipSpots.Add(new SimulatorChipSpotInfo(channel, flowCell, ligand.NonzeroMw, ligand.LigandLevel.GetValueOrDefault()));
                }
            }
        }
    }
}
