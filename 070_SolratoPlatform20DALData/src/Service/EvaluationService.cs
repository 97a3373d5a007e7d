#define CODE_ANALYSIS
#pragma warning disable CA1502 // Avoid excessive complexity

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Data.EvalMapping;
using Solrato.Platform20.DAL.Data.EvalMapping.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase;
using FitSettingsEntity =
    Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// The service class for all evaluation functions.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Accessing the evaluation from the database must involve many data types.")]
    public class EvaluationService : IDisposable
    {
        #region Private Data

        private DatabaseContext _context;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connectionString">The connection string for the database.</param>
        public EvaluationService(string connectionString) : this(new DatabaseContext(connectionString))
        { }

        /// <summary>
        /// Constructor for unit testing only.
        /// </summary>
        /// <param name="context">The EF Context from the database.</param>
        protected EvaluationService(DatabaseContext context)
        {
            _context = context;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Open the runs list of sensorgram and create a new evaluation data version for the list of runs.
        /// </summary>
        /// <param name="runIdList">List of Run Id's of runs to be opened.</param>
        /// <returns>Created evaluation model.</returns>
        public EvaluationVersionModel OpenRunsAndCreateEvaluation(List<Guid> runIdList)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return OpenRunsAndCreateEvaluationHelperMethod(runIdList);
            });
        }

        private EvaluationVersionModel OpenRunsAndCreateEvaluationHelperMethod(List<Guid> runIdList)
        {
            // This check must come before CreateNewEvaluation. The new evaluation goes into Local,
            // and after that any further open on this context fails the check.
            ValidateNumberOfOpenedEvaluations();

            // The evaluation is added to the context before any runs are attached. If GetRuns or
            // First() throws, it stays in Local and blocks any further open on this service.
            Evaluation evaluation = CreateNewEvaluation();

            List<Run> runs = GetRuns(runIdList);
            // An empty or unmatched runIdList leaves runs empty, and First() then throws. Ids that
            // are not found are skipped without notice, so the name reflects only the runs that
            // were found.
            evaluation.Name = runs.Count > 1 ? "Multiple runs" : runs.First().Name;
            foreach (Run run in runs)
            {
                evaluation.Runs.Add(run);
            }

            return EvaluationVersionModel.CreateNewUnsavedEvaluation(evaluation);
        }

        /// <summary>
        /// Retrieve standard report points.
        /// </summary>
        /// <param name="evaluationEntity">The evaluation entity to which we will add the predefined report points.</param>
        public virtual void OpenReportPointDefinitions(EvaluationEntity evaluationEntity)
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                OpenReportPointDefinitionsHelperMethod(evaluationEntity);
            });
        }
        /// <summary>
        /// Helper method for above.
        /// </summary>
        private static void OpenReportPointDefinitionsHelperMethod(
            EvaluationEntity evaluationEntity)
        {
            if (evaluationEntity == null)
            {
                throw new ArgumentNullException(nameof(evaluationEntity));
            }

            evaluationEntity.ReportPointDefinitions =
                    ReportPointDefinitionReader.Read();
            
            // Everything read from the definition source is flagged as predefined, so it can be
            // told apart from report points added later.
            evaluationEntity.ReportPointDefinitions.ForEach(e => e.IsPredefined = true);
        }

        public List<Run> GetImmobilizationRunsByChipId(Guid chipId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetImmobilizationRunsByChipIdHelperMethod(chipId);
            });
        }

        private List<Run> GetImmobilizationRunsByChipIdHelperMethod(Guid chipId)
        {
            // The join yields one row per chip spot whose RunId matches the run, so a run can
            // appear more than once in the list.
            return (from run in _context.Runs
                from chipSpot in run.Chip.ChipSpots
                where run.Chip.ChipId == chipId && chipSpot.RunId == run.RunId
                select run).ToList();
        }

        /// <summary>
        /// Retrieves the chip with the provided id from the database
        /// </summary>
        /// <param name="chipId">Id of chip to retrieve</param>
        /// <returns>The retrieved chip, the resulting chip type (CxChip or CmChip) 
        /// depends on the provided Guid id.</returns>
        public Chip GetChip(Guid chipId, int chipVersion)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetChipHelperMethod(chipId, chipVersion);
            });
        }

        /// <summary>
        /// Helper method for the above.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            MessageId = "chipSpot")]
        private Chip GetChipHelperMethod(Guid chipId, int chipVersion)
        {
            // The ChipSpots are loaded with their Spot only so that they sit in the context and
            // attach to the Chip returned below. The list itself is not used.
            _context.ChipSpots.Where(r => r.Chip.ChipId == chipId && r.Chip.ChipVersion == chipVersion)
                                                   .Include(s => s.Spot)
                                                   .ToList();  // Note: Needed to load ChipSpot.Spot.  
                                                               // For now loading the list and ignoring it (see below)
            return _context.Chips.FirstOrDefault(r => r.ChipId == chipId);
        }

        /// <summary>
        /// Retrieves the evaluation with the provided id from the database.
        /// Will only work if there are no evaluations already opened.
        /// </summary>
        /// <param name="evaluationId">Id of evaluation to be opened.</param>
        /// <returns>The evaluation resulting from the given id,
        /// will be empty if none found.</returns>
        public EvaluationVersionModel OpenEvaluation(Guid evaluationId)
        {
            return new EvaluationVersionModel(ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return OpenEvaluationHelperMethod(evaluationId);
            }));
        }

        /// <summary>
        /// Retrieves the evaluation and version with the provided id and version number from the database.
        /// Will only work if there are no evaluations already opened.
        /// </summary>
        /// <param name="evaluationId">Id of evaluation to be opened.</param>
        /// <param name="versionNumber">Version number of the version to be opened.</param>
        /// <returns>The evaluation resulting from the given id,
        /// will be empty if none found.</returns>
        public EvaluationVersionModel OpenEvaluationVersion(Guid evaluationId, int versionNumber)
        {
            return new EvaluationVersionModel(ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return OpenEvaluationVersionHelperMethod(evaluationId, versionNumber);
            }));
        }

        /// <summary>
        /// Helper method for the above.
        /// </summary>
        private Evaluation OpenEvaluationHelperMethod(Guid evaluationId)
        {
            ValidateNumberOfOpenedEvaluations();
            
            return GetEvaluation(evaluationId);
        }

        /// <summary>
        /// Helper method for the above.
        /// </summary>
        private Evaluation OpenEvaluationVersionHelperMethod(Guid evaluationId, int versionNumber)
        {
            ValidateNumberOfOpenedEvaluations();

            return GetEvaluationVersion(evaluationId, versionNumber);
        }

        /// <summary>
        /// Makes a deep copy of an evaluation. The input evaluation will retain its GUID,
        /// while the output evaluation and all it's version will get a new GUID.
        /// </summary>
        /// <param name="originalEvaluation">Evaluation to be copied.</param>
        /// <returns>The newly created version as a deep copy of the given version.</returns>
        public EvaluationVersionModel CreateEvaluationFromExisting(EvaluationVersionModel originalEvaluation)
        {
            return EvaluationVersionModel.CreateNewUnsavedEvaluation(
                ContextExceptionHandling.CatchKnownExceptions(() =>
                {
                    // originalEvaluation is dereferenced here without a check. A null model throws
                    // before the null check on the entity runs.
                    return CreateEvaluationFromExistingHelperMethod(originalEvaluation.Entity);
                }));
        }

        /// <summary>
        /// Helper method for the above.
        /// </summary>
        private Evaluation CreateEvaluationFromExistingHelperMethod(Evaluation originalEvaluationEntity)
        {
            if (originalEvaluationEntity == null)
            {
                throw new ArgumentNullException(nameof(originalEvaluationEntity));
            }

            // Having all the entries in the current context,
            // even those we do not want to save the copy right away,
            // causes the database to update reference to our model.
            // By having the deep copy of the evaluation in its own EF context
            // we later, see ArSessionSupport.CopyEvaluation, can use the same code even if
            // we only want to save to file and it also then avoids that we save any accidental
            // changes to the database.
            Evaluation evaluationCopy =
                EvaluationEntityFactory.CreateNewEvaluationFromExisting(
                    originalEvaluationEntity, _context);
            // Adding the copy marks this context as holding an open evaluation, so
            // ValidateNumberOfOpenedEvaluations fails afterward. The copy is written only when
            // Save is called.
            _context.Evaluations.Add(evaluationCopy);
            return evaluationCopy;
        }

        /// <summary>
        /// Creates a new evaluation object
        /// </summary>
        /// <returns>The created evaluation.</returns>
        private Evaluation CreateNewEvaluation()
        {
            Evaluation evaluation = EvaluationEntityFactory.CreateNewEvaluation();
            _context.Evaluations.Add(evaluation);
            return evaluation;
        }

        /// <summary>
        /// Gets the part of the evaluation information from the history (Audittrail and EvaluationVersion)
        /// that includes information about changes in the evaluationdata
        /// </summary>
        /// <param name="evaluationId">Guid of the evaluation data to be searched for.</param>
        /// <param name="versionNumber">Optional version number of the subset of the evaluation data,
        /// one can only choose an existing number,
        /// if null, all versions up to the latest will be queried from the database.</param>
        /// <returns>The part of the evaluation history,
        /// including version history of the evaluation data and
        /// extracting a subset including only the version_comments, modified_date and modified_by
        /// sorted by version number.</returns>
        public IEnumerable<AuditTrailEvaluationVersionDalModel>
            GetAuditTrail(Guid evaluationId, int? versionNumber)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetAuditTrailHelperMethod(evaluationId, versionNumber);
            });
        }

        /// <summary>
        /// Helper method for the above.
        /// </summary>
        private IEnumerable<AuditTrailEvaluationVersionDalModel> GetAuditTrailHelperMethod(
            Guid evaluationId, int? versionNumber)
        {
            // The anonymous projection and the ToList run the query in SQL. Building the DAL
            // models, which is not translatable, happens afterward in memory. Versions are sorted
            // ascending and the entries within each version by ActionDate.
            return _context.EvaluationDataVersion
                                .Where(GetAuditTrailVersionPredicate(evaluationId, versionNumber))
                                .Include(x => x.AuditTrailEntrys)
                                .Select(
                                    v => new
                                    {
                                        v.VersionNumber,
                                        v.ModifiedDate,
                                        v.SolratoUserModifiedBy,
                                        v.VersionComment,
                                        v.AuditTrailEntrys
                                    })
                                .OrderBy(v => v.VersionNumber)
                                .ToList()
                                .Select(v => new AuditTrailEvaluationVersionDalModel(
                                                v.VersionNumber,
                                                v.ModifiedDate,
                                                v.SolratoUserModifiedBy,
                                                v.VersionComment,
                                                v.AuditTrailEntrys
                                                .Select(a => new AuditTrailEntryDalModel(
                                                                    a.ActionDate,
                                                                    a.Action))
                                                .OrderBy(x => x.ActionDate)));
        }

        private static System.Linq.Expressions.Expression<
                            Func<EvaluationDataVersion, bool>>
            GetAuditTrailVersionPredicate(Guid evaluationId, int? versionNumber)
        {
            if (versionNumber.HasValue)
            {
                // A version number gives every version up to and including it, not that version
                // alone. For example, 3 returns versions 1, 2 and 3.
                return v => v.EvaluationId == evaluationId && v.VersionNumber <= versionNumber;
            }

            return v => v.EvaluationId == evaluationId;
        }

        public static IEnumerable<FitSettingsEntity> ReadDefaultFittingModelEntities(string fileName)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                var reader = new DefaultFittingModelEntityReader(fileName);
                return reader.Read();
            });
        }

        #endregion

        #region Private Methods

        private void ValidateNumberOfOpenedEvaluations()
        {
            // Local holds every Evaluation this context tracks, whether added or loaded. Creating,
            // opening or copying an evaluation leaves it tracked, so after one of those calls
            // every later open on the same service throws. That gives one evaluation per service
            // instance.
            if (_context.Evaluations.Local.Count > 0)
            {
                throw new InvalidOperationException("Only one evaluation may be opened in the same context.");
            }
        }

        private List<Run> GetRuns(List<Guid> runIdList)
        {
            // Contains over the id list becomes a SQL IN clause. Duplicate ids give one row per
            // matching run.
            return _context.Runs.Where(r => runIdList.Contains(r.RunId)).ToList();
        }
        #endregion

        /// <summary>
        /// Performs a deep copy of the given runs.
        /// Get the run objects from the database and iterate through each object.
        /// 
        /// It is a lot faster getting it table by table instead of by easier LINQ query.
        /// That is why this switch from using the Entity framework when loading a copy of a run to back door.
        /// </summary>
        /// <param name="runIds">Guid of run to be copied.</param>
        /// <returns>The Run that is requested to be copied.</returns>
        public IEnumerable<Run> GetWholeRuns(IEnumerable<Guid> runIds)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetWholeRunsTableByTable(runIds.ToList());
            });
        }

        /// <summary>
        /// Method to get all the details of the runs requested by the user.
        /// </summary>
        /// <param name="runIdList">All the runs required from the service.</param>
        /// <returns>All the runs whose detail was requested.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
            Justification = "The method gets the whole run from the database, which involves many datatypes.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "Required to be in context")]
        private IEnumerable<Run> GetWholeRunsTableByTable(ICollection<Guid> runIdList)
        {
            // Each query below is run only for its side effect: the rows it returns are tracked by
            // the context, and EF fixes up navigation properties between tracked entities. The
            // Runs returned at the end therefore come with cycles, curves, metadata and related
            // data already attached, without one large Include graph.
            _context.RunMetadata.Where(r => runIdList.Contains(r.RunId)).ToList();
            _context.Cycles.Where(r => runIdList.Contains(r.Run.RunId)).ToList();
            _context.CycleEvents.Where(r => runIdList.Contains(r.Cycle.Run.RunId)).ToList();
            _context.CycleMetadata.Where(r => runIdList.Contains(r.Cycle.Run.RunId)).ToList();
            // Curves not marked as used are never loaded, so the returned runs do not hold them
            // in their Curves collections. (The schema's CurveType has no wash curve to leave out.)
            _context.Curves.Where(r => runIdList.Contains(r.Cycle.Run.RunId))
                            .Where(r => r.IsUsed)
                            .ToList();
            _context.TimeCorrections.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            _context.InjectData.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            _context.InjectMetadata.Where(r => runIdList.Contains(r.InjectData.Curve.Cycle.Run.RunId)).ToList();
            _context.ReportPoints.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            _context.XDeltaValues.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            _context.DipWarnings.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            // AxisTypes are loaded twice, once through X curves and once through Y curves. An axis
            // type used on only one axis of a curve is still loaded, and rows already tracked are
            // not duplicated in the context.
            _context.AxisTypes.Where(r => r.XCurves.Any(y => runIdList.Contains(y.Cycle.Run.RunId))).ToList();
            _context.AxisTypes.Where(r => r.YCurves.Any(y => runIdList.Contains(y.Cycle.Run.RunId))).ToList();
            _context.CurveMetadata.Where(r => runIdList.Contains(r.Curve.Cycle.Run.RunId)).ToList();
            _context.Chips.Where(r => r.Runs.Any(y => runIdList.Contains(y.RunId))).ToList();
            // The Include is the reason for this query: it places each ChipSpot's Spot in the
            // context. The list itself is thrown away.
            _context.ChipSpots.Where(r => r.Chip.Runs.Any(y => runIdList.Contains(y.RunId))).Include(s => s.Spot).ToList();
                            // Note: Needed to load ChipSpot.Spot.  
                            // For now loading the list and ignoring it (see below)
            _context.SolratoUsers.Where(r => r.RunsCreatedBy.Any(y => runIdList.Contains(y.RunId))).ToList();
            _context.Instruments.Where(r => r.Runs.Any(y => runIdList.Contains(y.RunId))).ToList();
            _context.PublishedVersions.Where(p => p.Runs.Any(r => runIdList.Contains(r.RunId))).
                                       Include(p => p.PublishedProcedure).
                                       Include(p => p.CreatedBy).ToList();

            // The Runs are loaded last, so they bind to everything already tracked. Folder and
            // RunType are not loaded above, so they are included here.
            return _context.Runs.Where(r => runIdList.Contains(r.RunId)).Include(f => f.Folder).Include(f => f.RunType).ToList();
        }

        /// <summary>
        /// Retrieves the evaluation with the provided id together with its latest version.
        /// </summary>
        /// <param name="evalId">Id of the evaluation to retrieve</param>
        /// <returns>The evaluation with the provided id, or null if none found.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            MessageId = "evalVersion",
            Justification = "We are using a trick in EF, reading data caches the data in the context so Evaluation " +
            "have a refrerence to EvaluationDataVersion")]
        public Evaluation GetEvaluation(Guid evalId)
        {
            // This result is discarded. Loading the newest version, with its users and Version,
            // into the context lets the Evaluation loaded next link to it through EF fixup. If no
            // version exists this loads nothing and the evaluation is still returned.
            _context.EvaluationDataVersion
                .Where(v => v.EvaluationId == evalId)
                .Include(v => v.SolratoUserCreatedBy)
                .Include(v => v.SolratoUserModifiedBy)
                .Include(v => v.Version)
                .OrderByDescending(d => d.VersionNumber)
                .Take(1)
                .FirstOrDefault();

            // If no evaluation matches the id, this returns null. OpenEvaluation then wraps that
            // null in an EvaluationVersionModel.
            return _context.Evaluations
                .Where(e => e.EvaluationId == evalId)
                .Include(c => c.EvaluationData.SolratoUserCreatedBy)
                .Include(r => r.Runs)
                .Include(v => v.EvaluationData.Version)
                .Include(f => f.Folder)
                .Include(f => f.EvaluationData.Features) // Implicitly loads the eval version
                .FirstOrDefault();
        }

        /// <summary>
        /// Retrieves an evaluation with the provided id and version number.
        /// </summary>
        /// <param name="evalId">Id of the evaluation to retrieve</param>
        /// <param name="versionNumber">Version number of the evaluation to retrieve</param>
        /// <returns>The evaluation with the provided id and version
        /// (including the evaluation versions (in evaluation_data field)).</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            MessageId = "evalVersion",
            Justification = "We are using a trick in EF, reading data caches the data in the context so Evaluation " +
            "have a refrerence to EvaluationDataVersion")]
        private Evaluation GetEvaluationVersion(Guid evalId, int versionNumber)
        {
            // This result is discarded. It loads the requested version into the context so the
            // Evaluation below binds to it. If the version number does not exist, nothing is
            // loaded and the evaluation is returned without that data.
            _context.EvaluationDataVersion
                .Where(v => v.EvaluationId == evalId && v.VersionNumber == versionNumber)
                .Include(v => v.SolratoUserCreatedBy)
                .Include(v => v.SolratoUserModifiedBy)
                .Include(v => v.Version)
                .FirstOrDefault();

            // Unlike GetEvaluation, EvaluationData is not included here. The loaded version above
            // is meant to supply it.
            return _context.Evaluations
                .Where(e => e.EvaluationId == evalId)
                .Include(r => r.Runs)
                .Include(f => f.Folder)
                .FirstOrDefault();
        }

        #region IDisposable

        /// <summary>
        /// Saves the data to the database.
        /// </summary>
        public void Save()
        {
            // Nothing is written to the database until this call. Added evaluations and copies are
            // sent to the database in one SaveChanges.
            ContextExceptionHandling.CatchKnownExceptions(() => { return _context.SaveChanges(); });
        }

        /// <summary>
        /// Dispose method from the IDisposable Interface.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">Dispose boolean, if true, disposes the object.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path (disposing false) does nothing, because the context is a managed
            // object.
            if (!disposing)
            {
                return;
            }
            if (_context != null)
            {
                _context.Dispose();
                // Setting this to null makes a second Dispose a no-op. Any other call after
                // Dispose fails on the null context.
                _context = null;
            }
        }
        #endregion

        /// <summary>
        /// Adds a new evaluation to the database.
        /// </summary>
        /// <param name="evaluation">The evaluation to add.</param>
        public void Add(Evaluation evaluation)
        {
            // Adding an evaluation also counts toward Local, so a later open on this service
            // throws.
            ContextExceptionHandling.CatchKnownExceptions(() => { return _context.Evaluations.Add(evaluation); });
        }

        /// <summary>
        /// Method to get the folder object for the given folder id.
        /// </summary>
        /// <param name="folderId">The id for the folder to be searched for.</param>
        /// <returns>The folder for the given id.</returns>
        public Folder GetFolder(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => { return _context.Folders.Find(folderId); });
        }

        /// <summary>
        /// Method to get the version object for the given version id.
        /// </summary>
        /// <param name="versionId">The id for the version to be searched for.</param>
        /// <returns>The version for the given id.</returns>
        public Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => { return _context.Versions.Find(versionId); });
        }

        /// <summary>
        /// Method to get the user object for the given user id
        /// </summary>
        /// <param name="userId">The id for the user to be searched for.</param>
        /// <returns>The user for the given id.</returns>
        public SolratoUser GetUser(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => { return _context.SolratoUsers.Find(userId); });
        }

        public string GetFolderPath(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetFolderPathText(folderId, false);
            });
        }

        public string GetPublishedFolderPath(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                return GetFolderPathText(folderId, true);
            });
        }

        private string GetFolderPathText(Guid folderId, bool isPublished)
        {
            // The iterator yields names from the given folder up to the root, so the result is
            // reversed. For a folder "C" under "B" under root "A", this gives "A\B\C". An unknown
            // id gives an empty string.
            return string.Join("\\", GetFolderPathIterator(folderId, isPublished).Reverse());
        }

        /// <summary>
        /// The walk stops at the first missing folder or at a folder with no parent. The folders
        /// are not checked for cycles, so a cycle in parent links would never end.
        /// </summary>
        private IEnumerable<string> GetFolderPathIterator(Guid folderId, bool isPublished)
        {
            var searchFolderId = folderId;
            while (true)
            {
                // Published and normal folders live in separate tables, and each uses its own
                // parent navigation. Both are read through IFolder.ParentFolder.
                var folder = isPublished
                    ? GetPublishedFolderIncludingParentFolder(searchFolderId)
                    : GetFolderIncludingParentFolder(searchFolderId);
                if (folder == null)
                {
                    yield break;
                }

                yield return folder.Name;

                if (folder.ParentFolder == null)
                {
                    yield break;
                }
                searchFolderId = folder.ParentFolder.FolderId;
            }
        }

        private IFolder GetPublishedFolderIncludingParentFolder(Guid currentFolderId)
        {
            return _context.PublishedFolders.Where(f => f.FolderId == currentFolderId)
                                            .Include(f => f.PublishedParentFolder)
                                            .FirstOrDefault();
        }

        private IFolder GetFolderIncludingParentFolder(Guid currentFolderId)
        {
            return _context.Folders.Where(f => f.FolderId == currentFolderId)
                                   .Include(f => f.NormalParentFolder)
                                   .FirstOrDefault();
        }

        /// <summary>
        /// Get run names of runs that has a immobilization chip spot.
        /// </summary>
        /// <param name="runs">Runs to get their chip spot immobilization runs' names.</param>
        /// <returns>Dictionary of all the run id's having its name.</returns>
        public IReadOnlyDictionary<Guid, string> GetImmobilizationRunNames(IEnumerable<Run> runs)
        {
            // Runs without a chip or chip spots are skipped, along with spots that have no RunId.
            // Distinct removes repeats before the database lookup.
            var runIds = runs.Where(run => run.Chip?.ChipSpots != null).
                SelectMany(run => run.Chip?.ChipSpots, (run, chipSpot) => chipSpot.RunId).
                Where(runId => runId.HasValue).Select(runId => runId.Value).Distinct().ToList();

            // Only ids found in the database appear as keys, so callers must handle ids that are
            // missing.
            return _context.Runs.Where(run => runIds.Contains(run.RunId)).
                ToDictionary(run => run.RunId, run => run.Name);
        }

        /// <summary>
        /// Method to get all the features available.
        /// </summary>
        /// <returns>List of all features available.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Takes time, reading from DB so not a good idea to change to property")]
        public List<FeatureForEvaluation> GetAllEvaluationFeatures()
        {
            return _context.FeatureForEvaluation.ToList();
        }
    }
}
