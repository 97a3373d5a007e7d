/*
 * Contract for paging through the method templates of a folder, sorted by a DAL column and
 * restricted by service mode and a set of instrument types; implemented by RunMethodReader.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IRunMethodReader
    {
        PagedList<RunMethodBrowseData> GetPagedMethodTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, IEnumerable<InstrumentType> selectedInstrumentTypes);
    }
}
