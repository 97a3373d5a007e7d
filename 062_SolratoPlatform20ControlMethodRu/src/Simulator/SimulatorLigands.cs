/*
 * Keeps a grid of ligands, one for each channel and flowcell, all created empty at construction.
 * GetLigand checks and converts 1-based numbers. InitializeAnyUninitializedFields fills missing
 * values with defaults and records whether any value had been set explicitly.
 */
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal class SimulatorLigands
    {
        private SimulatorLigand[][] _ligands;

        public int MaxFlowcells { get { return _maxFlowcells; } }
        public int MaxChannels { get { return _maxChannels; } }
        public bool IsDefined { get; private set; }

        public SimulatorLigands(int channels, int flowcells)
        {
            _maxChannels = channels;
            _maxFlowcells = flowcells;
            _ligands = new SimulatorLigand[channels][];
            for (int channel = 0; channel < channels; channel++)
            {
                _ligands[channel] = new SimulatorLigand[flowcells];
                for (int flowcell = 0; flowcell < flowcells; flowcell++)
                {
                    _ligands[channel][flowcell] = new SimulatorLigand();
                }
            }
        }

        /// <summary>
        /// Both numbers are 1-based: (2, 3) maps to _ligands[1][2]. Zero, negative or too large
        /// values throw distinct errors.
        /// </summary>
        public SimulatorLigand GetLigand(int channel, int flowcell)
        {
            if (channel <= 0 || channel > _maxChannels)
            {
                throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramBadLigandChannel));
            }

            if (flowcell <= 0 || flowcell > _maxFlowcells)
            {
                throw new InstrumentErrorException(RunTimeError.Create(MethodRunExitCode.SimulatedSensorgramBadLigandFlowCell));
            }

            return _ligands[channel - 1][flowcell - 1];
        }

        public void InitializeAnyUninitializedFields()
        {
            for (int channel = 0; channel < _maxChannels; channel++)
            {
                for (int flowcell = 0; flowcell < _maxFlowcells; flowcell++)
                {
                    SimulatorLigand lig = _ligands[channel][flowcell];
                    // IsDefined is never reset. After one call every field has a value, so any
                    // later call sets it to true.
                    if (lig.Mw.HasValue || lig.LigandLevel.HasValue) IsDefined = true;
                    if (!lig.Mw.HasValue) lig.Mw = SimulatorLigand.DefaultMw;
                    // Flowcell index 0, which is flowcell 1, defaults to level 0; every other
                    // flowcell defaults to DefaultLigandLevel.
                    if (!lig.LigandLevel.HasValue) lig.LigandLevel = (flowcell == 0) ? 0 : SimulatorLigand.DefaultLigandLevel;
                }
            }
        }

        private readonly int _maxChannels;
        private readonly int _maxFlowcells;
    }
}
