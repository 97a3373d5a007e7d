/*
 * Builds sort orders for published procedure queries and exposes a paged lookup of evaluation
 * templates by folder. The sort key is either the procedure's own name or a field of its matching
 * active published version, found per row through a correlated subquery on the supplied version
 * query. Every branch marks the result as no-tracking, so entities read through it are not tracked
 * by the context.
 */
using Solrato.Platform20.BusinessObject.Support;
using Solrato.Platform20.DAL.Data.UnitOfWork;
using Solrato.Platform20.DAL.Data.Service.Authentication;
using System;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Nothing is executed here; the returned query stays deferred, so paging or filtering can
        /// still be composed onto it before it runs.
        /// </summary>
        private static IQueryable<DAL.Entity.Models.PublishedProcedure> SortPublishedProcedures(PagedListSortColumnDal sortColumn, bool ascendingOrder, IQueryable<DAL.Entity.Models.PublishedVersion> queryActivePublishedVersions, IQueryable<DAL.Entity.Models.PublishedProcedure> query)
        {
            IQueryable<DAL.Entity.Models.PublishedProcedure> resultQuery;

            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    resultQuery = ascendingOrder
                        ? query.OrderBy(r => r.Name).AsNoTracking()
                        : query.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
                case PagedListSortColumnDal.EffectiveDate:
                    // For each procedure, FirstOrDefault takes one active version with the same
                    // id; since no order is applied to the version query here, which version wins
                    // when several match depends on how the caller built that query.
                    resultQuery = ascendingOrder
                        ? query.OrderBy(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).EffectiveDate)).AsNoTracking()
                        : query.OrderByDescending(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).EffectiveDate)).AsNoTracking();
                    break;
                case PagedListSortColumnDal.Revision:
                    resultQuery = ascendingOrder
                        ? query.OrderBy(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).VersionNumber)).AsNoTracking()
                        : query.OrderByDescending(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).VersionNumber)).AsNoTracking();
                    break;
                // Sorts on the creator's full name, reached through the chosen version's CreatedBy
                // navigation.
                case PagedListSortColumnDal.CreatedBy:
                    resultQuery = ascendingOrder
                        ? query.OrderBy(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).CreatedBy.FullName)).AsNoTracking()
                        : query.OrderByDescending(r => (queryActivePublishedVersions.FirstOrDefault(v => v.PublishedProcedureId == r.PublishedProcedureId).CreatedBy.FullName)).AsNoTracking();
                    break;
                // Any column not listed above falls back to ordering by name, exactly like the
                // Name case.
                default:
                    resultQuery = ascendingOrder
                        ? query.OrderBy(r => r.Name).AsNoTracking()
                        : query.OrderByDescending(r => r.Name).AsNoTracking();
                    break;
            }

            return resultQuery;
        }
        public PagedList<DAL.Data.Service.BrowseData.EvaluationMethodBrowseDataDal> GetPagedEvaluationTemplateByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Runs the helper inside CatchKnownExceptions, passing every argument through
            // unchanged.
            return ContextExceptionHandling.CatchKnownExceptions<PagedList<DAL.Data.Service.BrowseData.EvaluationMethodBrowseDataDal>>(() => GetPagedEvaluationTemplateByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder));
        }

    }
}
