/*
 * Reads the signature status of one browse-data item through the artifact signature components,
 * all built over the context passed to the constructor. Only the signature service created there
 * is disposed.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;

namespace Solrato.Insight.Server.AssayManagement
{
    /// <summary>
    /// Wrapper around <see cref="ArtifactSignatureDataProvider"/>
    /// </summary>
    public sealed class RegulatedEvaluationStatusReader : IRegulatedEvaluationStatusReader, IDisposable
    {
        private readonly ArtifactSignatureService _artifactSignatureService;
        private readonly ArtifactSignatureDataProvider _artifactSignatureDataProvider;

        public RegulatedEvaluationStatusReader(DatabaseContext context)
        {
            _artifactSignatureService = new ArtifactSignatureService(context, "");
            _artifactSignatureDataProvider = new ArtifactSignatureDataProvider(new ArtifactSignaturesDataManager(_artifactSignatureService));
        }

        public ArtifactStatus ArtifactStatus(IBrowseDataItemDal browseDataItem)
        {
            // The item is wrapped in a one-entry paged list so the list mapper can convert it, and
            // the first mapped entity is passed to the provider.
            return _artifactSignatureDataProvider.ArtifactStatus(BrowseDataMapper.MapBrowseDataItem(new PagedList<IBrowseDataItemDal> { TotalCount = 1, Entities = { browseDataItem } }).Entities[0]);
        }

        public void Dispose()
        {
            _artifactSignatureService?.Dispose();
        }
    }
}
