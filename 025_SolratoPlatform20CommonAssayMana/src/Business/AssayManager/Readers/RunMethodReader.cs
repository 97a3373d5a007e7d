/*
 * Lists method templates of a folder page by page by forwarding to the current
 * AssayManagerService's RunMethodReader and mapping the result to RunMethodBrowseData.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public class RunMethodReader : IRunMethodReader
    {
        private readonly ServiceInstanceHandler _serviceInstanceHandler;

        /// <summary>
        /// Looked up through the handler on every call, so a service replaced by a reset is used
        /// from the next query.
        /// </summary>
        private AssayManagerService Service => _serviceInstanceHandler.AssayManagerService;

        internal RunMethodReader(ServiceInstanceHandler serviceInstanceHandler)
        {
            _serviceInstanceHandler = serviceInstanceHandler;
        }

        /// <summary>
        /// All filter arguments, including the instrument type sequence, go to the service
        /// unchanged; being virtual, the method can be overridden by a subclass.
        /// </summary>
        public virtual PagedList<RunMethodBrowseData> GetPagedMethodTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, IEnumerable<InstrumentType> selectedInstrumentTypes)
        {
            return BrowseDataMapper.MapToRunMethodBrowseDataFromDalData(Service.RunMethodReader.GetPagedMethodTemplateByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, selectedInstrumentTypes));
        }

    }
}
