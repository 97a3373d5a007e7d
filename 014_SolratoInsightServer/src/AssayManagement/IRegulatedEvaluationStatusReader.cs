/*
 * Contract for reading the ArtifactStatus of a single browse-data item.
 */
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;

namespace Solrato.Insight.Server.AssayManagement
{
    public interface IRegulatedEvaluationStatusReader
    {
        ArtifactStatus ArtifactStatus(IBrowseDataItemDal browseDataItem);
    }
}
