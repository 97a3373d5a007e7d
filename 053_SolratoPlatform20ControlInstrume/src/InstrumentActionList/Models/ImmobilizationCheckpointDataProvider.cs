/*
 * Owns one immobilization checkpoint and the service that persists it. The constructor creates a
 * default checkpoint sized by channel and flow-cell counts and registers it with the service at
 * once. Save stamps the current chip onto the checkpoint and saves through the service. Dispose
 * releases the service and drops the checkpoint, so Save must not be called after Dispose.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public sealed class ImmobilizationCheckpointDataProvider: IImmobilizationCheckpointDataProvider, IDisposable
    {
        public ImmobilizationCheckpoint ImmobilizationCheckpoint { get; private set; }
        private IImmobilizationCheckpointService _immobilizationCheckpointService;

        public ImmobilizationCheckpointDataProvider(IServiceFactory serviceFactory, int maxChannels, int maxFlowCellsPerChannel)
        {
            _immobilizationCheckpointService = serviceFactory.CreateImmobilizationCheckpointService();
            ImmobilizationCheckpoint = ImmobilizationCheckpointFactory.CreateDefault(maxChannels, maxFlowCellsPerChannel);
            _immobilizationCheckpointService.Add(ImmobilizationCheckpoint);
        }

        public void Save(Chip currentChip)
        {
            // A null chip clears both the chip id and the chip version before saving.
            ImmobilizationCheckpoint.ExternalChipId = currentChip?.ChipId;
            ImmobilizationCheckpoint.ExternalChipVersion = currentChip?.ChipVersion;
            _immobilizationCheckpointService.Save();
        }

        public void Dispose()
        {
            _immobilizationCheckpointService?.Dispose();
            _immobilizationCheckpointService = null;
            ImmobilizationCheckpoint = null;
        }
    }
}
