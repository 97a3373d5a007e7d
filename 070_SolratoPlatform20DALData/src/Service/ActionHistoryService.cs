using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data.Service.Predicate;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Action history service
    /// </summary>
    public partial class ActionHistoryService : IDisposable, IActionHistoryService
    {
        private DatabaseContext _context;
        private readonly bool _isGxPMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionHistoryService"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="isGxPMode">if set to <c>true</c> [is gx p mode].</param>
        public ActionHistoryService(string connectionString, bool isGxPMode)
            : this(new DatabaseContext(connectionString), isGxPMode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionHistoryService"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <remarks>isGxPMode by default is true for sake of backward compatibility</remarks>
        public ActionHistoryService(DatabaseContext context)
            : this(context, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionHistoryService"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="isGxPMode">if set to <c>true</c> [is gx p mode].</param>
        public ActionHistoryService(DatabaseContext context, bool isGxPMode)
        {
            // The context is held for the lifetime of this service and shared by every method, so
            // tracked entities from one call remain visible to later calls.
            _context = context;
            // Stored once at construction; the constructor that takes only a context passes true.
            _isGxPMode = isGxPMode;
        }

        /// <summary>
        /// Get all instruments (distinct InstrumentId)
        /// </summary>
        /// <returns>All instruments</returns>
        public List<IGrouping<int, Instrument>> AllInstruments()
        {
            // Instruments can hold several rows per InstrumentId, so each group collects all rows
            // for one id, with groups ordered by id.
            var allInstruments = _context.Instruments.OrderBy(x => x.InstrumentId).GroupBy(y => y.InstrumentId);
            return ContextExceptionHandling.CatchKnownExceptions(() => allInstruments.AsNoTracking().ToList());
        }

        /// <summary>
        /// Get all chips
        /// </summary>
        /// <returns>All chips</returns>
        public List<Chip> AllChips()
        {
            // Keeps only the rows whose ChipVersion equals the highest version within their ChipId
            // group, so each chip appears once per latest version; two rows sharing that maximum
            // version would both be returned. Results are sorted by Name, then FirstDockDate.
            var chips = _context.Chips.GroupBy(g => g.ChipId).SelectMany(g => g.Where(r => r.ChipVersion == g.Max(y => y.ChipVersion))).OrderBy(x => x.Name).ThenBy(x => x.FirstDockDate);
            return ContextExceptionHandling.CatchKnownExceptions(() => chips.AsNoTracking().ToList());
        }

        /// <summary>
        /// Get the array of immobilization history activities for a specific chip
        /// </summary>
        /// <param name="chipId">The chip idetifier</param>
        /// <returns>Any immobilization history (may be empty if there is none)</returns>
        public List<ActivityHistory> GetImmobilizationActivityHistoriesByChipId(Guid chipId)
        {
            // Include pulls in each checkpoint together with its checkpoint spots in one query;
            // activity histories with no immobilization checkpoint are excluded. Returns an empty
            // list when the chip has none.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.ActivityHistories.AsNoTracking().Include(x => x.ImmobilizationCheckpoint.Spots).Where(x => x.ImmobilizationCheckpoint != null && x.ImmobilizationCheckpoint.Chip.ChipId == chipId).ToList());
        }

        /// <summary>
        /// Get chip with specifi version
        /// </summary>
        /// <param name="chipId">The chip identifier</param>
        /// <param name="chipVersion">The chip version</param>
        /// <returns>The chip with specified id and version</returns>
        public Chip GetChipWithChipSpotsAndSpots(Guid chipId, int chipVersion)
        {
            // Kept as a deferred query; it executes at FirstOrDefault below, after the spots are
            // already tracked. Because it is not AsNoTracking, the returned chip is attached to
            // this context.
            var chip = ContextExceptionHandling.CatchKnownExceptions(() => _context.Chips.Where(x => x.ChipId == chipId && x.ChipVersion == chipVersion).Include(x => x.ChipSpots));
            var spots = ContextExceptionHandling.CatchKnownExceptions(() => _context.Spots.Where(x => x.ChipSpots.Any(y => y.Chip.ChipId == chipId && y.Chip.ChipVersion == chipVersion)));
            // Materializing the spots loads them into the tracked context, so relationship fix-up
            // attaches them to the ChipSpots of the chip returned below. The list itself is never
            // read, but removing this line leaves those spots unloaded.
            var unused = spots.ToList();
            return chip.FirstOrDefault();
        }

        /// <summary>
        /// Gets the ImmobilizationCheckpoint for the provided GUID
        /// </summary>
        /// <param name="immobilizationCheckpointId">The immobilizationCheckpointId</param>
        /// <returns>The ImmobilizationCheckpoint</returns>
        public ImmobilizationCheckpoint GetImmobilizationCheckpoint(Guid immobilizationCheckpointId)
        {
            // Find returns an entity already tracked by this context without a database query,
            // otherwise it queries; null means no checkpoint has that id.
            var checkpoint = ContextExceptionHandling.CatchKnownExceptions(() => _context.ImmobilizationCheckpoints.Find(immobilizationCheckpointId));
            if (checkpoint == null)
            {
                return null;
            }

            // Loads only the Spots collection of the tracked checkpoint, ordered by FlowChannel
            // then FlowCell, so callers receive spots in that order without sorting again.
            _context.Entry(checkpoint).Collection(c => c.Spots).Query().OrderBy(s => s.FlowChannel).ThenBy(s => s.FlowCell).Load();
            return checkpoint;
        }

        /// <summary>
        /// Get all solrato users
        /// </summary>
        /// <returns>All solrato users</returns>
        public List<SolratoUser> AllSolratoUsers()
        {
            var users = _context.SolratoUsers.OrderBy(x => x.FullName);
            return ContextExceptionHandling.CatchKnownExceptions(() => users.AsNoTracking().ToList());
        }

        /// <summary>
        /// Get filters that were defined by the user
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>All filters defined by user</returns>
        public List<ActionHistoryFilter> AllActionHistoryFilters(Guid userId)
        {
            // Filters are matched by the owning user's id, so one user never sees another user's
            // filters.
            var filters = _context.ActionHistoryFilters.Where(x => x.SolratoUser.UserId == userId);
            return ContextExceptionHandling.CatchKnownExceptions(() => filters.AsNoTracking().ToList());
        }

        /// <summary>
        /// Add a new action history filter
        /// </summary>
        /// <param name="name">The name of filter</param>
        /// <param name="xmlData">The filter data</param>
        /// <param name="userId">The user idetifier</param>
        public void AddFilter(string name, string xmlData, Guid userId)
        {
            // If the user is not found, the filter is saved with no owning user.
            var user = ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Find(userId));

            var filter = new ActionHistoryFilter
                {
                    FilterData = xmlData,
                    Name = name,
                    LastUsedDate = DateTimeOffset.Now,
                    SolratoUser = user
                };

            ContextExceptionHandling.CatchKnownExceptions(() => _context.ActionHistoryFilters.Add(filter));
            // Add only stages the filter; nothing reaches the database until SaveChanges runs.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        /// <summary>
        /// Update existing action histor filter
        /// </summary>
        /// <param name="id">The filter identifier</param>
        /// <param name="xmlData">New filter data</param>
        public void UpdateFilterData(int id, string xmlData)
        {
            // If no filter has this id, Find returns null and the assignment below throws.
            var filter = ContextExceptionHandling.CatchKnownExceptions(() => _context.ActionHistoryFilters.Find(id));
            filter.FilterData = xmlData;
            // Saving updated data also counts as a use of the filter, so LastUsedDate moves
            // forward.
            filter.LastUsedDate = DateTimeOffset.Now;

            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        /// <summary>
        /// Deletes an existing ActionHistoryFilter
        /// </summary>
        /// <param name="id">The filter indentifier</param>
        public void DeleteFilter(int id)
        {
            // Find returns null for an unknown id, and Remove is then handed null.
            var filter = ContextExceptionHandling.CatchKnownExceptions(() => _context.ActionHistoryFilters.Find(id));
            ContextExceptionHandling.CatchKnownExceptions(() => _context.ActionHistoryFilters.Remove(filter));
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        /// <summary>
        /// Add a user defined entry to history
        /// </summary>
        /// <param name="details">The message string</param>
        /// <param name="userId">The user id</param>
        /// <param name="instrument">instrument</param>
        /// <param name="chip">chip</param>
        public void AddUserDefinedAction(string details, Guid userId, Instrument instrument, Chip chip)
        {
            // Find returns null when no user has this id.
            var user = ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Find(userId));

            // Callers may pass instances that are detached or only partly populated; looking them
            // up again by their full key (id plus version) links the entry to the stored rows. A
            // null argument leaves that reference empty.
            Instrument completeInstrument = instrument != null ? ContextExceptionHandling.CatchKnownExceptions(() => _context.Instruments.Find(instrument.InstrumentId, instrument.Version)) : null;

            Chip completeChip = chip != null ? ContextExceptionHandling.CatchKnownExceptions(() => _context.Chips.Find(chip.ChipId, chip.ChipVersion)) : null;

            var action = new ActionHistoryUserDefined
            {
                Details = details,
                Instrument = completeInstrument,
                Chip = completeChip,
                Time = new DateTimeOffset(DateTime.Now),
                UserId = user.UserId,
                IdentityName = user.IdentityName
            };

            ContextExceptionHandling.CatchKnownExceptions(() => _context.ActionHistoryUserDefines.Add(action));
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        /// <summary>
        /// Gets paged table rows for a given page size
        /// </summary>
        /// <param name="skipItems">Items to skip</param>
        /// <param name="take">Items to take</param>
        /// <param name="ascendingOrder">The order by data time asc/desc</param>
        /// <param name="runExpression">The run search expression</param>
        /// <param name="userExpression">The user search expression</param>
        /// <param name="evaluationExpression">The evaluation search expression</param>
        /// <param name="allowedClientVersionExpression">The allowed client version search expression</param>
        /// <param name="folderExpression">The folder search expression</param>
        /// <param name="evaluationTemplateExpression">The evaluation template search expression</param>
        /// <param name="publishedProcedureExpression">The published procedure search expression</param>
        /// <param name="methodTemplateExpression">The method template search expression</param>
        /// <param name="userDefinedExpression">The user defined search expression</param>
        /// <param name="signaturesConfigExpression">The singnature config search expression</param>
        /// <param name="predictionModelExpression">The prediction mode search expression</param>
        /// <returns>
        /// List of paged table rows for a given filter
        /// </returns>
        public PagedList<ActionHistoryResult> GetActionHistoryPagedRows(int skipItems, int take, bool ascendingOrder, PredicateExpression<ActionHistoryRun> runExpression, PredicateExpression<ActionHistoryUser> userExpression,
                                                                                  PredicateExpression<ActionHistoryEvaluation> evaluationExpression, PredicateExpression<ActionHistoryAllowedClientVersion> allowedClientVersionExpression,
                                                                                  PredicateExpression<ActionHistoryFolder> folderExpression, PredicateExpression<ActionHistoryEvaluationTemplate> evaluationTemplateExpression,
                                                                                  PredicateExpression<ActionHistoryPublishedProcedure> publishedProcedureExpression, PredicateExpression<ActionHistoryMethodTemplate> methodTemplateExpression,
                                                                                  PredicateExpression<ActionHistoryUserDefined> userDefinedExpression, PredicateExpression<ActionHistorySignaturesConfig> signaturesConfigExpression,
                                                                                  PredicateExpression<ActionHistoryPredictionModel> predictionModelExpression)
        {
            // The helper builds and runs the filtered, paged query; wrapping the call here means
            // errors raised while it runs pass through the same known-exception handling as the
            // other queries.
            return ContextExceptionHandling.CatchKnownExceptions(() => GetActionHistoryPagedRowsHelperMethod(skipItems, take, ascendingOrder, runExpression, userExpression, evaluationExpression, allowedClientVersionExpression, folderExpression, evaluationTemplateExpression, publishedProcedureExpression, methodTemplateExpression, userDefinedExpression, signaturesConfigExpression, predictionModelExpression));
        }
    }
}
