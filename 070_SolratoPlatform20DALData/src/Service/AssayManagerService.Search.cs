/*
 * Searches four kinds of stored items (runs, evaluations, method templates and evaluation
 * templates) and returns one sorted page of them together with the total match count. Each entity
 * set is filtered by its own predicate. Each is then projected into the same SearchResult shape,
 * so the four queries can be chained with Concat into a single query. That query is ordered by
 * GetOrderedQuery and counted. Skip and Take cut out the page, and only that page is materialized
 * and handed to MapSearchResultsToBrowseData to become IBrowseDataItemDal items. All database work
 * happens at the Count and ToList calls near the end, against the shared _context, so the
 * predicates must be expressions the query provider can translate.
 */
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Common;
using Solrato.Platform20.DAL.Data.DataPlugins;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service {
    public partial class AssayManagerService : IDisposable {

        #region Search logic

        /// <summary>
        ///     Returns runs, evaluations, methods and evaluation methods that match the given predicates,
        ///     combined into one sorted and paged result list.
        /// </summary>
        /// <param name="skip">Number of files that should be skipped e.g. paging</param>
        /// <param name="take">Number of files that should be included e.g. paging</param>
        /// <param name="sortColumn">The search result field name to sort on</param>
        /// <param name="ascendingOrder">True for ascending order, false for descending</param>
        /// <param name="runPredicate">Filter applied to runs</param>
        /// <param name="methodPredicate">Filter applied to methods</param>
        /// <param name="evaluationPredicate">Filter applied to evaluations</param>
        /// <param name="evalMethodPredicate">Filter applied to evaluation methods</param>
        /// <returns>The requested page of results together with the total number of matches</returns>
        private PagedList<IBrowseDataItemDal> GetPagedSearchResultsHelperMethod(int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder, Expression<Func<Run, bool>> runPredicate,
            Expression<Func<MethodTemplate, bool>> methodPredicate,
            Expression<Func<Evaluation, bool>> evaluationPredicate,
            Expression<Func<EvaluationTemplate, bool>> evalMethodPredicate) {
            // Runs are filtered by runPredicate, and the navigations read by the projection below
            // are listed with Include. Nothing is sent to the database here: the query stays
            // deferred until Count or ToList is called on the combined result.
            var runs = _context.Runs.Where(runPredicate)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(v => v.Version)
                .Include(r => r.Instrument)
                .Include(r => r.PublishedVersion);

            // For the collection navigation EvaluationDataVersions, the Select inside Include
            // names a path into each version, loading its users and version. The evaluation
            // projection falls back to that collection when EvaluationData is absent.
            var evaluations = _context.Evaluations.Where(evaluationPredicate)
                .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                .Include(r => r.Folder)
                .Include(v => v.EvaluationData.Version)
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserCreatedBy))
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserModifiedBy))
                .Include(e => e.EvaluationDataVersions.Select(v => v.Version));                

            // Method templates follow the same pattern as runs: filter by methodPredicate, then
            // list the user, folder and version navigations the projection reads.
            var methods = _context.MethodTemplates.Where(methodPredicate)
                .Include(m => m.SolratoUserCreatedBy)
                .Include(m => m.SolratoUserModifiedBy)
                .Include(r => r.Folder)
                .Include(v => v.Version);

            // Evaluation methods come from EvaluationTemplates, filtered by evalMethodPredicate.
            // The user navigation names here differ from those on MethodTemplate, with CreatedBy
            // placed before SolratoUser.
            var evalTemplates = _context.EvaluationTemplates.Where(evalMethodPredicate)
                .Include(m => m.CreatedBySolratoUser)
                .Include(m => m.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(v => v.Version);

            // Every projection in this method sets the same SearchResult members in the same
            // order, which LINQ to Entities needs before it accepts the Concat of several
            // projections into one type; keep that order when adding a member. The run type is
            // chosen by the first test that holds. A published version gives RegulatedRun, even
            // when service mode is also required. Next, ServiceModeRequired gives ServiceRun. Then
            // a tool driver application with a system check run type gives MaintenanceRun, and the
            // immobilization application gives ImmobilizationRun. Anything else is AnalysisRun. A
            // missing Version yields an empty SoftwareName and zero version parts.
            IQueryable<SearchResult> runResults = runs.Select<Run, SearchResult>((r) => new SearchResult()
            {
                Name = r.Name,
                Description = r.Description,
                SearchResultItemType =
                    r.PublishedVersion != null
                        ? SearchResultItemType.RegulatedRun
                        : (r.RunType.ServiceModeRequired
                            ? SearchResultItemType.ServiceRun
                            : (r.RunType.Application == ToolDriverRunTypeApplication &&
                               r.RunType.TypeOfRun == ToolIdSystemCheck
                                ? SearchResultItemType.MaintenanceRun
                                : ((r.RunType.Application == ImmobilizationRunTypeApplication)
                                    ? SearchResultItemType.ImmobilizationRun
                                    : SearchResultItemType.AnalysisRun))),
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
                PublishedProcedureId = r.PublishedVersion != null ? r.PublishedVersion.PublishedProcedureId : default(Guid?),
                PublishedProcedureVersion = r.PublishedVersion != null ? r.PublishedVersion.VersionNumber : 0,
                RunState = r.State,
                EvaluationVersionNumber = 0,
                IsGxPEvaluation = false,
                IsReadOnlyVersion = false,
                RunMethodType = null
            }
            );
            
            // If EvaluationData exists, its fields describe the evaluation and
            // EvaluationVersionNumber stays 0. Otherwise every field comes from the entry in
            // EvaluationDataVersions with the highest VersionNumber. For example, with versions 1,
            // 2 and 3 and no EvaluationData, version 3 supplies the description, dates, users and
            // software version, EvaluationVersionNumber becomes 3 and IsReadOnlyVersion is true.
            // IsReadOnlyVersion is computed as EvaluationData == null, so it can only be true in
            // that second branch. RegulatedEvaluation versus Evaluation follows IsGxpMode.
            IQueryable<SearchResult> evalResults = evaluations.Select(
                e => (e.EvaluationData != null) ? ( new SearchResult()
                    {
                        Name = e.Name,
                        Description = e.EvaluationData.Description,
                        SearchResultItemType =
                            e.IsGxpMode ? SearchResultItemType.RegulatedEvaluation : SearchResultItemType.Evaluation,
                        InstrumentType = default(InstrumentType?),
                        InstrumentId = default(int?),
                        Id = e.EvaluationId,
                        ModifiedDate = e.EvaluationData.ModifiedDate,
                        FolderId = e.Folder.FolderId,
                        ModifiedByUser = e.EvaluationData.SolratoUserModifiedBy,
                        CreatedDate = e.EvaluationData.CreatedDate,
                        CreatedByUser = e.EvaluationData.SolratoUserCreatedBy,
                        SoftwareName = e.EvaluationData.Version != null ? e.EvaluationData.Version.ProductName : "",
                        Version1 = e.EvaluationData.Version != null ? e.EvaluationData.Version.Version1 : 0,
                        Version2 = e.EvaluationData.Version != null ? e.EvaluationData.Version.Version2 : 0,
                        Version3 = e.EvaluationData.Version != null ? e.EvaluationData.Version.Version3 : 0,
                        Version4 = e.EvaluationData.Version != null ? e.EvaluationData.Version.Version4 : 0,
                        PublishedProcedureId = default(Guid?),
                        PublishedProcedureVersion = 0,
                        RunState = default(RunState?),
                        EvaluationVersionNumber = 0,
                        IsGxPEvaluation = e.IsGxpMode,
                        IsReadOnlyVersion = e.EvaluationData == null,
                        RunMethodType = default(MethodTemplateType?)
                    }
                ) :
                (new SearchResult()
                    {
                        Name = e.Name,
                        Description = e.EvaluationDataVersions.OrderByDescending(v=>v.VersionNumber).Take(1).FirstOrDefault().Description,
                        SearchResultItemType =
                            e.IsGxpMode ? SearchResultItemType.RegulatedEvaluation : SearchResultItemType.Evaluation,
                        InstrumentType = default(InstrumentType?),
                        InstrumentId = default(int?),
                        Id = e.EvaluationId,
                        ModifiedDate = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().ModifiedDate,
                        FolderId = e.Folder.FolderId,
                        ModifiedByUser = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().SolratoUserModifiedBy,
                        CreatedDate = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().CreatedDate,
                        CreatedByUser = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().SolratoUserCreatedBy,
                        SoftwareName = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version != null ? e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version.ProductName : "",
                        Version1 = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version != null ? e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version.Version1 : 0,
                        Version2 = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version != null ? e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version.Version2 : 0,
                        Version3 = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version != null ? e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version.Version3 : 0,
                        Version4 = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version != null ? e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().Version.Version4 : 0,
                        PublishedProcedureId = default(Guid?),
                        PublishedProcedureVersion = 0,
                        RunState = default(RunState?),
                        EvaluationVersionNumber = e.EvaluationDataVersions.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault().VersionNumber,
                        IsGxPEvaluation = e.IsGxpMode,
                        IsReadOnlyVersion = e.EvaluationData == null,
                        RunMethodType = default(MethodTemplateType?)
                    }
                ));

            // MethodTemplateType is tested as bit flags, and the ScoutingMethod bit is checked
            // first. A template carrying both the ScoutingMethod and ImmobilizationMethod bits is
            // reported as AnalysisMethod, while one with neither bit is reported as Mdl. The
            // untouched flag value is passed on in RunMethodType, so callers can still see every
            // bit.
            IQueryable<SearchResult> methodResults = methods.Select(m => new SearchResult()
            {
                Name = m.Name,
                Description = m.Description,
                SearchResultItemType = (m.MethodTemplateType & MethodTemplateType.ScoutingMethod) != 0
                    ? SearchResultItemType.AnalysisMethod
                    : ((m.MethodTemplateType & MethodTemplateType.ImmobilizationMethod) != 0
                        ? SearchResultItemType.ImmobilizationMethod
                        : SearchResultItemType.Mdl),
                InstrumentType = default(InstrumentType?),
                InstrumentId = default(int?),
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
                RunMethodType = m.MethodTemplateType
            });

            // Evaluation templates always map to EvaluationMethod. Their user navigations are
            // CreatedBySolratoUser and ModifiedBySolratoUser, matching the names used on Run
            // rather than those on MethodTemplate.
            IQueryable<SearchResult> evalMethodResults = evalTemplates.Select(em => new SearchResult()
            {
                Name = em.Name,
                Description = em.Description,
                SearchResultItemType = SearchResultItemType.EvaluationMethod,
                InstrumentType = default(InstrumentType?),
                InstrumentId = default(int?),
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
                RunMethodType = default(MethodTemplateType?)
            });

            // Combine results
            IQueryable<SearchResult> unionResults = runResults
                .Concat(evalResults)
                .Concat(methodResults)
                .Concat(evalMethodResults);

            // Sort
            IQueryable<SearchResult> searchResults = GetOrderedQuery(sortColumn, ascendingOrder, unionResults.AsNoTracking());

            // Create databalst for results
            PagedList<IBrowseDataItemDal> pagedListResults = new PagedList<IBrowseDataItemDal>();

            // Get total count
            pagedListResults.TotalCount = searchResults.Count();

            // Apply paging
            var pagedResults = searchResults.Skip(skip).Take(take);

            // Execute query, convert to POCO and add to databeans
            IEnumerable<IBrowseDataItemDal> dataBeans = MapSearchResultsToBrowseData(pagedResults.ToList());
            // ToList on the line above runs the paged query, so dataBeans holds at most take
            // items. The count below is taken over searchResults, the sorted set before Skip and
            // Take, so it covers all matches. For example, 57 matches with skip 50 and take 25
            // give 7 entities and a TotalCount of 57.
            pagedListResults.Entities.AddRange(dataBeans);

            // Set count
            pagedListResults.TotalCount = searchResults.Count();

            // return result list
            return pagedListResults;
        }
        #endregion
    }

}
