/*
 * Reads Run rows through the Entity Framework context held by a ContextManager and turns them into
 * browse data. GetRun maps one run straight to RunBrowseDataDal. The paged folder listing works in
 * steps: it filters by folder, service mode and GxP mode, projects to SearchResult inside the
 * query, orders through ReaderCommon, then maps only the requested page. The context is fetched
 * from the manager on every access, so each query uses whatever context the manager holds at that
 * moment. The two predicate methods return unexecuted queries and are not wrapped in
 * ContextExceptionHandling.CatchKnownExceptions, unlike the other public methods.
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
    public class RunReader
    {
        private readonly ContextManager _contextManager;

        /// <summary>
        /// Re-read on each use rather than cached, so a context swapped inside the manager is
        /// picked up by the next query.
        /// </summary>
        private DatabaseContext Context => _contextManager.Context;

        /// <summary>
        /// Internal, so instances are only created within this assembly, which supplies the shared
        /// ContextManager.
        /// </summary>
        internal RunReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// The predicate is an expression tree, so it must be translatable to SQL; nothing runs
        /// until the caller enumerates the result.
        /// </summary>
        public IEnumerable<Guid> GetMatchingRunIds(Expression<Func<Run, bool>> predicate) => Context.Runs
            .Where(predicate)
            .Select(r => r.RunId);

        /// <summary>
        /// Eager-loads these navigation properties in the same query, so callers can read users,
        /// folder, version and instrument from the returned runs.
        /// </summary>
        public IEnumerable<Run> GetMatchingRuns(Expression<Func<Run, bool>> predicate) => Context.Runs
            .Where(predicate)
            .Include(r => r.CreatedBySolratoUser)
            .Include(r => r.RunType)
            .Include(r => r.ModifiedBySolratoUser)
            .Include(r => r.Folder)
            .Include(r => r.Version)
            .Include(r => r.Instrument);

        public RunBrowseDataDal GetRun(Guid runId)
        {
            // Returns null when no run has the given id.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                var run = Context.Runs
                    .Where(r => r.RunId == runId)
                    .Include(r => r.CreatedBySolratoUser)
                    .Include(r => r.RunType)
                    .Include(r => r.ModifiedBySolratoUser)
                    .Include(r => r.Folder)
                    .Include(v => v.Version)
                    .Include(v => v.RunType)
                    .Include(v => v.Instrument)
                    .FirstOrDefault();

                if (run == null)
                {
                    return null;
                }

                // Version may be absent, giving null software name and version, and a missing
                // procedure version becomes 0. Folder, Instrument and RunType are read without
                // null checks, so those relations must be loaded for every run.
                return new RunBrowseDataDal
                {
                    RunId = run.RunId,
                    FolderId = run.Folder.FolderId,
                    Name = run.Name,
                    Description = run.Description,
                    CreatedDate = run.CreateDate,
                    ModifiedDate = run.ModifiedDate,
                    CreatedByUser = run.CreatedBySolratoUser,
                    ModifiedByUser = run.ModifiedBySolratoUser,
                    SoftwareName = run.Version?.ProductName,
                    SoftwareVersion = run.Version?.SoftwareVersion,
                    InstrumentType = run.Instrument.Type,
                    InstrumentId = run.Instrument.InstrumentId,
                    PublishedProcedureId = run.PublishedProcedureId,
                    PublishedProcedureVersion = run.PublishedProcedureVersion ?? 0,
                    RunState = run.State.ToString(),
                    IsDone = Run.RunIsDone(run.State),
                    RunType = run.PublishedProcedureId != null
                        ? RunTypeBrowseDataDal.RegulatedRun
                        : run.RunType.ServiceModeRequired
                            ? RunTypeBrowseDataDal.ServiceRun
                            : run.RunType.Application == "ToolDriver" &&
                              (run.RunType.TypeOfRun == "SystemCheck112" ||
                               run.RunType.TypeOfRun == "SystemCheck114")
                                ? RunTypeBrowseDataDal.MaintenanceRun
                                : run.RunType.Application == "Immobilization"
                                    ? RunTypeBrowseDataDal.ImmobilizationRun
                                    : RunTypeBrowseDataDal.AnalysisRun
                };
            });
        }

        /// <summary>
        /// False both for a run in another state and for an id that matches no run.
        /// </summary>
        public bool IsRunInRunningState(Guid itemId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return Context.Runs.Any(x => x.RunId == itemId && x.State == RunState.Running);
            });
        }

        public PagedList<RunBrowseDataDal> GetPagedRunsByFolderId(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn,
            bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>

            GetPagedRunsByFolderIdHelperMethod(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, gxPItemsMode));
        }

        private PagedList<RunBrowseDataDal> GetPagedRunsByFolderIdHelperMethod(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn,
            bool ascendingOrder, bool isServiceMode, GxPItemsModeDal gxPItemsMode)
        {
                // Starts from the folder and service-mode filter, then eager-loads the relations
                // the projection below reads.
                var query = RunsInFolderQuery(selectedFolderId, isServiceMode)
                    .Include(r => r.CreatedBySolratoUser)
                    .Include(r => r.RunType)
                    .Include(r => r.ModifiedBySolratoUser)
                    .Include(r => r.Folder)
                    .Include(r => r.Version)
                    .Include(r => r.Instrument);

                // GxP filtering applies only outside service mode; in service mode every run in
                // the folder is listed whatever gxPItemsMode is.
                if (!isServiceMode)
                {
                    if (gxPItemsMode == GxPItemsModeDal.GxpAndTools)
                    {
                        // Keeps regulated runs plus the ToolDriver system-check runs that GetRun
                        // classifies as maintenance.
                        query = query.Where(r => r.PublishedProcedureId != null || (r.RunType.Application == "ToolDriver" &&
                                                                                   (r.RunType.TypeOfRun == "SystemCheck112" ||
                                                                                    r.RunType.TypeOfRun == "SystemCheck114")));
                    }
                    // GxpOnly keeps runs with a published procedure and NormalOnly keeps those
                    // without; any other mode adds no filter here.
                    if (gxPItemsMode == GxPItemsModeDal.GxpOnly || gxPItemsMode == GxPItemsModeDal.NormalOnly)
                    {
                        query = query.Where(r => gxPItemsMode == GxPItemsModeDal.GxpOnly ? r.PublishedProcedureId != null : r.PublishedProcedureId == null);
                    }
                }

                // Projected inside the query so the type chain is computed by the database. A
                // missing Version becomes an empty name and zero version parts, and the evaluation
                // fields are fixed because runs have none.
                var searchResults = query
                    .Select(r =>
                        new SearchResult
                        {
                            Name = r.Name,
                            Description = r.Description,
                            SearchResultItemType =  r.PublishedProcedureId != null
                                ? SearchResultItemType.RegulatedRun
                                : r.RunType.ServiceModeRequired
                                    ? SearchResultItemType.ServiceRun
                                    :r.RunType.Application == "ToolDriver" &&
                                     (r.RunType.TypeOfRun == "SystemCheck112" ||
                                      r.RunType.TypeOfRun == "SystemCheck114")
                                        ? SearchResultItemType.MaintenanceRun
                                        :r.RunType.Application == "Immobilization"
                                            ? SearchResultItemType.ImmobilizationRun
                                            :r.RunType.Application == "InteractiveRun"
                                                ? SearchResultItemType.InteractiveRun
                                                : SearchResultItemType.AnalysisRun,
                            InstrumentType = r.Instrument.Type,
                            InstrumentId =  r.Instrument.InstrumentId,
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
                            IsReadOnlyVersion = false
                        });

                var orderedResult = ReaderCommon.GetOrderedQuery(sortColumn, ascendingOrder, searchResults);

                // Materialises every matching id in sort order, a separate query from the page
                // fetch below, so the list knows the full result size. For example, 35 matches
                // give 35 ids.
                var pagedList = new PagedList<RunBrowseDataDal>(orderedResult.Select(r => r.Id).ToList());

                // Paging comes after ordering, so with skip 20 and take 10 over those 35 matches,
                // Items receives runs 21 to 30. Cast throws if the mapper returns anything that is
                // not a RunBrowseDataDal.
                var runs = ReaderCommon.MapSearchResultsToBrowseData(orderedResult.Skip(skip).Take(take).ToList()).Cast<RunBrowseDataDal>();
                pagedList.Items.AddRange(runs);

                return pagedList;
        }

        private IQueryable<Run> RunsInFolderQuery(Guid selectedFolderId, bool isServiceMode)
        {
            // Outside service mode, comparing with isServiceMode (false on this branch) keeps only
            // runs whose type does not require service mode. In service mode all runs in the
            // folder pass.
            return !isServiceMode
                       ? Context.Runs.Where(r => r.Folder.FolderId == selectedFolderId && r.RunType.ServiceModeRequired == isServiceMode)
                       : Context.Runs.Where(r => r.Folder.FolderId == selectedFolderId);
        }
    }
}
