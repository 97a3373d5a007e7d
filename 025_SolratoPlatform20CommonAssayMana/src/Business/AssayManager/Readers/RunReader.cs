/*
 * Reads runs through the current AssayManagerService and maps them to RunBrowseData, either one
 * run by id or one page of a folder's runs. Unlike the paged evaluation queries, no artifact
 * status is set.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class RunReader : IRunReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;

        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal RunReader(ServiceInstanceHandler serviceInstanceHandler)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
        }

        public virtual RunBrowseData GetRun(Guid runId)
        {
            // A null run from the service becomes a null result instead of reaching the mapper.
            var run = Service.RunReader.GetRun(runId);

            return run != null ? BrowseDataMapper.CreateRunBrowseData(run) : null;
        }

        public virtual PagedList<RunBrowseData> GetPagedRunsByFolderIdService(Guid selectedFolderId, int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsMode gxPItemsMode)
        {

            // The GxP mode is converted to GxPItemsModeDal by MapByName before the query is sent.
            return BrowseDataMapper.MapToRunBrowseDataFromDalData(Service.RunReader.GetPagedRunsByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, gxPItemsMode.MapByName<GxPItemsModeDal>()));
        }
    }
}
