/*
 * Reads published procedures through the current AssayManagerService. Lookups by id and the active
 * folder listing are mapped to PublishedProcedureBrowseData, while the full folder listing keeps
 * the DAL PublishedProcedure entities and, before returning them, has a
 * PublishedProcedureVersionStatusService set the status of every published version on the page.
 * The session supplies the connection string and user name for that extra service.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class ProcedureReader : IProcedureReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;
        /// <summary>
        /// Used only to open the version status service; the other queries do not need it.
        /// </summary>
        private readonly SolratoSessionInfo _session;

        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal ProcedureReader(ServiceInstanceHandler serviceInstanceHandler, SolratoSessionInfo session)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
            _session = session;
        }

        public IEnumerable<PublishedProcedureBrowseData> GetPublishedProcedures(IEnumerable<Guid> publishedProcedureIds)
        {
            var procedures = Service.ProcedureReader.GetPublishedProcedures(publishedProcedureIds);
            // Mapping is deferred until the caller enumerates the result.
            return procedures.Select(BrowseDataMapper.CreatePublishedProcedureBrowseData);
        }

        public PagedList<PublishedProcedureBrowseData> GetPagedActivePublishedProcedureByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return BrowseDataMapper.MapToPublishedProcedureBrowseDataFromDalData(Service.ProcedureReader.GetPagedActivePublishedProceduresByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder));
        }

        /// <summary>
        /// Returns the same page object the service produced, after its items have been updated in
        /// place.
        /// </summary>
        public PagedList<DAL.Entity.Models.PublishedProcedure> GetPagedPublishedProcedureByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            var bindingList = Service.ProcedureReader.GetPagedPublishedProceduresByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            SetPublishedVersionStatus(bindingList);
            return bindingList;
        }

        private void SetPublishedVersionStatus(PagedList<DAL.Entity.Models.PublishedProcedure> publishedProcedures)
        {
            // One status service is opened per page and disposed by the using block once all items
            // are processed, even if one of them throws.
            using (var publishedProcedureVersionStatusService = new PublishedProcedureVersionStatusService(_session.Database.ConnectionString, _session.User.Username))
            {
                foreach (var publishedProcedure in publishedProcedures.Items)
                {
                    publishedProcedureVersionStatusService.SetPublishedVersionStatus(publishedProcedure.PublishedVersions);
                }
            }
        }
    }
}
