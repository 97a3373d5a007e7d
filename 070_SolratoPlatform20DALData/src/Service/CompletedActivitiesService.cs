using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using System.Data.Entity;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class CompletedActivitiesService : ICompletedActivitiesService, IDisposable
    {
        private DatabaseContext _context;

        public CompletedActivitiesService(string connectionString) :
            this(new DatabaseContext(connectionString))
        {
        }

        public CompletedActivitiesService(DatabaseContext context)
        {
            _context = context;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (_context == null)
                return;

            _context.Dispose();
            _context = null;
        }

        /// <summary>
        /// Retrieve the 'latest' completedActivities purposed for the CompletedRuns module HOME page. 
        /// The returned data represents the latest run of each combination of run type application 
        /// and type of run.
        /// </summary>
        public List<ActivityHistory> GetLatestActivities(Predicate.PredicateExpression<ActivityHistory> searchCriteria)
        {
            //first the base query
            var baseQuery = _context.ActivityHistories.Where(searchCriteria);

            //now the 'latest' query by first grouping by {run type application and type of run} and then selecting the latest run from each group
            var latestQuery = from run in baseQuery
                              group run by new { Application = run.RunType.Application, TypeOfRun = run.RunType.TypeOfRun } into g
                              select g.OrderByDescending(r => r.StartDate)
                              .FirstOrDefault();

            //lastly we need the included entities and the AsNoTracking for the 'readonly' performance increase
            var filteredQuery = latestQuery.Include(x => x.RunType);

            // Each group yields only its newest run by StartDate; if two runs share that date,
            // which one is returned is not fixed by the query.
            return ContextExceptionHandling.CatchKnownExceptions(
                () =>
                {
                    return filteredQuery.AsNoTracking().ToList();
                });
        }

        /// <summary>
        /// Retrieve a paged list of completed activities including the instrument name, the user name and the run type
        /// </summary>
        /// <param name="skip">The number of results to skip, only these will be returned in the paged list</param>
        /// <param name="take">How many enries to return (at most).</param>
        /// <param name="searchCriteria">A filter to apply to the queried data</param>
        public PagedList<ActivityHistory> GetPagedActivitiesList(int skip, int take, Predicate.PredicateExpression<ActivityHistory> searchCriteria)
        {
            // Ordering comes before Skip and Take because paging over an unordered query has no
            // stable meaning; newest runs come first.
            var semiFilteredQuery = _context.ActivityHistories
                .Where(searchCriteria)
                .Include(x => x.SolratoUser)
                .Include(x => x.RunType)
                .Include(x => x.Instrument)
                .OrderByDescending(x => x.StartDate)
                .AsNoTracking();

            // The count runs as a separate query before the page is read and is not covered by
            // CatchKnownExceptions, so it reports all matches, not just the page, and may differ
            // if data changes in between. For example, 45 matches with skip 40 and take 10 give
            // TotalCount 45 and 5 entities.
            var totalCount = semiFilteredQuery.Count();
            var completedActivitiesList = semiFilteredQuery.Skip(skip).Take(take).ToList();

            PagedList<ActivityHistory> pagedActivityList = new PagedList<ActivityHistory>()
            {
                TotalCount = totalCount
            };

            pagedActivityList.Entities.AddRange(completedActivitiesList);
            return pagedActivityList;
        }

        public List<Instrument> AllUsedInstruments()
        {
            // Only instruments referenced by at least one activity history are returned; the
            // filter runs in the database as an EXISTS subquery.
            var query = _context.Instruments.Where((i) => _context.ActivityHistories.Any(ah => ah.Instrument.InstrumentId == i.InstrumentId));

            return ContextExceptionHandling.CatchKnownExceptions(
                () =>
                {
                    return query.AsNoTracking().ToList();
                });
        }

        public bool ExistsRun(Guid runId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(
                () => 
                {
                    return _context.Runs.Any(x => x.RunId == runId);
                });
        }

        public Version RunSoftwareVersion(Guid runId)
        {
            // Returns null when no version is linked to the run, including when the run does not
            // exist.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Versions.FirstOrDefault(x => x.Runs.Any(r => r.RunId == runId)));
        }
    }
}
