/*
 * Reads evaluation templates and evaluations from the data context as pages for browsing one
 * folder. The template method filters by folder, picks a sort key from the requested column and
 * direction, and takes one page. It projects that page into browse records and counts every
 * matching row so the caller can page through them. The evaluation method passes all of its
 * arguments to a helper, wrapped in ContextExceptionHandling.CatchKnownExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Solrato.Common.DataAccessLayer.Entity.Models;
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Data.Service.FolderData;
using Solrato.Platform20.DAL.Entity.Models;
using System.ComponentModel.Composition;
using Solrato.Platform20.DAL.Data.Service;
using LogEventIds = Solrato.Common.Resources.Logging.LogEventIds;
using Solrato.Common.Logging;
using System.Data.Entity;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService: IDisposable
    {
        #region public methods
        /// <summary>
        /// Return Paged list of evaluation Templates by folder Id helper method
        /// </summary>
        /// <returns>Paged list of evaluation Templates</returns>
        public PagedList<EvaluationMethodBrowseDataDal> GetPagedEvaluationTemplateByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            // Only templates whose folder matches selectedFolderId are kept; this unpaged query is
            // reused below for the total count, so it must not be sorted or paged here.
            var baseQuery = _context.EvaluationTemplates
                            .Where(r => r.Folder.FolderId == selectedFolderId)
                            .Include(r=>r.CreatedBySolratoUser).Include(r => r.ModifiedBySolratoUser).Include(r=>r.Folder).Include(r=>r.Version);

            
            // The switch must give every path an ordering before Skip and Take, because LINQ to
            // Entities in Entity Framework 6 rejects Skip on an unordered query.
            IQueryable<EvaluationTemplate> orderedAndPaged;
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.Name) : baseQuery.OrderByDescending(r => r.Name);
                    break;
                case PagedListSortColumnDal.ModifiedDate:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.ModifiedDate) : baseQuery.OrderByDescending(r => r.ModifiedDate);
                    break;
                case PagedListSortColumnDal.Description:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.Description) : baseQuery.OrderByDescending(r => r.Description);
                    break;
                case PagedListSortColumnDal.ModifiedBy:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.ModifiedBySolratoUser.FullName) : baseQuery.OrderByDescending(r => r.ModifiedBySolratoUser.FullName);
                    break;
                case PagedListSortColumnDal.CreatedDate:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.CreatedDate) : baseQuery.OrderByDescending(r => r.CreatedDate);
                    break;
                case PagedListSortColumnDal.CreatedBy:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.CreatedBySolratoUser.FullName) : baseQuery.OrderByDescending(r => r.CreatedBySolratoUser.FullName);
                    break;
                // Sorts by the product name on the template's version record.
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.Version.ProductName) : baseQuery.OrderByDescending(r => r.Version.ProductName);
                    break;
                // The four version parts are compared in turn, each one deciding only when all
                // earlier parts are equal; for example, two templates with Version1 = 2 are
                // ordered by Version2, then by Version3 and Version4.
                case PagedListSortColumnDal.CreatedInVersion:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.Version.Version1).ThenBy(r => r.Version.Version2).ThenBy(r => r.Version.Version3).ThenBy(r => r.Version.Version4) : baseQuery.OrderByDescending(r => r.Version.Version1).ThenByDescending(r => r.Version.Version2).ThenByDescending(r => r.Version.Version3).ThenByDescending(r => r.Version.Version4);
                    break;
                // Any column not listed above falls back to sorting by Name, the same as the Name
                // case.
                default:
                    orderedAndPaged = ascendingOrder
                        ? baseQuery.OrderBy(r => r.Name) : baseQuery.OrderByDescending(r => r.Name);
                    break;
            }
            // Paging comes after sorting, so skip = 20 and take = 10 return rows 21 to 30 of the
            // sorted result; rows with equal sort keys have no fixed order between them and may
            // move between pages.
            orderedAndPaged = orderedAndPaged.Skip(skip).Take(take);
            // The query runs at ToList, and only the columns named in the projection are read into
            // browse records; AsNoTracking stops the context from tracking the entities it reads.
            var subEvaluations =
                orderedAndPaged.AsNoTracking()
                    .Select(r => new EvaluationMethodBrowseDataDal() { Name = r.Name, Description = r.Description, EvaluationMethodId = r.EvaluationTemplateId, FolderId = r.Folder.FolderId, CreatedDate = r.CreatedDate, ModifiedDate = r.ModifiedDate, ModifiedByUser = r.ModifiedBySolratoUser, CreatedByUser = r.CreatedBySolratoUser, SoftwareName = r.Version.ProductName, SoftwareVersion = r.Version.SoftwareVersion})
                    .ToList();
            
            var pagedList = new PagedList<EvaluationMethodBrowseDataDal>();
            // The count runs as a separate query on the filtered but unpaged query, so TotalCount
            // is the number of templates in the whole folder, not on this page; an empty folder
            // gives 0 and an empty page.
            pagedList.TotalCount = baseQuery.Count();
            pagedList.Entities.AddRange(subEvaluations);
            return pagedList;
        }
        

        /// <summary>
        /// Gets a paged list of Evaluations within a given folder
        /// </summary>
        /// <param name="selectedFolderId">The ID of the selected folder</param>
        /// <param name="skip">The number of items to skip</param>
        /// <param name="take">The number of items to take</param>
        /// <param name="sortColumn">The column to sort by</param>
        /// <param name="ascendingOrder">Whether to sort in ascending order</param>
        /// <param name="isServiceMode">Indicates whether the instrument is IsServiceMode</param>
        /// <param name="gxPItemsMode">GxP items mode.</param>
        /// <returns>A paged list of Evaluation</returns>
        public PagedList<EvaluationBrowseDataDal> GetPagedEvaluationsByFolderId(
            Guid selectedFolderId,
            int skip,
            int take,
            PagedListSortColumnDal sortColumn,
            bool ascendingOrder,
            bool isServiceMode,
            GxPItemsModeDal gxPItemsMode)
        {
            // The whole query runs inside the lambda, so anything it throws passes through
            // CatchKnownExceptions instead of reaching the caller directly.
            return ContextExceptionHandling.CatchKnownExceptions(
                () =>
                {
                    // All seven arguments are passed through unchanged, including the service-mode
                    // flag and the GxP items mode.
                    return this.GetPagedEvaluationsByFolderIdHelperMethod(
                        selectedFolderId,
                        skip,
                        take,
                        sortColumn,
                        ascendingOrder,
                        isServiceMode,
                        gxPItemsMode);
                });
        }
          #endregion
    }
}
