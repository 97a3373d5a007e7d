/*
 * Caches one checkpoint data provider per queued request id, so all views of the same request
 * share one checkpoint and one persistence service. The first request for an id creates the
 * provider and with it a new checkpoint; later calls return the cached provider. Remove disposes
 * the provider and forgets the id.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public class InstrumentActionDataProvider
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly Dictionary<System.Guid, IImmobilizationCheckpointDataProvider> _immobilizationCheckpointMap;

        public InstrumentActionDataProvider(IServiceFactory serviceFactory)
        {
            _serviceFactory = serviceFactory;
            _immobilizationCheckpointMap = new Dictionary<System.Guid, IImmobilizationCheckpointDataProvider>();
        }

        public IImmobilizationCheckpointDataProvider GetImmobilizationCheckpointDataProvider(System.Guid requestId, int maxChannels, int maxFlowCellsPerChannel)
        {
            // A cached provider keeps its original dimensions; counts passed on later calls are
            // ignored.
            if (_immobilizationCheckpointMap.TryGetValue(requestId, out IImmobilizationCheckpointDataProvider dataProvider))
            {
                return dataProvider;
            }
            dataProvider = new ImmobilizationCheckpointDataProvider(_serviceFactory, maxChannels, maxFlowCellsPerChannel);
            _immobilizationCheckpointMap.Add(requestId, dataProvider);
            return dataProvider;
        }

        public void Remove(System.Guid requestId)
        {
            // Removing an unknown id does nothing.
            if (!_immobilizationCheckpointMap.TryGetValue(requestId, out IImmobilizationCheckpointDataProvider dataProvider))
            {
                return;
            }
            // The provider is disposed before the id is dropped, so its service is released even
            // though the dictionary no longer holds it.
            dataProvider.Dispose();
            _immobilizationCheckpointMap.Remove(requestId);
        }
    }
}
