/*
 * Couples an immobilization checkpoint's data provider with the action that starts the checkpoint.
 * Reads and saves go to the provider, and Start only calls Invoke on the start action and returns
 * its InstrumentActivityState.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersImmobilizationCheckpoint
    {
        /// <summary>
        /// The provider is read on every access, so this reflects its current checkpoint rather
        /// than a value captured at construction.
        /// </summary>
        public ImmobilizationCheckpoint ImmobilizationCheckpoint => _immobilizationCheckpointDataProvider.ImmobilizationCheckpoint;

        private readonly IImmobilizationCheckpointDataProvider _immobilizationCheckpointDataProvider;
        private readonly InstrumentActionParametersImmobilizationCheckpointStartAction _startAction;

        public InstrumentActivityParametersImmobilizationCheckpoint(IImmobilizationCheckpointDataProvider immobilizationCheckpointDataProvider, InstrumentActionParametersImmobilizationCheckpointStartAction startAction)
        {
            _immobilizationCheckpointDataProvider = immobilizationCheckpointDataProvider;
            _startAction = startAction;
        }

        public void Save(Chip currentChip)
        {
            _immobilizationCheckpointDataProvider.Save(currentChip);
        }

        public InstrumentActivityState Start()
        {
            return _startAction.Invoke();
        }
    }
}
