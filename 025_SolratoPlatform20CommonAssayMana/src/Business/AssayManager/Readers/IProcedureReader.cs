/*
 * Contract for reading published procedures: a set by ids and two paged folder listings. The
 * active listing returns mapped browse data, while the other returns DAL PublishedProcedure
 * entities, which ProcedureReader returns with their published version status filled in.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IProcedureReader
    {
        IEnumerable<PublishedProcedureBrowseData> GetPublishedProcedures(IEnumerable<Guid> publishedProcedureIds);

        PagedList<PublishedProcedureBrowseData> GetPagedActivePublishedProcedureByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder);
        PagedList<PublishedProcedure> GetPagedPublishedProcedureByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder);
    }
}
