/*
 * Runs one combined search over four kinds of stored items: runs, evaluations, method templates
 * and evaluation templates. Each table is filtered with its own caller-supplied predicate and
 * projected into the same SearchResult shape. The four projections are concatenated into one
 * untracked query, ordered through ReaderCommon.GetOrderedQuery, counted, optionally cut to a page
 * with skip and take, and mapped to browse data items. Both public methods go through the same
 * private helper inside ContextExceptionHandling.CatchKnownExceptions. The paged method passes the
 * page bounds, and the unpaged one passes null for both and keeps only the item list.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    /// <summary>
    /// Executes paginated search queries against database.
    /// </summary>
    public class SearchReader
    {
        /// <summary>
        /// Gets the context that will be used for queries.
        /// </summary>
        DatabaseContext Context { get; }

        /// <summary>
        /// Reads the context from the manager once and stores it in the get-only property, so this
        /// reader keeps using that instance even if the manager's Context is replaced later.
        /// </summary>
        internal SearchReader(ContextManager contextManager)
        {
            Context = contextManager.Context;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SearchReader"/> class.
        /// </summary>
        /// <param name="context">The database context to perform read queries against.</param>
        public SearchReader(DatabaseContext context)
        {
            // All four sub-queries in the helper are built from this one context, which lets them
            // be concatenated into a single database query.
            Context = context;
        }

        /// <summary>
        /// Finds and retrieves paginated search results from the database.
        /// </summary>
        /// <param name="skip">Number of elements to skip</param>
        /// <param name="take">Number of elements to take</param>
        /// <param name="sortColumn">Column to sort by</param>
        /// <param name="ascendingOrder">true for ascending order, false for descending</param>
        /// <param name="runPredicate">Run predicate to retrieve.</param>
        /// <param name="methodPredicate">MethodTemplate predicate to retrieve.</param>
        /// <param name="evaluationPredicate">Evaluation predicate to retrieve.</param>
        /// <param name="evalMethodPredicate">EvaluationTemplate predicate to retrieve.</param>
        /// <returns>A paged list of browse data items.</returns>
        public PagedList<IBrowseDataItemDal> GetPagedSearchResults(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder,
            Expression<Func<Run, bool>> runPredicate, Expression<Func<MethodTemplate, bool>> methodPredicate,
            Expression<Func<Evaluation, bool>> evaluationPredicate, Expression<Func<EvaluationTemplate, bool>> evalMethodPredicate)
        {
            // Because skip and take are passed as values, the helper applies Skip/Take. The
            // returned PagedList is still created with the count of all matches. For example, skip
            // 20, take 10 and 57 matches give a count of 57 and the 21st to 30th items of the
            // sorted sequence.
            return ContextExceptionHandling.CatchKnownExceptions(() => GetPagedSearchResultsHelperMethod(skip, take, sortColumn, ascendingOrder, runPredicate, methodPredicate, evaluationPredicate, evalMethodPredicate));
        }

        /// <summary>
        /// Finds and retrieves a list of search results from the database.
        /// </summary>
        /// <param name="sortColumn">Column to sort by</param>
        /// <param name="ascendingOrder">true for ascending order, false for descending</param>
        /// <param name="runPredicate">Run predicate to retrieve.</param>
        /// <param name="methodPredicate">MethodTemplate predicate to retrieve.</param>
        /// <param name="evaluationPredicate">Evaluation predicate to retrieve.</param>
        /// <param name="evalMethodPredicate">EvaluationTemplate predicate to retrieve.</param>
        /// <returns>A list of browse data items.</returns>
        public List<IBrowseDataItemDal> GetSearchResults(PagedListSortColumnDal sortColumn, bool ascendingOrder,
            Expression<Func<Run, bool>> runPredicate, Expression<Func<MethodTemplate, bool>> methodPredicate,
            Expression<Func<Evaluation, bool>> evaluationPredicate, Expression<Func<EvaluationTemplate, bool>> evalMethodPredicate)
        {
            // Passing null for both skip and take makes the helper load every matching row. The
            // helper also builds a PagedList with the total count, but only its Items list is
            // returned here.
            return ContextExceptionHandling.CatchKnownExceptions(() => GetPagedSearchResultsHelperMethod(null, null, sortColumn, ascendingOrder,
                runPredicate, methodPredicate, evaluationPredicate, evalMethodPredicate)).Items;
        }

        /// <summary>
        /// Builds one IQueryable per source table, unions them, sorts, counts and materializes
        /// them. Every projection sets the same SearchResult members in the same order and fills
        /// fields that do not apply to its kind with fixed defaults. LINQ to Entities requires this
        /// structural match to combine the projections with Concat, so a member added to one
        /// projection must be added to all four in the same position.
        /// </summary>
        private PagedList<IBrowseDataItemDal> GetPagedSearchResultsHelperMethod(int? skip, int? take, PagedListSortColumnDal sortColumn, bool ascendingOrder, Expression<Func<Run, bool>> runPredicate,
            Expression<Func<MethodTemplate, bool>> methodPredicate, Expression<Func<Evaluation, bool>> evaluationPredicate, Expression<Func<EvaluationTemplate, bool>> evalMethodPredicate)
        {
            // Runs are classified by a chain where the first match wins. A PublishedProcedureId
            // makes it RegulatedRun, a run type requiring service mode makes it ServiceRun, a
            // ToolDriver run of either SystemCheck type makes it MaintenanceRun, and the
            // Immobilization or InteractiveRun application gives the matching type. Anything else
            // is AnalysisRun. A regulated run that also requires service mode is therefore
            // reported as RegulatedRun. A missing Version yields an empty SoftwareName and zero
            // version parts.
            var results = Context.Runs.Where(runPredicate)
                .Include(r => r.CreatedBySolratoUser).Include(r => r.ModifiedBySolratoUser).Include(r => r.Folder)
                .Include(v => v.Version).Include(r => r.Instrument).Select(r => new SearchResult
                {
                    Name = r.Name,
                    Description = r.Description,
                    SearchResultItemType = r.PublishedProcedureId != null ? SearchResultItemType.RegulatedRun : r.RunType.ServiceModeRequired
                            ? SearchResultItemType.ServiceRun
                            : (r.RunType.Application == "ToolDriver" &&
                                (r.RunType.TypeOfRun == "SystemCheck112" || r.RunType.TypeOfRun == "SystemCheck114")
                                    ? SearchResultItemType.MaintenanceRun
                                    : r.RunType.Application == "Immobilization"
                                        ? SearchResultItemType.ImmobilizationRun : r.RunType.Application == "InteractiveRun"
                                            ? SearchResultItemType.InteractiveRun : SearchResultItemType.AnalysisRun),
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
                    PublishedProcedureId = r.PublishedProcedureId,
                    PublishedProcedureVersion = r.PublishedProcedureVersion ?? 0,
                    RunState = r.State,
                    EvaluationVersionNumber = 0,
                    IsGxPEvaluation = false,
                    IsReadOnlyVersion = false,
                    RunMethodType = null,
                    CompatibilityInstrumentType = null,
                    IsDraftVersion = false
                });

            // Evaluations are filtered by evaluationPredicate and include both the current
            // EvaluationData with its users and version, and every stored EvaluationDataVersions
            // entry with its users and version. The projection below reads from both.
            IQueryable<Evaluation> eQuery = Context.Evaluations.Where(evaluationPredicate)
                .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                .Include(r => r.Folder)
                .Include(e => e.Runs)
                .Include(v => v.EvaluationData.Version)
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserCreatedBy))
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserModifiedBy))
                .Include(e => e.EvaluationDataVersions.Select(v => v.Version));

            // Each field comes from EvaluationData when it exists. Otherwise it comes from the
            // EvaluationDataVersions entry with the highest VersionNumber, re-selected separately
            // for every field, and such an evaluation is marked read-only. GxP mode chooses
            // RegulatedEvaluation over Evaluation, and only a GxP evaluation with current data is
            // a draft. The published procedure fields come from the first linked run, but only for
            // GxP evaluations that have runs. Otherwise they are null and 0.
            // EvaluationVersionNumber: with stored versions 1, 2, 3 and current data the result is
            // 4. With the same versions and no current data it is 3. With current data and no
            // stored versions it is 1 in GxP mode and 0 otherwise.
            var evalResults = eQuery.Select(em => new SearchResult
                    {
                        Name = em.Name,
                        Description = em.EvaluationData != null ? em.EvaluationData.Description : em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Description,
                        SearchResultItemType = em.IsGxpMode ? SearchResultItemType.RegulatedEvaluation : SearchResultItemType.Evaluation,
                        InstrumentType = null,
                        InstrumentId = null,
                        Id = em.EvaluationId,
                        ModifiedDate = (em.EvaluationData != null ? em.EvaluationData.ModifiedDate : em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().ModifiedDate),
                        FolderId = em.Folder.FolderId,
                        ModifiedByUser = em.EvaluationData != null ? em.EvaluationData.SolratoUserModifiedBy : em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().SolratoUserModifiedBy,
                        CreatedDate = em.EvaluationData != null ? em.EvaluationData.CreatedDate : em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().CreatedDate,
                        CreatedByUser = em.EvaluationData != null ? em.EvaluationData.SolratoUserCreatedBy : em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().SolratoUserCreatedBy,
                        SoftwareName = em.EvaluationData != null ? (em.EvaluationData.Version != null ?  em.EvaluationData.Version.ProductName : "") : (em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version != null ? em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version.ProductName : ""),
                        Version1 = em.EvaluationData != null ? (em.EvaluationData.Version != null ? em.EvaluationData.Version.Version1 : 0) : (em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version != null ? em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version.Version1 : 0),
                        Version2 = em.EvaluationData != null ? (em.EvaluationData.Version != null ? em.EvaluationData.Version.Version2 : 0) : (em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version != null ? em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version.Version2 : 0),
                        Version3 = em.EvaluationData != null ? (em.EvaluationData.Version != null ? em.EvaluationData.Version.Version3 : 0) : (em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version != null ? em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version.Version3 : 0),
                        Version4 = em.EvaluationData != null ? (em.EvaluationData.Version != null ? em.EvaluationData.Version.Version4 : 0) : (em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version != null ? em.EvaluationDataVersions
                            .OrderByDescending(v => v.VersionNumber)
                            .Take(1)
                            .FirstOrDefault().Version.Version4 : 0),
                        PublishedProcedureId = em.IsGxpMode && em.Runs.Any() ? em.Runs.FirstOrDefault().PublishedProcedureId : default(Guid?),
                        PublishedProcedureVersion = em.IsGxpMode && em.Runs.Any() && em.Runs.FirstOrDefault().PublishedProcedureVersion.HasValue ? em.Runs.FirstOrDefault().PublishedProcedureVersion.Value : 0,
                        RunState = default(RunState?),
                        EvaluationVersionNumber = em.EvaluationData != null
                            ? (em.EvaluationDataVersions.Any() ? em.EvaluationDataVersions
                                .OrderByDescending(d => d.VersionNumber)
                                .Take(1)
                                .FirstOrDefault()
                                .VersionNumber + 1 : (em.IsGxpMode ? 1 : 0))
                            : em.EvaluationDataVersions
                                .OrderByDescending(v => v.VersionNumber)
                                .Take(1)
                                .FirstOrDefault()
                                .VersionNumber,
                        IsGxPEvaluation = em.IsGxpMode,
                        IsReadOnlyVersion = em.EvaluationData == null,
                        RunMethodType = default(MethodTemplateType?),
                        CompatibilityInstrumentType = default(InstrumentType?),
                        IsDraftVersion = em.IsGxpMode && em.EvaluationData != null
                    });

            // MethodTemplateType is tested as bit flags. Any MethodRun bit gives AnalysisMethod,
            // otherwise any Immobilization bit gives ImmobilizationMethod, and anything else is
            // Mdl. A type carrying both bits is reported as AnalysisMethod because MethodRun is
            // tested first. CompatibilityInstrumentType is the smallest InstrumentType among the
            // template's supported instrument types.
            var methodResults = Context.MethodTemplates.Where(methodPredicate)
                .Include(m => m.SolratoUserCreatedBy)
                .Include(m => m.SolratoUserModifiedBy)
                .Include(r => r.Folder)
                .Include(v => v.Version)
                .Include(m => m.SupportedInstrumentTypes).Select(m => new SearchResult
                {
                    Name = m.Name,
                    Description = m.Description,
                    SearchResultItemType = ((m.MethodTemplateType & MethodTemplateType.MethodRun) > 0
                            ? SearchResultItemType.AnalysisMethod
                            : ((m.MethodTemplateType & MethodTemplateType.Immobilization) > 0
                                ? SearchResultItemType.ImmobilizationMethod
                                : SearchResultItemType.Mdl)),
                    InstrumentType = null,
                    InstrumentId = null,
                    Id = m.MethodTemplateId,
                    ModifiedDate = m.ModifiedDate,
                    FolderId = m.Folder.FolderId,
                    ModifiedByUser = m.SolratoUserModifiedBy,
                    CreatedDate = m.CreatedDate,
                    CreatedByUser = m.SolratoUserCreatedBy,
                    SoftwareName = m.Version != null ? m.Version.ProductName : "",
                    Version1 = m.Version != null ? m.Version.Version1 : 0,
                    Version2 = m.Version != null ? m.Version.Version2 : 0,
                    Version3 = m.Version != null ? m.Version.Version3 : 0,
                    Version4 = m.Version != null ? m.Version.Version4 : 0,
                    PublishedProcedureId = default(Guid?),
                    PublishedProcedureVersion = 0,
                    RunState = default(RunState?),
                    EvaluationVersionNumber = 0,
                    IsGxPEvaluation = false,
                    IsReadOnlyVersion = false,
                    RunMethodType = m.MethodTemplateType,
                    CompatibilityInstrumentType = m.SupportedInstrumentTypes.Min(x => x.InstrumentType),
                    IsDraftVersion = false
                });

            // Evaluation templates always become EvaluationMethod items. Apart from the common
            // name, dates, users, folder and version fields, every member gets a fixed default so
            // the shape matches the other three projections.
            var evalMethodResults = Context.EvaluationTemplates.Where(evalMethodPredicate)
                .Include(m => m.CreatedBySolratoUser)
                .Include(m => m.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(v => v.Version).Select(em => new SearchResult
                {
                    Name = em.Name,
                    Description = em.Description,
                    SearchResultItemType = SearchResultItemType.EvaluationMethod,
                    InstrumentType = null,
                    InstrumentId = null,
                    Id = em.EvaluationTemplateId,
                    ModifiedDate = em.ModifiedDate,
                    FolderId = em.Folder.FolderId,
                    ModifiedByUser = em.ModifiedBySolratoUser,
                    CreatedDate = em.CreatedDate,
                    CreatedByUser = em.CreatedBySolratoUser,
                    SoftwareName = em.Version != null ? em.Version.ProductName : "",
                    Version1 = em.Version != null ? em.Version.Version1 : 0,
                    Version2 = em.Version != null ? em.Version.Version2 : 0,
                    Version3 = em.Version != null ? em.Version.Version3 : 0,
                    Version4 = em.Version != null ? em.Version.Version4 : 0,
                    PublishedProcedureId = default(Guid?),
                    PublishedProcedureVersion = 0,
                    RunState = default(RunState?),
                    EvaluationVersionNumber = 0,
                    IsGxPEvaluation = false,
                    IsReadOnlyVersion = false,
                    RunMethodType = default(MethodTemplateType?),
                    CompatibilityInstrumentType = default(InstrumentType?),
                    IsDraftVersion = false
                });

            // Concat keeps duplicate rows rather than removing them. Runs come first, then
            // evaluations, method templates and evaluation templates, but only the ordering
            // applied next decides the final sequence. AsNoTracking covers the whole combined
            // query, including the user entities carried in the results.
            var unionQuery = results.Concat(evalResults).Concat(methodResults).Concat(evalMethodResults).AsNoTracking();
            // Sorting is applied to the full union before counting and paging, so a page is cut
            // from one sorted sequence across all four kinds rather than from each table
            // separately.
            var query = ReaderCommon.GetOrderedQuery(sortColumn, ascendingOrder, unionQuery);

            // Count runs as its own query over the complete sorted union. The PagedList therefore
            // holds the number of all matches regardless of skip and take.
            var items = new PagedList<IBrowseDataItemDal>(query.Count());
            // Materialized rows of the current page, or of all matches when no page is requested.
            List<SearchResult> browseItems;
            // Paging is applied only when both bounds are given. If either one is null, every
            // matching row is loaded.
            if (skip != null && take != null)
            {
                // Skip and Take follow the ordering, so consecutive calls with the same predicates
                // and sort return adjacent, non-overlapping pages as long as the data does not
                // change in between.
                browseItems = query.Skip(skip.Value).Take(take.Value).ToList();
            }
            else
            {
                // Without bounds the full sorted result set is read into memory in a single query.
                browseItems = query.ToList();
            }
            // The materialized SearchResult rows are converted to browse data items by
            // ReaderCommon after the database query has completed.
            var browseData = ReaderCommon.MapSearchResultsToBrowseData(browseItems);
            // The mapped items are appended to the PagedList, which was created empty with the
            // total count, so Items holds only the current page while the count reflects all
            // matches.
            items.Items.AddRange(browseData);
            // Both public methods receive this same object. The paged method returns it as is, and
            // the unpaged one returns only its Items.
            return items;
        }

    }
}
