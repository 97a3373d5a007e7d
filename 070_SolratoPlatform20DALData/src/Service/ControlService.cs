/*
 * Reads and writes run-related data through one Entity Framework DatabaseContext that the service
 * owns and releases in Dispose. Every query, insert, delete and save goes through
 * ContextExceptionHandling.CatchKnownExceptions. Add and Remove only stage changes in the context,
 * and nothing reaches the database until Save is called. GetWholeRunTableByTable first loads a
 * run's related tables into the same context, then returns the Run entity, so entity framework
 * fix-up can attach the already tracked rows to its navigation properties.
 */
namespace Solrato.Platform20.DAL.Data.Service
{
    using Solrato.Platform20.DAL.Entity.Models;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public partial class ControlService : IControlService, IDisposable
    {
        /// <summary>
        /// Shared by every method. It is either created from a connection string or supplied by the
        /// caller, and in both cases Dispose disposes it and sets the field to null.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// This constructor can be used to set the internal data context to use.
        /// </summary>
        public ControlService(string connectionString)
        {
            // The context is built from the connection string, and its proxy setting keeps the
            // context's own default.
            _context = new DatabaseContext(connectionString);
        }
        
        /// <summary>
        /// Testing & Automation constructor
        /// </summary>
        protected ControlService(DatabaseContext context, bool proxyCreationEnabled)
        {
            // The argument is checked before anything is assigned, so a null context fails here
            // and not on the first query.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
            // This setting applies to every query made through this context. When it is false,
            // entity framework returns plain entity instances instead of dynamic proxies, so
            // related data cannot be lazy loaded and must be loaded explicitly.
            _context.Configuration.ProxyCreationEnabled = proxyCreationEnabled;
        }


        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is skipped because Dispose(true) has already released the context.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // When called with false there is nothing to release, because the only resource is a
            // managed object.
            if (!disposing) return;

            // A second call finds the field already null and returns, so the context is disposed
            // only once.
            if (_context == null) return;
            _context.Dispose();
            _context = null;
        }

