/*
 * Sorting and mapping helpers for browsing assay manager search results, with shared tool id and
 * run type application constants. GetOrderedQuery adds an ordering to a SearchResult query, chosen
 * by column and direction. MapSearchResultsToBrowseData turns an already loaded list of results
 * into browse data items, choosing a factory method by each result's item type. Both methods are
 * static and keep no state. A caller would typically order and load the query first, then pass the
 * resulting list to the mapper.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    /// <summary>
    /// ReaderCommon class that defines functions that used by different readers.
    /// </summary>
    [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Any excessive coupling will be subject to refactoring.")]
    public class ReaderCommon
    {
        /// <summary>
        /// SystemCheck.112 ToolId.
        /// </summary>
        public const string ToolIdSystemCheck = "SystemCheck112";

        /// <summary>
        /// SystemCheck.114 ToolId.
        /// </summary>
        public const string ToolIdSystemCheckSeries1 = "SystemCheck114";

        /// <summary>
        /// ToolDriver.
        /// </summary>
        public const string ToolDriverRunTypeApplication = "ToolDriver";

        /// <summary>
        /// Immobilization run type application.
        /// </summary>
        internal const string ImmobilizationRunTypeApplication = "Immobilization";

        /// <summary>
        /// Interactive run type application.
        /// </summary>
        internal const string InteractiveRunTypeApplication = "InteractiveRun";

        /// <summary>
        /// Get ordered query.
        /// </summary>
        /// <param name="sortColumn">sortColumn to be ordered on.</param>
        /// <param name="ascendingOrder">true if ascending order, false if descending order.</param>
        /// <param name="query">Original query for side effect.</param>
        /// <returns>query that is ordered by column.</returns>
        internal static IQueryable<SearchResult> GetOrderedQuery(PagedListSortColumnDal sortColumn, bool ascendingOrder, IQueryable<SearchResult> query)
        {
            // Each branch applies AsNoTracking after ordering, so the returned query loads
            // entities that the Entity Framework context does not track for changes, which suits
            // read-only browsing.
            switch (sortColumn)
            {
                case PagedListSortColumnDal.Name:
                    // The same column is used for both directions; only OrderBy or
                    // OrderByDescending changes with ascendingOrder.
                    return ascendingOrder ? query.OrderBy(o => o.Name).AsNoTracking() : query.OrderByDescending(o => o.Name).AsNoTracking();
                case PagedListSortColumnDal.ModifiedDate:
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedDate).AsNoTracking() : query.OrderByDescending(o => o.ModifiedDate).AsNoTracking();
                case PagedListSortColumnDal.Description:
                    return ascendingOrder ? query.OrderBy(o => o.Description).AsNoTracking() : query.OrderByDescending(o => o.Description).AsNoTracking();
                case PagedListSortColumnDal.Type:
                    // Enum columns are ordered through the EnumNameSort helper's expression rather
                    // than by the enum property directly, so the order comes from whatever key
                    // that helper builds.
                    return ascendingOrder ? query.OrderBy(Predicate.QueryableExtensions.EnumNameSort<SearchResult, SearchResultItemType>(r => r.SearchResultItemType)).AsNoTracking() : query.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<SearchResult, SearchResultItemType>(r => r.SearchResultItemType)).AsNoTracking();
                case PagedListSortColumnDal.Status:
                    return ascendingOrder ? query.OrderBy(Predicate.QueryableExtensions.EnumNameSort<SearchResult, RunState>(r => r.RunState)).AsNoTracking() : query.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<SearchResult, RunState>(r => r.RunState)).AsNoTracking();
                case PagedListSortColumnDal.ModifiedBy:
                    // Orders through the ModifiedByUser navigation, so the sort key is the user's
                    // full name rather than any user id.
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedByUser.FullName).AsNoTracking() : query.OrderByDescending(o => o.ModifiedByUser.FullName).AsNoTracking();
                case PagedListSortColumnDal.CreatedDate:
                    return ascendingOrder ? query.OrderBy(o => o.CreatedDate).AsNoTracking() : query.OrderByDescending(o => o.CreatedDate).AsNoTracking();
                case PagedListSortColumnDal.CreatedBy:
                    return ascendingOrder ? query.OrderBy(o => o.CreatedByUser.FullName).AsNoTracking() : query.OrderByDescending(o => o.CreatedByUser.FullName).AsNoTracking();
                case PagedListSortColumnDal.CreatedInSoftwareName:
                    return ascendingOrder ? query.OrderBy(o => o.SoftwareName).AsNoTracking() : query.OrderByDescending(o => o.SoftwareName).AsNoTracking();
                case PagedListSortColumnDal.CreatedInVersion:
                    return ascendingOrder ?
                        query.OrderBy(o => o.Version1).ThenBy(o => o.Version2).ThenBy(o => o.Version3).ThenBy(o => o.Version4).AsNoTracking() :
                        query.OrderByDescending(o => o.Version1).ThenByDescending(o => o.Version2).ThenByDescending(o => o.Version3).ThenByDescending(o => o.Version4).AsNoTracking();
                case PagedListSortColumnDal.InstrumentType:
                    return ascendingOrder ? query.OrderBy(Predicate.QueryableExtensions.EnumNameSort<SearchResult, InstrumentType>(r => r.InstrumentType)).AsNoTracking() : query.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<SearchResult, InstrumentType>(r => r.InstrumentType)).AsNoTracking();
                case PagedListSortColumnDal.InstrumentId:
                    return ascendingOrder ? query.OrderBy(o => o.InstrumentId).AsNoTracking() : query.OrderByDescending(o => o.InstrumentId).AsNoTracking();
                case PagedListSortColumnDal.Compatibility:
                    // Compatibility uses the same enum helper as InstrumentType, but it sorts on
                    // CompatibilityInstrumentType instead.
                    return ascendingOrder ? query.OrderBy(Predicate.QueryableExtensions.EnumNameSort<SearchResult, InstrumentType>(r => r.CompatibilityInstrumentType)).AsNoTracking() : query.OrderByDescending(Predicate.QueryableExtensions.EnumNameSort<SearchResult, InstrumentType>(r => r.CompatibilityInstrumentType)).AsNoTracking();
                // Any column without its own case falls back to ModifiedDate in the requested
                // direction, the same as the ModifiedDate case, so an unhandled column never
                // throws.
                default:
                    return ascendingOrder ? query.OrderBy(o => o.ModifiedDate).AsNoTracking() : query.OrderByDescending(o => o.ModifiedDate).AsNoTracking();
            }
        }

        /// <summary>
        /// MapSearchResultsToBrowseData maps a dynamic search result to BrowseDataBase derived classes.
        /// </summary>
        /// <param name="searchResults">search result that needs to be mapped.</param>
        /// <returns>BrowseDataBase derived new instances.</returns>
        internal static IEnumerable<IBrowseDataItemDal> MapSearchResultsToBrowseData(List<SearchResult> searchResults)
        {
            // Items are built eagerly, one per input result and in input order, with no
            // de-duplication. An empty list yields an empty result, and a null list throws when
            // the foreach starts.
            var browseDataItems = new List<IBrowseDataItemDal>();

            foreach (var searchResult in searchResults)
            {
                // The item type alone decides which BrowseDataFactory method builds the item. The
                // result's other fields are passed through untouched.
                switch (searchResult.SearchResultItemType)
                {
                    // All six run kinds share a single run factory method, so a new run item type
                    // must be added here to be mapped as a run.
                    case SearchResultItemType.AnalysisRun:
                    case SearchResultItemType.RegulatedRun:
                    case SearchResultItemType.MaintenanceRun:
                    case SearchResultItemType.ServiceRun:
                    case SearchResultItemType.ImmobilizationRun:
                    case SearchResultItemType.InteractiveRun:
                        {
                            browseDataItems.Add(BrowseDataFactory.CreateRunBrowseDataDal(searchResult));
                        }

                        break;
                    // Regulated and plain evaluations are mapped alike.
                    case SearchResultItemType.Evaluation:
                    case SearchResultItemType.RegulatedEvaluation:
                        {
                            browseDataItems.Add(BrowseDataFactory.CreateEvaluationBrowseDataDal(searchResult));
                        }

                        break;
                    case SearchResultItemType.EvaluationMethod:
                        {
                            browseDataItems.Add(BrowseDataFactory.CreateEvaluationMethodBrowseDataDal(searchResult));
                        }

                        break;
                    // Immobilization methods, Mdl and analysis methods are all mapped as run methods.
                    case SearchResultItemType.ImmobilizationMethod:
                    case SearchResultItemType.Mdl:
                    case SearchResultItemType.AnalysisMethod:
                        {
                            browseDataItems.Add(BrowseDataFactory.CreateRunMethodBrowseDataDal(searchResult));
                        }

                        break;
                    default:
                        // Any other item type aborts the whole mapping, and the items built so far
                        // are discarded. The parameter name reported is the enum type's name, not
                        // the name of an argument.
                        throw new ArgumentOutOfRangeException(nameof(SearchResultItemType), "Not handled search result item type.");
                }
            }

            // Because the list is complete before it is returned, any mapping exception surfaces
            // during this call rather than when the caller enumerates the result.
            return browseDataItems;
        }
    }
}
