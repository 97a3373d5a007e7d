/*
 * Contract for listing evaluation method templates of one folder page by page, sorted by a DAL
 * column in the given direction; implemented by EvaluationMethodReader.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface IEvaluationMethodReader
    {
        PagedList<EvaluationMethodBrowseData> GetPagedEvaluationsTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder);
    }
}
