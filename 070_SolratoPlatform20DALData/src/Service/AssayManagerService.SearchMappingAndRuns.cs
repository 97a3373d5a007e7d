/*
 * Builds one page of runs from a folder for browsing, sorted and typed. The public entry runs a
 * helper inside the exception wrapper. The helper picks the folder's runs for the service mode,
 * narrows them by GxP mode, projects each run to a SearchResult with a derived item type, and
 * sorts it with GetOrderedQuery. It then counts the full result before Skip/Take and turns the
 * page into browse items via BrowseDataFactory. The method-template entry delegates to its helper
 * through the same wrapper.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;
using Resources = Solrato.Platform20.DAL.Data.Resources.Resources;

namespace Solrato.Platform20.DAL.Data.Service
{
    using Version = System.Version;

    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Maps the requested column onto an OrderBy/OrderByDescending expression and turns off
        /// change tracking in every branch. An unrecognised column falls back to ModifiedDate, like
        /// the ModifiedDate case.
        /// </summary>
        private static IQueryable<SearchResult> GetOrderedQuery(PagedListSortColumnDal sortColumn, bool ascendingOrder, IQueryable<SearchResult> query)
        {
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    return ascendingOrder ? query.OrderBy(o => o.Name).AsNoTracking() : query.OrderByDescending(o => o.Name).AsNoTracking();
                case PagedListSortColumnDal.ModifiedDate:
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedDate).AsNoTracking() : query.OrderByDescending(o => o.ModifiedDate).AsNoTracking();
                case PagedListSortColumnDal.Description:
                    return ascendingOrder ? query.OrderBy(o => o.Description).AsNoTracking() : query.OrderByDescending(o => o.Description).AsNoTracking();
                case PagedListSortColumnDal.Type:
                    return ascendingOrder ? query.OrderBy(o => o.SearchResultItemType).AsNoTracking() : query.OrderByDescending(o => o.SearchResultItemType).AsNoTracking();
                case PagedListSortColumnDal.Status:
                    return ascendingOrder ? query.OrderBy(r => r.RunState).AsNoTracking() : query.OrderByDescending(r => r.RunState).AsNoTracking();
                case PagedListSortColumnDal.ModifiedBy:
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedByUser.FullName).AsNoTracking() : query.OrderByDescending(o => o.ModifiedByUser.FullName).AsNoTracking();
                case PagedListSortColumnDal.CreatedDate:
                    return ascendingOrder ? query.OrderBy(o => o.CreatedDate).AsNoTracking() : query.OrderByDescending(o => o.CreatedDate).AsNoTracking();
                case PagedListSortColumnDal.CreatedBy:
                    return ascendingOrder ? query.OrderBy(o => o.CreatedByUser.FullName).AsNoTracking() : query.OrderByDescending(o => o.CreatedByUser.FullName).AsNoTracking();
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    return ascendingOrder ? query.OrderBy(o => o.SoftwareName).AsNoTracking() : query.OrderByDescending(o => o.SoftwareName).AsNoTracking();
                case PagedListSortColumnDal.CreatedInVersion:
                    return ascendingOrder ? query.OrderBy(o => o.Version1).ThenBy(o => o.Version2).ThenBy(o => o.Version3).ThenBy(o => o.Version4).AsNoTracking()
                                   : query.OrderByDescending(o => o.Version1).ThenByDescending(o => o.Version2).ThenByDescending(o => o.Version3).ThenByDescending(o => o.Version4).AsNoTracking();
                case PagedListSortColumnDal.InstrumentType: 
                    return ascendingOrder ? query.OrderBy(o => o.InstrumentType).AsNoTracking() : query.OrderByDescending(o => o.InstrumentType).AsNoTracking();
                case PagedListSortColumnDal.InstrumentId:
                    return ascendingOrder ? query.OrderBy(o => o.InstrumentId).AsNoTracking() : query.OrderByDescending(o => o.InstrumentId).AsNoTracking();
                default:
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedDate).AsNoTracking() : query.OrderByDescending(o => o.ModifiedDate).AsNoTracking();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "The instantiation is correct, but not according to the basic mold.")]
        private static IEnumerable<IBrowseDataItemDal> MapSearchResultsToBrowseData(List<SearchResult> searchResults)
        {
            // Results keep their input order, so the page order from the sorted query is
            // preserved.
            var browseDataList = new List<IBrowseDataItemDal>();
            foreach (SearchResult item in searchResults)
            {
                // Each run-like item type gets a run browse item; the remaining branches route
                // evaluations, evaluation methods and method-style items to their own factory
                // calls.
                if (item.SearchResultItemType == SearchResultItemType.AnalysisRun ||
                    item.SearchResultItemType == SearchResultItemType.ImmobilizationRun ||
                    item.SearchResultItemType == SearchResultItemType.RegulatedRun ||
                    item.SearchResultItemType == SearchResultItemType.MaintenanceRun ||
                    item.SearchResultItemType == SearchResultItemType.ServiceRun)
                {
                    browseDataList.Add(BrowseDataFactory.CreateRunBrowseDataDal(item));
                }
                else if (item.SearchResultItemType == SearchResultItemType.Evaluation || item.SearchResultItemType == SearchResultItemType.RegulatedEvaluation)
                {
                    browseDataList.Add(BrowseDataFactory.CreateEvaluationBrowseDataDal(item));
                }
                else if (item.SearchResultItemType == SearchResultItemType.EvaluationMethod)
                {
                    browseDataList.Add(BrowseDataFactory.CreateEvaluationMethodBrowseDataDal(item));
                }
                else if (item.SearchResultItemType == SearchResultItemType.MethodTemplate ||
                    item.SearchResultItemType == SearchResultItemType.ImmobilizationMethod ||
                    item.SearchResultItemType == SearchResultItemType.Mdl)
                {
                    browseDataList.Add(BrowseDataFactory.CreateRunMethodBrowseDataDal(item));
                }
                else
                {
                    // Any type not listed above aborts mapping of the whole list, not just the one
                    // item. The exception names the SearchResultItemType property rather than the
                    // method parameter, which is what the suppression attribute above covers.
                    throw new ArgumentOutOfRangeException("SearchResultItemType", "Not handled search result item type.");
                }
            }

            return browseDataList;
        }

        public PagedList<RunBrowseDataDal> GetPagedRunsByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
        {
            // The query work runs inside the lambda so that
            // ContextExceptionHandling.CatchKnownExceptions wraps it; the helper's result is
            // passed back unchanged.
            return ContextExceptionHandling.CatchKnownExceptions<PagedList<RunBrowseDataDal>>(() =>
            {
                return GetPagedRunsByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, gxPItemsMode);
            });

        }

        private PagedList<RunBrowseDataDal> GetPagedRunsByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
        {
            // Starts from the folder's runs for this mode and adds Include paths for the
            // navigation properties that the projection below reads.
            var dbQuery = RunsInFolderQuery(selectedFolderId, isServiceMode)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.RunType)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(r => r.Version)
                .Include(r => r.Instrument)
                .Include(r => r.PublishedVersion);

            // GxP filtering applies only outside service mode; in service mode every run in the
            // folder is listed.
            if (!isServiceMode)
            {
                if (gxPItemsMode == GxPItemsModeDal.GxpAndTools)
                {
                    // GxpAndTools keeps published (GxP) runs plus system-check runs of the tool
                    // driver application, and drops all other unpublished runs.
                    dbQuery = dbQuery.Where(r => r.PublishedVersion != null ||
                            (r.RunType.Application == ToolDriverRunTypeApplication && r.RunType.TypeOfRun == ToolIdSystemCheck));
                }

                if (gxPItemsMode == GxPItemsModeDal.GxpOnly || gxPItemsMode == GxPItemsModeDal.NormalOnly)
                {
                    // GxpOnly keeps runs with a published version and NormalOnly keeps runs
                    // without one. The mode is a captured value, so only one side of the
                    // conditional matters for a given call. Other modes add no filter here.
                    dbQuery = dbQuery.Where(r => (gxPItemsMode == GxPItemsModeDal.GxpOnly) ? r.PublishedVersion != null : r.PublishedVersion == null);
                }
            }

            // The item type is decided in order: published wins, then service-mode run type, then
            // tool-driver system check, then immobilization, else analysis. For example, a
            // published run whose type requires service mode becomes RegulatedRun. Every outcome
            // is one of the run types that MapSearchResultsToBrowseData sends to the run factory.
            // Missing versions become an empty name and zeros.
            var query = dbQuery.Select(r => new SearchResult
            {
                Name = r.Name,
                Description = r.Description,
                SearchResultItemType = r.PublishedVersion != null ? SearchResultItemType.RegulatedRun :
                                            r.RunType.ServiceModeRequired ? SearchResultItemType.ServiceRun :
                                            r.RunType.Application == ToolDriverRunTypeApplication && r.RunType.TypeOfRun == ToolIdSystemCheck ? SearchResultItemType.MaintenanceRun :
                                            r.RunType.Application == ImmobilizationRunTypeApplication ? SearchResultItemType.ImmobilizationRun :
                                            SearchResultItemType.AnalysisRun,
                InstrumentType = r.Instrument.Type,
                InstrumentId = r.Instrument.InstrumentId,
                Id = r.RunId,
                ModifiedDate = r.ModifiedDate,
                FolderId = r.Folder.FolderId,
                ModifiedByUser = r.ModifiedBySolratoUser,
                CreatedDate = r.CreateDate,
                CreatedByUser = r.CreatedBySolratoUser,
                SoftwareName = r.Version != null ? r.Version.ProductName : "",
                Version1 = r.Version != null ? r.Version.Version1 : 0,
                Version2 = r.Version != null ? r.Version.Version2 : 0,
                Version3 = r.Version != null ? r.Version.Version3 : 0,
                Version4 = r.Version != null ? r.Version.Version4 : 0,
                PublishedProcedureId = r.PublishedVersion != null ? (Guid?)r.PublishedVersion.PublishedProcedureId : null,
                PublishedProcedureVersion = r.PublishedVersion != null ? r.PublishedVersion.VersionNumber : 0,
                RunState = r.State,
                EvaluationVersionNumber = 0,
                IsGxPEvaluation = false,
                IsReadOnlyVersion = false
            });
            // Sorting is applied before paging so that Skip/Take return a stable, meaningful
            // slice.
            var oQuery = GetOrderedQuery(sortColumn, ascendingOrder, query);

            // The count runs on the full filtered query, not on the page. With 45 matches, skip 40
            // and take 20, TotalCount is 45 while only 5 entities are returned.
            var bResults = new PagedList<RunBrowseDataDal>
            {
                TotalCount = oQuery.Count()
            };


            // ToList runs the paged query against the database; the mapping below works on the
            // materialised rows.
            var entities = oQuery
                .Skip(skip)
                .Take(take)
                .ToList();

            // Cast works only if the factory's run browse items are RunBrowseDataDal instances,
            // since every row here has a run item type.
            IEnumerable<RunBrowseDataDal> setCollection =
               MapSearchResultsToBrowseData(entities).Cast<RunBrowseDataDal>();
            bResults.Entities.AddRange(setCollection);
            return bResults;
        }

        /// <summary>
        /// In service mode every run in the folder is returned. Otherwise isServiceMode is false in
        /// that branch, so the comparison keeps only runs whose type does not require service mode.
        /// </summary>
        private IQueryable<Run> RunsInFolderQuery(Guid selectedFolderId, bool isServiceMode)
        {
            if (isServiceMode)
            {
                return _context.Runs.Where(r => r.Folder.FolderId == selectedFolderId);
            }
            else
            {
                return _context.Runs.Where(r => r.Folder.FolderId == selectedFolderId && r.RunType.ServiceModeRequired == isServiceMode);
            }
        }

        /// <summary>
        /// Pages method templates in a folder using the same skip/take/sort arguments as runs, run
        /// through the same known-exception wrapper.
        /// </summary>
        public PagedList<RunMethodBrowseDataDal> GetPagedMethodTemplateByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode)
        {
            return ContextExceptionHandling.CatchKnownExceptions<PagedList<RunMethodBrowseDataDal>>(() =>
            {
                return GetPagedMethodTemplateByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode);
            });
        }
    }
}
