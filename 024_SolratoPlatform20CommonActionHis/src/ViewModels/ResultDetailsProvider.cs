/*
 * Builds ResultDetails for a run by loading its immobilization checkpoint through a service taken
 * from the injected factory. Only the ImmobilizationCheckpoint run type produces a result. An
 * empty id or any other run type returns null, so callers must handle null.
 */
using System;
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public class ResultDetailsProvider : IResultDetailsProvider
    {
        private readonly IServiceFactory _serviceFactory;

        public ResultDetailsProvider(IServiceFactory serviceFactory)
        {
            _serviceFactory = serviceFactory;
        }

        public ResultDetails GetResultDetails(Guid externalId, RunTypeEnumeration runType)
        {
            // An empty Guid means there is no linked result, so the service lookup is skipped
            // entirely.
            if (externalId.Equals(Guid.Empty))
            {
                return null;
            }

            if (runType == RunTypeEnumeration.ImmobilizationCheckpoint)
            {
                var checkpoint = GetImmobilizationCheckpoint(externalId);

                // A missing checkpoint still yields a ResultDetails with the None display
                // name and null details, so callers get text either way.
                var checkpointResult =
                    ImmobilizationCheckpointResultDisplayNames.GetDisplayName(checkpoint?.Result ??
                                                                              ImmobilizationCheckpointResult
                                                                                  .None);
                // The details view model exists only when a checkpoint was found. Otherwise
                // Details is null while Text is still set.
                var details =
                    checkpoint != null ? new ImmobilizationCheckpointResultViewModel(checkpoint) : null;
                return new ResultDetails(checkpointResult, details);
            }

            return null;
        }

        private ImmobilizationCheckpoint GetImmobilizationCheckpoint(Guid externalId)
        {
            // A fresh service is created for each lookup and disposed when the using block ends.
            // The loaded checkpoint is returned after disposal.
            using (var servicefactory = _serviceFactory.CreateImmobilizationCheckpointService())
            {
                return servicefactory.GetImmobilizationCheckpoint(externalId);
            }
        }
    }
}
