/*
 * Contract for a paged search whose criteria live in the settable SearchPredicates property, which
 * an implementation reads on each GetPagedSearchResults call.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers
{
    public interface ISearchReader
    {
        SearchPredicates SearchPredicates { get; set; }

        PagedList<IBrowseDataItem> GetPagedSearchResults(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder);
    }
}
