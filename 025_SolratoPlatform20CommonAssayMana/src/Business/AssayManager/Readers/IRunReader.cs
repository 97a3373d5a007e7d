/*
 * Contract for reading runs as browse data: one run by id, or one sorted page of a folder's runs
 * filtered by service mode and GxP mode. RunReader implements it.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IRunReader
    {
        RunBrowseData GetRun(Guid runId);

        PagedList<RunBrowseData> GetPagedRunsByFolderIdService(Guid selectedFolderId, int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode,
            GxPItemsMode gxPItemsMode);
    }
}