        /// <summary>
        /// Reads the runs made on one chip.
        /// Intended to be used for ImmobilizationRun listing and only returns main table data.
        /// </summary>
        public List<Run> GetImmobilizationRunsByChipId(Guid chipId)
        {
            // Filters on the chip key through the Chip navigation property, and no related tables
            // are included. If no run matches, the result is an empty list.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
              _context.Runs
                  .Where(x => x.Chip.ChipId == chipId)
                  .ToList());
        }

        public List<Axistype> AllAxisType()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.AxisTypes.ToList());
        }

        public MethodTemplate GetMethodTemplateById(Guid methodTemplateId)
        {
            // Folder, Version and Features are loaded eagerly in the same query. If no template
            // has this id, FirstOrDefault returns null.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.MethodTemplates.Where(x => x.MethodTemplateId == methodTemplateId)
                    .Include(x => x.Folder)
                    .Include(x => x.Version)
                    .Include(x => x.Features)
                .FirstOrDefault());
        }

        /// <summary>
        /// Reads all data needed for one run.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "runMetaData")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "version")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "instrument")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ifc")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "chipSpot")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "chip")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "spots")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cm")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ax")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "df")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "xd")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "rp")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "im")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "id")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "tc")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cu")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cmeta")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ce")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "cy")]
        public Run GetWholeRunTableByTable(Guid runId)
        {
            // The helper returns 0, and that value is ignored. The helper is called only to load
            // the run's related rows into the context, and it is wrapped separately, so its
            // exceptions pass through the same handling.
            ContextExceptionHandling.CatchKnownExceptions(() => GetWholeRunTableByTableHelperMethod(runId));

            // If no Run has this id, the result is null. Any related rows loaded by the helper
            // remain tracked in the context either way.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Runs
                    .Where(r => r.RunId == runId)
                    .Include(x => x.RunType)
                    .Include(x => x.Folder)
                    .Include(x => x.PublishedVersion)
                    .Include(x => x.CreatedBySolratoUser)
                .FirstOrDefault());
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "EntityFramework requires excessive class coupling")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Related object need to be read into the db context")]
        private int GetWholeRunTableByTableHelperMethod(Guid runId)
        {
            // Each statement below is its own database query, and ToList forces it to run. The
            // locals are never read; what matters is that the rows are now tracked. Each filter
            // follows navigation properties back to the run, for example TimeCorrection to Curve
            // to Cycle to Run.
            var runMetaData = _context.RunMetadata.Where(r => r.Run.RunId == runId).ToList();
            var cycles = _context.Cycles
                .Where(r => r.Run.RunId == runId)
                .ToList();
            var cycleEvents = _context.CycleEvents
                .Where(r => r.Cycle.Run.RunId == runId)
                .ToList();
            var cycleMetaData = _context.CycleMetadata
                .Where(r => r.Cycle.Run.RunId == runId)
                .ToList();
            var curves = _context.Curves
                .Where(r => r.Cycle.Run.RunId == runId)
                .ToList();
            var timeCorrections = _context.TimeCorrections
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();
            var injectData = _context.InjectData
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();
            // Inject metadata is one level deeper than the other curve data: InjectData, then
            // Curve, Cycle and Run.
            var injectMetaData = _context.InjectMetadata
                .Where(r => r.InjectData.Curve.Cycle.Run.RunId == runId)
                .ToList();
            var reportPoints = _context.ReportPoints
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();
            var xDeltaValues = _context.XDeltaValues
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();
            var dipWarnings = _context.DipWarnings
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();

            // Axis types are queried twice, once through the X curves and once through the Y
            // curves. An axis type used on both sides resolves to the same tracked instance.
            var axistypes = _context.AxisTypes
                .Where(r => r.XCurves.Any(y => y.Cycle.Run.RunId == runId))
                .ToList();
            var yCurveAxisTypes = _context.AxisTypes
                .Where(r => r.YCurves.Any(y => y.Cycle.Run.RunId == runId))
                .ToList();

            var curveMetadata = _context.CurveMetadata
                .Where(r => r.Curve.Cycle.Run.RunId == runId)
                .ToList();
            // Spots are selected when at least one of their curves belongs to a cycle of this run.
            var spots = _context.Spots
                .Where(r => r.Curves.Any(y => y.Cycle.Run.RunId == runId))
                .ToList();
            var chips = _context.Chips
                .Where(r =>
                    r.Runs.Any(y => y.RunId == runId))
                .ToList();
            // Chip spots are reached through the chip, not through the curves. All spots of a chip
            // that ran this run are therefore loaded, including spots without curves.
            var chipSpot = _context.ChipSpots
                .Where(r => r.Chip.Runs.Any(y => y.RunId == runId))
                .ToList();
            var ifc = _context.Ifcs
                .Where(i => i.Runs.Any(y => y.RunId == runId))
                .ToList();
            var instrument = _context.Instruments
                .Where(i => i.Runs.Any(y => y.RunId == runId))
                .ToList();
            var version = _context.Versions
                .Where(v => v.Runs.Any(r => r.RunId == runId))
                .ToList();

            // Returns the constant 0 whatever was loaded.
            return 0;
        }

        /// <summary>
        /// The template is marked as Added in the context and is written only by the next Save.
        /// </summary>
        public void Add(MethodTemplate methodTemplate)
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.MethodTemplates.Add(methodTemplate));
        }

        public void Add(RunType item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.RunTypes.Add(item));
        }

        public void Add(Run item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Runs.Add(item));
        }

        /// <summary>
        /// Writes every change staged by Add and Remove, and any edits to tracked entities, in one
        /// SaveChanges call.
        /// </summary>
        public void Save()
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.SaveChanges());
        }

        public Folder GetFolder(Guid folderId)
        {
            // Find returns an already tracked entity without querying the database, queries
            // otherwise, and returns null when nothing matches.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Folders.Find(folderId));
        }

        public SolratoUser GetUser(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.SolratoUsers.Find(userId));
        }

        public Entity.Models.Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
             _context.Versions.Find(versionId));
        }

        public Instrument GetInstrument(int instrumentId, short version)
        {
            // The order of the key values, instrument id then version, must match the composite
            // key order of Instrument in the model.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Instruments.Find(instrumentId, version));
        }


        public Ifc GetIfc(Guid ifcId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
              _context.Ifcs.Find(ifcId));
        }

        public bool HasChanges()
        {
            // Reports pending tracked changes, including adds and removes that Save has not yet
            // written.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.ChangeTracker.HasChanges());
        }

        /// <summary>
        /// Reads the detector reads of one run together with the interface of each dip's spot.
        /// </summary>
        public List<DetectorRead> GetDetectorReadsByRunId(Guid runId)
        {
            // The Select inside Include loads each read's Dips, each dip's Spot, and that spot's
            // Ifc in one query.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                    _context.DetectorReads
                        .Where(x => x.Run.RunId == runId)
                        .Include(x => x.Dips.Select(y => y.Spot.Ifc))
                        .ToList());
        }

        public void Remove(MethodTemplate method)
        {
            // The template is marked as Deleted and is removed from the database only by the next
            // Save. It must belong to this context.
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.MethodTemplates.Remove(method));
        }

        /// <summary>
        /// Gets publishedProcedureName by versionId
        /// </summary>
        public string GetPublishedProcedureName(Guid publishedVersionId)
        {
            // The published procedure is looked up by its key, which is passed as
            // publishedVersionId. If nothing is found, pp is null and the method returns null.
            var pp = ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.PublishedProcedures.Find(publishedVersionId));

            return pp?.Name;
        }

        /// <summary>
        /// Gets publishedProcedureDescription by versionId
        /// </summary>
        public string GetPublishedProcedureDescription(Guid publishedVersionId, int versionNumber)
        {
            // This Find uses a composite key of id and version number. Because of the
            // null-conditional, a missing version gives null instead of an exception.
            var pv = ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.PublishedVersions.Find(publishedVersionId, versionNumber));

            return pv?.Description;
        }

        /// <summary>
        /// Returns if runName is unique within folderId
        /// </summary>
        public bool IsRunNameUnique(string runName, Guid folderId)
        {
            // The database evaluates this check. It returns true when no run in the folder has the
            // same name, so the comparison follows the database's collation rules.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                !_context.Runs.Any(x => x.Name == runName && x.Folder.FolderId == folderId));
        }

    }
}
