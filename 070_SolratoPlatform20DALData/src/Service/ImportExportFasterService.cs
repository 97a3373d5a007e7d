/*
 * Moves platform entities between encrypted export files and the database. For export, it loads
 * runs, evaluations and templates with their related rows into one tracked context, and it writes
 * any object as a header-prefixed, encrypted binary file. For import, it takes deserialized runs,
 * evaluations, method and evaluation templates and prediction models. Runs, evaluations and
 * templates whose id already exists are not inserted. Otherwise the graph is rebuilt by resolving
 * users, versions, Ifcs, instruments, spots, runs and axis types against the context's local cache
 * and then the database, and sequential GUIDs are created where nothing matches. Run imports save
 * the run through Entity Framework, then add cycles on a separate SQL transaction and remove the
 * run again if that fails.
 */
using Solrato.Platform20.Common.Encryption;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels;
using Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// File import/export operations.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ImportExportFasterService : IDisposable
    {
        #region Fields

        /// <summary>
        /// Shared by every method and owned by this service: Dispose disposes it even when it was
        /// passed in by the caller. Entities created by the Find/Create helpers are added to its
        /// Local views, so they are inserted on the next SaveChanges of this context.
        /// </summary>
        private readonly DatabaseContext _context;
        /// <summary>
        /// Marker appended to the manufacture code of every Ifc created on import; a code that
        /// already ends with it is left as it is.
        /// </summary>
        private const string IfcManufactureCodePostSuffix = "IMPORTED";

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the database version number. Read from application config.
        /// </summary>
        public static DbVersion DbVersion
        {
            // Reads both parts from app settings on every access; a missing or non-integer setting
            // yields 0 for that part, so an empty config gives version 0.0.
            get
            {
                var major = 0;
                var minor = 0;

                // TryParse leaves major at 0 when the setting is absent (Get returns null) or
                // unparsable, for example "7a".
                if (int.TryParse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMajor"), out var dbMajor))
                {
                    major = dbMajor;
                }

                if (int.TryParse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMinor"), out var dbMinor))
                {
                    minor = dbMinor;
                }

                return new DbVersion { Major = major, Minor = minor };
            }
        }

        #endregion Properties

        #region .ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportFasterService"/> class.
        /// </summary>
        /// <param name="databaseConnectionString">Database connection string.</param>
        /// <param name="proxyCreationEnabled">Demands lazy loading if true, explicit loading if false.</param>
        public ImportExportFasterService(string databaseConnectionString, bool proxyCreationEnabled)
            : this(new DatabaseContext(databaseConnectionString), proxyCreationEnabled)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportFasterService"/> class.
        /// </summary>
        /// <param name="context">Entity data model context.</param>
        /// <param name="proxyCreationEnabled">Demands lazy loading if true, explicit loading if false.</param>
        public ImportExportFasterService(DatabaseContext context, bool proxyCreationEnabled)
        {
            // The context is required, and change detection and validation are switched off for
            // all work this instance does with it.
            _context = context ?? throw new ArgumentNullException(nameof(context));
            // With automatic change detection off, Add and Local.Add still mark new entities as
            // Added, so the import helpers can build large graphs without a detection pass on each
            // call.
            _context.Configuration.AutoDetectChangesEnabled = false;
            _context.Configuration.ValidateOnSaveEnabled = false;
            // When false, no lazy-loading proxies are made, which is why the
            // Get...IncludingAllRelations methods and the Folders.Load calls load related rows up
            // front.
            _context.Configuration.ProxyCreationEnabled = proxyCreationEnabled;
        }

        #endregion .ctors

        #region Methods

        #region Support

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        public void Dispose()
        {
            // The finalizer is suppressed because all cleanup happens in the disposing path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing">Whether resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Only the managed context is released; a call with disposing false does nothing.
            _context?.Dispose();
        }

        /// <summary>
        /// Get Run with all relations by the specific RunId
        /// </summary>
        /// <param name="runId">Run Id</param>
        /// <returns>generated Business Entity Run with all Relations</returns>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "list is needed, otherwise the linq expression will be ignored")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public Run GetRunIncludingAllRelations(Guid runId)
        {
            // Loads the run and its direct references in one query; children are loaded below by
            // separate queries and attached by the context's relationship fix-up. A missing id
            // gives null.
            var run = _context.Runs
                .Include(r => r.Version)
                .Include(r => r.RunMetaDataCollection)
                .Include(r => r.RunType)
                .Include(r => r.Ifc)
                .Include(r => r.Instrument)
                .Include(r => r.Instrument.Ifc)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Chip)
                .Where(r => r.RunId == runId)
                .FirstOrDefault();

            // An unknown run id yields null, and none of the child collections are loaded.
            if (run == null)
            {
                return null;
            }

            // load detector read and their dips navigation property
            _context.DetectorReads
                .Include(dr => dr.Dips)
                .Include(dr => dr.Chip)
                .Where(dr => dr.Run.RunId == run.RunId)
                .ToList();

            // load spots
            if (run.Chip != null)
            {
                // Chip spots, with their spots' dips and Ifc, are loaded only when the run has a
                // chip, because the filter needs run.Chip.ChipId.
                _context.ChipSpots
                    .Include(ch => ch.Spot.Dips)
                    .Include(ch => ch.Spot.Ifc)
                    .Where(s => s.Chip.ChipId == run.Chip.ChipId)
                    .ToList();
            }

            if (run.Instrument != null)
            {
                // Both ids are read null-safely, so an instrument without an Ifc and a run without
                // an Ifc compare as equal nulls and nothing is changed.
                var instrumentIfcId = run.Instrument?.Ifc?.IfcId;
                var runIfcId = run.Ifc?.IfcId;

                if (instrumentIfcId != runIfcId)
                {
                    // The instrument's Ifc is replaced on the tracked entity by the run's Ifc, so
                    // the loaded graph carries one Ifc for both run and instrument.
                    run.Instrument.Ifc = run.Ifc;
                }
            }

            // Each query is materialized only for its side effect: the rows join the context, and
            // fix-up fills the navigation collections of the run's cycles and curves. Results are
            // discarded on purpose, and the order goes from cycles down to the tables that hang
            // off curves and inject data.
            _context.Cycles.Where(r => r.Run.RunId == runId).ToList();
            _context.CycleEvents.Where(r => r.Cycle.Run.RunId == runId).ToList();
            _context.CycleMetadata.Where(r => r.Cycle.Run.RunId == runId).ToList();
            _context.Curves.Where(r => r.Cycle.Run.RunId == runId).ToList();
            _context.TimeCorrections.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            _context.InjectData.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            _context.InjectMetadata.Where(r => r.InjectData.Curve.Cycle.Run.RunId == runId).ToList();
            _context.ReportPoints.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            _context.XDeltaValues.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            _context.DipWarnings.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            // Axis types are loaded twice, once for X and once for Y usage, because a type can be
            // referenced from either side of a curve.
            _context.AxisTypes.Where(r => r.XCurves.Any(x => x.Cycle.Run.RunId == runId)).ToList();
            _context.AxisTypes.Where(r => r.YCurves.Any(y => y.Cycle.Run.RunId == runId)).ToList();
            _context.CurveMetadata.Where(r => r.Curve.Cycle.Run.RunId == runId).ToList();
            _context.Spots.Where(r => r.Curves.Any(y => y.Cycle.Run.RunId == runId)).ToList();

            return run;
        }

        /// <summary>
        /// Loads an evaluation with its current and versioned evaluation data, features, versions
        /// and users, then loads every linked run completely by calling GetRunIncludingAllRelations
        /// for each, so the whole graph is in the context. Unknown ids give null.
        /// </summary>
        public Evaluation GetEvaluationIncludingAllRelations(Guid evaluationId)
        {
            // Each EvaluationDataVersions.Select(...) include pulls one navigation of every data
            // version into the same query.
            var evaluation = _context.Evaluations
                .Include(e => e.EvaluationData.Version)
                .Include(e => e.EvaluationData.Features)
                .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                .Include(e => e.Runs)
                .Include(e => e.EvaluationDataVersions.Select(v => v.Version))
                .Include(e => e.EvaluationDataVersions.Select(v => v.Features))
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserCreatedBy))
                .Include(e => e.EvaluationDataVersions.Select(v => v.SolratoUserModifiedBy))
                .Where(e => e.EvaluationId == evaluationId)
                .FirstOrDefault();

            if (evaluation == null)
            {
                return null;
            }

            // Runs linked to the evaluation are queried again here, and each run's full child
            // graph is loaded into the shared context; the returned run objects themselves are not
            // used.
            foreach (var run in
                _context.Runs.Where(r => r.Evaluations.Any(e => e.EvaluationId == evaluationId)))
            {
                GetRunIncludingAllRelations(run.RunId);
            }

            return evaluation;
        }

        /// <summary>
        /// Gets the method by with all relations out of the database by methodId.
        /// </summary>
        /// <param name="methodId">The method id.</param>
        /// <returns>The entity object.</returns>
        public MethodTemplate GetMethodIncludingAllRelations(Guid methodId)
        {
            // Only the version and the two user references are included; any other relations of
            // the template are not loaded here.
            var method = _context.MethodTemplates
                .Include(m => m.Version)
                .Include(m => m.SolratoUserCreatedBy)
                .Include(m => m.SolratoUserModifiedBy)
                .Where(m => m.MethodTemplateId == methodId)
                .FirstOrDefault();

            return method;
        }

        /// <summary>
        /// Gets the evaluation entity with all relations out of the database as "faster" version.
        /// </summary>
        /// <param name="methodId">The evaluation templateId.</param>
        /// <returns>The entity object.</returns>
        public EvaluationTemplate GetEvaluationMethodIncludingAllRelations(Guid methodId)
        {
            // Same shape as the method template lookup, with the user navigations under their
            // other names; null when the id does not exist.
            var method = _context.EvaluationTemplates
                    .Include(m => m.Version)
                    .Include(m => m.CreatedBySolratoUser)
                    .Include(m => m.ModifiedBySolratoUser)
                    .Where(m => m.EvaluationTemplateId == methodId)
                    .FirstOrDefault();

            return method;
        }

        /// <summary>
        /// Saves the BusinessEntity into a binary file.
        /// </summary>
        /// <typeparam name="T">The Business Entity (Run, Method, Evaluation,...)</typeparam>
        /// <param name="objectToExport">The BusinessEntity object which should be saved.</param>
        /// <param name="fileName">Name and path of the destination file.</param>
        public static void Save<T>(T objectToExport, string fileName)
        {
            // File layout before encryption: byte 0 is 'd', byte 1 is 'b', bytes 2 and 3 are the
            // database major and minor version, then the BinaryFormatter payload. The whole buffer
            // is then encrypted and written, replacing any existing file.
            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, objectToExport);

                // Four header bytes are reserved ahead of the serialized payload, so a 1000-byte
                // payload gives a 1004-byte buffer.
                byte[] bytes = new byte[ms.Length + 4];

                bytes[0] = Convert.ToByte('d'); // Marker
                bytes[1] = Convert.ToByte('b'); // external version
                // Only the first byte of each version part is stored; on little-endian machines
                // this is the low byte, so values 0–255 round-trip exactly (for example major 12
                // becomes 12).
                bytes[2] = BitConverter.GetBytes(DbVersion.Major)[0];
                bytes[3] = BitConverter.GetBytes(DbVersion.Minor)[0];
                using (var archive = new FileStream(fileName, FileMode.Create))
                {
                    // The payload is copied behind the four-byte header, starting at offset 4.
                    Array.Copy(ms.ToArray(), 0, bytes, 4, ms.Length);
                    // Cipher gets the complete header-plus-payload buffer, so the header is
                    // encrypted too and can only be read after decryption.
                    byte[] encrypted = Cipher.Encrypt(new MemoryStream(bytes));
                    archive.Write(encrypted, 0, encrypted.Length);
                    archive.Flush();
                }
            }
        }

        #endregion Support

        #region Run Import/Export

        /// <summary>
        /// Opens a run file.
        /// </summary>
        /// <param name="fileName">The name of the file with the run.</param>
        /// <param name="folderId">The id of the folder where the run will be imported.</param>
        /// <param name="message">Error message.</param>
        /// <returns>Run.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public Run OpenRunFile(string fileName, Guid folderId, ref string message)
        {
            // The ref message must be non-null on entry, although an empty string is allowed; it
            // is overwritten only on failure or conflict.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // A null result from the restore helper is reported as a deserialization failure and
            // nothing is imported.
            var importedRun = EntityModelsSerializeHandler.RestoreFile<Run>(fileName);

            if (importedRun == null)
            {
                message = "Deserialization failed.";
                return null;
            }

            // Only a run id not yet in the database is rebuilt and saved. CreateRunFaster returns
            // the run read back from the context, or null when the imported run is null.
            if (RunDoesNotExist(importedRun.RunId, ref message))
            {
                var newRun = CreateRunFaster(importedRun, folderId);
                return newRun;
            }

            // When the run already exists, RunDoesNotExist has filled message, and the
            // deserialized run is returned unsaved, so callers must check message rather than the
            // return value alone.
            return importedRun;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public Evaluation OpenEvaluationFile(string fileName, Guid folderId, ref string message)
        {
            // Same contract as OpenRunFile: message must be non-null, and it is set to explain any
            // refusal.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var importedEval = EntityModelsSerializeHandler.RestoreFile<Evaluation>(fileName);

            if (importedEval == null)
            {
                message = "Deserialization failed.";
                return null;
            }

            // The query is kept unexecuted and runs again for Any and for each Single call below.
            var queryableEvaluation = _context.Evaluations.Where(e => e.EvaluationId == importedEval.EvaluationId);

            if (queryableEvaluation.Any())
            {
                // All folders are loaded so the existing evaluation's folder parents are tracked
                // and GetFullPath can walk up the chain without lazy loading.
                _context.Folders.Load();
                message = String.Format(
                    CultureInfo.CurrentCulture,
                    "Evaluation \"{0}\" already exists in folder \"{1}\"{2}",
                    queryableEvaluation.Single().Name,
                    GetFullPath(queryableEvaluation.Single().Folder),
                    Environment.NewLine);

                return null;
            }

            // Collects the folder path plus name of every referenced run that already exists with
            // a published version; any such run blocks the import.
            List<string> existingRuns = new List<string>();

            _context.Folders.Load();
            foreach (var run in importedEval.Runs)
            {
                // Only existing runs with a non-null PublishedVersion count; existing unpublished
                // runs are resolved later by FindOrCreateRun instead.
                var existedRun = _context.Runs.FirstOrDefault(x => x.RunId == run.RunId && x.PublishedVersion != null);

                if (existedRun != null)
                {
                    var folderPath = GetFullPath(existedRun.Folder);
                    // GetFullPath ends with a backslash, so a run "R1" in folder Sub under Root is
                    // listed as "Root\Sub\R1".
                    existingRuns.Add($"{folderPath}{existedRun.Name}");
                }
            }

            // The refusal message lists one blocking run per line between a header line and a
            // closing instruction line.
            if (existingRuns.Count > 0)
            {
                message = "Not possible to import since there exists regulated run(s) that this evaluation is based on.";
                foreach (var regulatedRun in existingRuns)
                {
                    message = $"{message}\n{regulatedRun}";
                }

                message = $"{message}\nTo proceed these run(s) need to be deleted.";

                return null;
            }

            // A fresh Evaluation is filled by reflection, so its users, version, runs and
            // evaluation data are resolved against this database rather than taken from the file.
            _context.Evaluations
                .Add(CopyCommonProperties(new Evaluation(), importedEval, folderId));

            // Saving here also inserts any users, versions and evaluation data that the copy added
            // to the context. Runs missing from the database were already saved and bulk-loaded
            // inside FindOrCreateRun during the copy.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());

            // The deserialized object is returned, not the entity that was saved, so its
            // navigation properties still point at the file's copies.
            return importedEval;
        }

        /// <summary>
        /// Opens a method.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="folderId">The id of the folder where the method will be imported.</param>
        /// <param name="message">Error message.</param>
        /// <returns>The Method Template.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public MethodTemplate OpenMethodFile(string fileName, Guid folderId, ref string message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var importedMethodTemplate = EntityModelsSerializeHandler
                .RestoreFile<MethodTemplate>(fileName);

            if (importedMethodTemplate == null)
            {
                message = "Deserialization failed.";
                return null;
            }

            // Duplicates are detected only by MethodTemplateId; a template with the same name and
            // a different id is imported.
            var queryableMethod = _context.MethodTemplates.Where(
                r => r.MethodTemplateId == importedMethodTemplate.MethodTemplateId);

            if (queryableMethod.Any())
            {
                _context.Folders.Load();
                message = String.Format(
                    CultureInfo.CurrentCulture,
                    "Method \"{0}\" already exists in folder \"{1}\"{2}",
                    queryableMethod.Single().Name,
                    GetFullPath(queryableMethod.Single().Folder),
                    Environment.NewLine);

                return null;
            }

            // The template is rebuilt through CopyCommonProperties into a new instance placed in
            // folderId, with users and version resolved against the database.
            _context.MethodTemplates
                .Add(CopyCommonProperties(new MethodTemplate(), importedMethodTemplate, folderId));

            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());

            // As with evaluations, the returned object is the deserialized template, not the saved
            // copy.
            return importedMethodTemplate;
        }

        /// <summary>
        /// Opens evaluation method file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="folderId">The id of the folder where the method will be imported.</param>
        /// <param name="message">Error message.</param>
        /// <returns>The Evaluation Template.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public EvaluationTemplate OpenEvaluationMethodFile(string fileName, Guid folderId, ref string message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var importedEvaluationTemplate = EntityModelsSerializeHandler
                .RestoreFile<EvaluationTemplate>(fileName);

            if (importedEvaluationTemplate == null)
            {
                message = "Deserialization failed.";
                return null;
            }

            // Duplicates are detected by EvaluationTemplateId only; when found, the message names
            // the existing template and its folder.
            var queryableMethod = _context.EvaluationTemplates.Where(
                r => r.EvaluationTemplateId == importedEvaluationTemplate.EvaluationTemplateId);

            if (queryableMethod.Any())
            {
                _context.Folders.Load();
                message = String.Format(
                    CultureInfo.CurrentCulture,
                    "Evaluation method \"{0}\" already exists in folder \"{1}\"{2}",
                    queryableMethod.Single().Name,
                    GetFullPath(queryableMethod.Single().Folder),
                    Environment.NewLine);

                return null;
            }

            // Copied into a new EvaluationTemplate so Folder, users and Version come from this
            // database rather than the file.
            _context.EvaluationTemplates
                .Add(CopyCommonProperties(new EvaluationTemplate(), importedEvaluationTemplate, folderId));

            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());

            return importedEvaluationTemplate;
        }

        /// <summary>
        /// Imports a run that is already in memory: missing keys are filled first, and then the run
        /// is saved as in OpenRunFile with the current user recorded as modifier. Returns null,
        /// with message set, when the run id already exists.
        /// </summary>
        public Run ImportBlrRun(Run importedRun, Guid folderId, Guid currentUserId, ref string message)
        {
            // Prepares the imported run for being saved. (Adds missing PrimaryKeys)
            importedRun = CreatePrimaryKeysForBlrRun(importedRun);

            // The id check happens after key generation, so a run that arrived with an empty RunId
            // always gets a new id and never collides.
            if (RunDoesNotExist(importedRun.RunId, ref message))
            {
                // The current user is looked up by id; if none matches, the modifier becomes null,
                // and CreateRunFaster then saves the run without a modifier.
                var currentUser = _context.SolratoUsers.FirstOrDefault(u => u.UserId == currentUserId);
                importedRun.ModifiedBySolratoUser = currentUser;
                var newRun = CreateRunFaster(importedRun, folderId);
                return newRun;
            }

            return null;
        }

        #endregion Run Import/Export

        #region MachineLearning Import/Export

        /// <summary>
        /// Opens a prediction model file.
        /// </summary>
        /// <param name="fileName">The name of the file with the prediction model.</param>
        /// <param name="message">Error message.</param>
        /// <returns>PredictionModel.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public PredictionModel OpenMachineLearningFile(string fileName, ref string message)
        {
            // message must be non-null on entry, as in the other Open methods.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Prediction models use their own serialize handler; a null result ends the import
            // with a failure message.
            var importedPredictionModel = MachineLearningSerializeHandler.RestoreFile<PredictionModel>(fileName);

            if (importedPredictionModel == null)
            {
                message = "Deserialization failed.";
                return null;
            }

            // A separate MachineLearningService on this context's connection string handles the
            // uniqueness checks and the final insert, while users are saved through this service's
            // context first.
            using (var service = new MachineLearningService.MachineLearningService(_context.Database.Connection.ConnectionString, true))
            {
                // Runs before the Add below, so each version's UserId points at a user row that
                // SaveChanges has already committed when the other service inserts the versions.
                FindOrCreatePredictionModelVersionUsers(importedPredictionModel);

                // A clashing name gets a numbered suffix, for example "Model" becomes "Model (1)".
                if (service.IsPredictionModelNameNotUnique(importedPredictionModel.Name))
                {
                    importedPredictionModel.Name = CreateUniqueName(importedPredictionModel.Name, service);
                }

                // When the model id is taken, the model and each of its machine learning models
                // get new ids, and every foreign key below is rewired to them, so the import lands
                // as a separate copy.
                if (service.IsPredictionModelExisting(importedPredictionModel.Id))
                {
                    importedPredictionModel.Id = SequentialGuidGenerator.NewSequentialGuid();

                    foreach (var predictionModelVersion in importedPredictionModel.PredictionModelVersions)
                    {
                        // Each version is repointed to the new model id.
                        predictionModelVersion.PredictionModelId = importedPredictionModel.Id;

                        foreach (var machineLearningModel in predictionModelVersion.MachineLearningModels)
                        {
                            machineLearningModel.PredictionModelId = importedPredictionModel.Id;
                            // The machine learning model needs a new id as well, and the training
                            // data maps below take that new id.
                            machineLearningModel.Id = SequentialGuidGenerator.NewSequentialGuid();

                            foreach (var modelTrainingDataMap in machineLearningModel.ModelTrainingDataMaps)
                            {
                                modelTrainingDataMap.MachineLearningModelId = machineLearningModel.Id;

                                // Training data already in the database is detached from the map,
                                // so only the link row is inserted; the map still keeps its
                                // TrainingDataId.
                                if (service.IsTrainingDataExisting(modelTrainingDataMap.TrainingDataId))
                                {
                                    // do not save existing trainingData
                                    modelTrainingDataMap.TrainingData = null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // if the PredictionModel does not exist but the connected training data,
                    // then do not save training data
                    SetExistingTrainingDataToNull(service, importedPredictionModel);
                }

                // Saved in the machine learning service's own context; the model object with any
                // renamed name and new ids is returned.
                service.Add(importedPredictionModel);
                service.Save();
            }

            return importedPredictionModel;
        }

        /// <summary>
        /// Creates all users that are saved in the predictionModel but is missing in the current datatbase. If the user is already designed in the current
        /// database her Id is set to the current user. That will cause the predictionModel is saved to the connected user and not create a new.
        /// </summary>
        /// <param name="importedPredictionModel">The imported PredictionModel.</param>
        private void FindOrCreatePredictionModelVersionUsers(PredictionModel importedPredictionModel)
        {
            // Versions store a user by identity name and full name in the file; both must be
            // non-empty for the user to be resolved.
            foreach (var predictionModelVersion in importedPredictionModel.PredictionModelVersions)
            {
                if (!string.IsNullOrEmpty(predictionModelVersion.UserIdentityName) && !string.IsNullOrEmpty(predictionModelVersion.UserFullName))
                {
                    var oldUser = new SolratoUser
                    {
                        IdentityName = predictionModelVersion.UserIdentityName,
                        FullName = predictionModelVersion.UserFullName
                    };

                    // Reuses a user with the same identity name (updating its full name if it
                    // differs) or queues a new one in this context.
                    var newUser = this.FindOrCreateUser(oldUser);
                    predictionModelVersion.UserId = newUser.UserId;
                    // The name fields are cleared once UserId is set, so only the id link is saved
                    // with the version.
                    predictionModelVersion.UserIdentityName = null;
                    predictionModelVersion.UserFullName = null;
                }
            }

            // Commits any users created above, even when no version needed one.
            ContextExceptionHandling.CatchKnownExceptions(() => this._context.SaveChanges());
        }

        /// <summary>
        /// Adds a PredictionModel that was originally installed with the OSW and therefore can not be imported like a normal a PredictionModel. A predefined PredictionModel contains only one PredicationModelVersion
        /// and therefore no savign of existing users are needed.
        /// </summary>
        /// <param name="importData">The import data.</param>
        /// <returns>Returns if Import was successfulle.</returns>
        public bool ImportPredefinedPredictionModel(IPredefinedPredictionModelImportData importData)
        {
            // Predefined models are skipped rather than copied when their id is present, so
            // repeated installs import them only once.
            using (var service = new MachineLearningService.MachineLearningService(_context.Database.Connection.ConnectionString, true))
            {
                // Do not import of a PredictionModel with the sanem Id as already available
                if (service.IsPredictionModelExisting(importData.Id))
                {
                    return false;
                }

                // The data is fetched only after the id check, and the payload is restored from
                // the fetched data rather than from a file name.
                var importedMachineLearningModel = MachineLearningSerializeHandler.RestoreFile<PredictionModel>(importData.FetchData());

                if (importedMachineLearningModel == null)
                {
                    return false;
                }

                // User resolution is kept here too; without users in the file the versions are
                // left unchanged and the save commits nothing new.
                FindOrCreatePredictionModelVersionUsers(importedMachineLearningModel);

                if (service.IsPredictionModelNameNotUnique(importedMachineLearningModel.Name))
                {
                    importedMachineLearningModel.Name = CreateUniqueName(importedMachineLearningModel.Name, service);
                }

                // The model keeps its id, so only training data already in the database is
                // detached before insertion.
                SetExistingTrainingDataToNull(service, importedMachineLearningModel);

                service.Add(importedMachineLearningModel);
                service.Save();
            }

            return true;
        }

        /// <summary>
        /// Sets the existing training data to null that it will no insert new values.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="predictionModel">The prediction model.</param>
        private static void SetExistingTrainingDataToNull(MachineLearningService.MachineLearningService service, PredictionModel predictionModel)
        {
            // Flattens every training data map of every model in every version into one sequence.
            var modelTrainingDataMaps =
                predictionModel.PredictionModelVersions.SelectMany(v => v.MachineLearningModels).SelectMany(m => m.ModelTrainingDataMaps);

            // Ids already seen in this model; each distinct TrainingDataId is queried against the
            // database once.
            var cachedTrainingDataIds = new List<Guid>();

            foreach (var modelTrainingDataMap in modelTrainingDataMaps)
            {
                // A repeated id is always detached, whether or not it is in the database, so
                // shared training data is inserted at most once. With maps A, A, B and A new: the
                // first A keeps its data, the second A is set to null, and B is checked.
                if (cachedTrainingDataIds.Contains(modelTrainingDataMap.TrainingDataId))
                {
                    modelTrainingDataMap.TrainingData = null;
                }
                else
                {
                    // The first occurrence keeps its TrainingData only when the database does not
                    // already hold that id.
                    if (service.IsTrainingDataExisting(modelTrainingDataMap.TrainingDataId))
                    {
                        modelTrainingDataMap.TrainingData = null;
                    }

                    // Recorded after the check, so later maps with the same id take the cached
                    // branch.
                    cachedTrainingDataIds.Add(modelTrainingDataMap.TrainingDataId);
                }
            }
        }

        /// <summary>
        /// Creates a unique name by adding a Number to the old name.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="service">The service.</param>
        /// <returns>A new unique name.</returns>
        private static string CreateUniqueName(string oldName, MachineLearningService.MachineLearningService service)
        {
            // Starts at 0 and is incremented before use, so the first candidate carries "(1)".
            var number = 0;
            string newName;

            do
            {
                number++;

                // The suffix is " (n)" and 100 is passed to the helper as the limit; the loop ends
                // at the first candidate the service reports as unique, for example "Model (3)"
                // when "(1)" and "(2)" are taken.
                newName = DatabaseDefinitions.AppendStringsAndTruncateFirstPartIfNecessary(oldName, " (" + number.ToString(NumberFormatInfo.CurrentInfo) + ")", 100);
            }
            while (service.IsPredictionModelNameNotUnique(newName));

            return newName;
        }

        #endregion MachineLearning Import/Export

        #endregion Methods

        #region Support Methods
        /// <summary>
        /// Returns true when no run has this id. Otherwise it fills message with the existing run's
        /// name and folder path and returns false.
        /// </summary>
        private bool RunDoesNotExist(Guid importedRunId, ref string message)
        {
            // The query is reused for Any and twice for Single, so each is a separate database
            // round trip.
            var queryableRun = _context.Runs.Where(r => r.RunId == importedRunId);
            var runExists = queryableRun.Any();

            if (runExists)
            {
                // Loads all folders so parent folders are tracked before GetFullPath walks them.
                _context.Folders.Load();
                message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Run \"{0}\" already exists in folder \"{1}\"{2}",
                    queryableRun.Single().Name,
                    GetFullPath(queryableRun.Single().Folder),
                    Environment.NewLine);
            }

            return !runExists;
        }

        /// <summary>
        /// Fills empty keys on the run, its detector reads, a chip with an empty id and its chip
        /// spots, and an instrument Ifc with an empty id; keys that are already set are kept.
        /// </summary>
        private static Run CreatePrimaryKeysForBlrRun(Run importedRun)
        {
            if (importedRun.RunId == Guid.Empty)
            {
                importedRun.RunId = SequentialGuidGenerator.NewSequentialGuid();
            }

            // Detector reads get new ids only where theirs is empty; the others keep their ids.
            foreach (var detectorRead in importedRun.DetectorReads)
            {
                if (detectorRead.Id == Guid.Empty)
                {
                    detectorRead.Id = SequentialGuidGenerator.NewSequentialGuid();
                }
            }

            // A null chip gives a null id, which is not equal to Guid.Empty, so the chip block
            // runs only for an existing chip with an empty id.
            var chipId = importedRun.Chip?.ChipId;
            if (chipId == Guid.Empty)
            {
                importedRun.Chip.ChipId = SequentialGuidGenerator.NewSequentialGuid();

                // Chip spots are visited only when the chip id itself was empty, and each keeps a
                // non-empty id of its own.
                foreach (var chipSpot in importedRun.Chip.ChipSpots)
                {
                    if (chipSpot.ChipSpotId == Guid.Empty)
                    {
                        chipSpot.ChipSpotId = SequentialGuidGenerator.NewSequentialGuid();
                    }
                }
            }

            // Same null-safe pattern: only an existing instrument Ifc whose id is empty gets a new
            // id.
            var ifcId = importedRun.Instrument?.Ifc?.IfcId;
            if (ifcId == Guid.Empty)
            {
                if (importedRun.Instrument?.Ifc != null)
                {
                    importedRun.Instrument.Ifc.IfcId = SequentialGuidGenerator.NewSequentialGuid();

                    // Every spot of such an Ifc gets a new id, whether or not it already had one.
                    foreach (var spot in importedRun.Instrument.Ifc.Spots)
                    {
                        spot.SpotId = SequentialGuidGenerator.NewSequentialGuid();
                    }
                }
            }

            return importedRun;
        }

        /// <summary>
        /// Builds a new Run from the imported one and saves it with its metadata and detector
        /// reads. Cycles are then inserted by the bulk service and the BULK_COPY procedure on a
        /// separate transaction, and the run is read back through the context. Returns null for a
        /// null input.
        /// </summary>
        private Run CreateRunFaster(Run importedRun, Guid folderId)
        {
            if (importedRun == null)
            {
                return null;
            }

            // The creator is resolved first so the modifier can reuse the same user object when
            // the two ids match.
            var solratoUser = FindOrCreateUser(importedRun.CreatedBySolratoUser);
            var ifc = FindOrCreateIfc(importedRun.Ifc);
            // The chip is created with the resolved Ifc, so its instruments and spots share the
            // run's Ifc.
            var chip = CreateChipFaster(importedRun.Chip, ifc);

            // Scalars are copied from the file, and every reference (chip, users, folder, Ifc,
            // instrument, run type, version) is replaced by an entity from this context. RunId
            // keeps the imported value.
            var newRun = new Run
            {
                Chip = chip,
                ConcentrationUnitType = importedRun.ConcentrationUnitType,
                ErrorDescription = importedRun.ErrorDescription,
                ExitCode = importedRun.ExitCode,
                MethodTemplate = importedRun.MethodTemplate,
                ModifiedBySolratoUser = (importedRun.ModifiedBySolratoUser == null) ?
                    null : (importedRun.ModifiedBySolratoUser.UserId == solratoUser.UserId ?
                    solratoUser : FindOrCreateUser(importedRun.ModifiedBySolratoUser)),
                RunId = importedRun.RunId,
                RunningBuffer = importedRun.RunningBuffer,
                UsedMdl = importedRun.UsedMdl,
                CreateDate = importedRun.CreateDate,
                CreatedBySolratoUser = solratoUser,
                Description = importedRun.Description,
                EnvironmentKeyWord = importedRun.EnvironmentKeyWord,
                Folder = _context.Folders.FirstOrDefault(f => f.FolderId == folderId),
                Ifc = ifc,
                Instrument = FindOrCreateInstrumentFaster(importedRun.Instrument, ifc, chip),
                MethodTemplateAsXml = importedRun.MethodTemplateAsXml,
                ModifiedDate = importedRun.ModifiedDate,
                Name = importedRun.Name,
                RunData = importedRun.RunData,
                RunType = GetOrCreateRunTypeFaster(importedRun.RunType),
                SampleData = importedRun.SampleData,
                StartedComment = importedRun.StartedComment,
                State = importedRun.State,
                StopDate = importedRun.StopDate,
                Version = FindOrCreateVersionFaster(importedRun.Version),
            };

            // Metadata is copied through reflection into new RunMetaData objects with keys and run
            // references stripped by CreateCopy, so they are inserted as new rows for newRun.
            var metaDataProperty = typeof(Run).GetProperty(nameof(Run.RunMetaDataCollection));
            var metaDataCollection = (List<RunMetaData>)metaDataProperty?.GetValue(importedRun);
            metaDataProperty?.SetValue(newRun, metaDataCollection?.Select<RunMetaData, RunMetaData>(CreateCopy).ToList());

            var detectorReadsProperty = typeof(Run).GetProperty(nameof(Run.DetectorReads));
            var detectorReads = (List<DetectorRead>)detectorReadsProperty?.GetValue(importedRun);
            // Each detector read becomes a new entity with a new id, tied to newRun and its chip.
            detectorReadsProperty?.SetValue(newRun, detectorReads?.Select(dr => CreateDetectorReadFaster(dr, newRun)).ToList());

            // Axis types used by the cycles' curves are saved before the bulk step, so the bulk
            // rows can refer to existing axis types.
            MakeSureEnumsExist(importedRun.Cycles);

            // This save inserts the run and its non-cycle graph outside the SQL transaction below,
            // which is why the failure paths delete the run explicitly.
            _context.Runs.Add(newRun);
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());

            // Set for the span of the manual connection and transaction, and reset after the
            // connection block completes.
            DatabaseConfiguration.SuspendExecutionStrategy = true;
            // A new SqlConnection on the context's connection string carries the transaction
            // shared by the bulk service and the stored procedure.
            using (var connection = new SqlConnection(DatabaseContext.UsedConnectionString()))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    var transactionCommitted = false;
                    var sw = new Stopwatch();
                    sw.Start();
                    // The bulk service gets the context, connection and transaction, so the cycles
                    // it writes commit or roll back together with the procedure call.
                    BulkImportExportService bulkImportExportService = new BulkImportExportService(_context, connection, transaction);
                    try
                    {
                        // WARNING: if the order of adding child objects are changed SaveChanges have to be called to unsure referential integerity
                        bulkImportExportService.BulkCycles(importedRun.Cycles, newRun);

                        // The procedure timeout comes from config in seconds, with 60 used when
                        // the setting is missing or empty; a non-numeric value throws from Convert
                        // and takes the failure path.
                        var timeoutFromConfig = ConfigurationManager.AppSettings["FileImportStoredProcedureTimeout"];
                        var storedProcedureCommand = new SqlCommand("BULK_COPY", connection, transaction)
                        {
                            CommandType = CommandType.StoredProcedure,
                            CommandTimeout = String.IsNullOrEmpty(timeoutFromConfig) ? 60 : Convert.ToInt32(timeoutFromConfig, CultureInfo.InvariantCulture),
                        };

                        // The procedure runs inside the transaction; its reader result is not used
                        // here.
                        ContextExceptionHandling.CatchKnownExceptions(() =>
                        {
                            return storedProcedureCommand.ExecuteReader();
                        });
                        // The flag is set only after Commit succeeds, so the catch block below
                        // rolls back only when the commit has not happened.
                        transaction.Commit();

                        transactionCommitted = true;
                        connection.Close();

                        // refresh newRun with runId as a filter for query
                        var runId = newRun.RunId;
                        // Re-reads the run by id through the context so the returned entity is the
                        // tracked one for that RunId.
                        newRun = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.FirstOrDefault(r => r.RunId == runId));
                    }
                    catch (System.Data.Entity.Core.EntityCommandExecutionException)
                    {
                        // EF command errors skip the explicit rollback, but the saved run is still
                        // deleted and the exception rethrown.
                        if (newRun != null)
                        {
                            if (_context.Runs.SingleOrDefault(r => r.RunId == newRun.RunId) != null)
                            {
                                _context.Runs.Remove(newRun);
                            }
                        }

                        // Commits the removal so the run saved before the bulk step does not
                        // remain without its cycles.
                        _context.SaveChanges();
                        throw;
                    }
                    catch (Exception)
                    {
                        // After a commit, a later failure (for example in the re-read) still
                        // removes the run but does not roll back the committed bulk data.
                        if (!transactionCommitted)
                        {
                            transaction.Rollback();
                        }

                        if (newRun != null)
                        {
                            if (_context.Runs.SingleOrDefault(r => r.RunId == newRun.RunId) != null)
                            {
                                _context.Runs.Remove(newRun);
                            }
                        }

                        _context.SaveChanges();
                        throw;
                    }
                    finally
                    {
                        // Elapsed time of the bulk phase is written to the console on success and
                        // on failure.
                        Console.WriteLine($"Bulk import: " + sw.Elapsed);
                        sw.Stop();
                    }
                }

                DatabaseConfiguration.SuspendExecutionStrategy = false;
            }

            return newRun;
        }

        /// <summary>
        /// A null cycle collection is allowed and does nothing; otherwise every X and Y axis type
        /// of every curve is found or created.
        /// </summary>
        private void MakeSureEnumsExist(IEnumerable<Cycle> cycles)
        {
            if (cycles == null)
            {
                return;
            }
            // Curves of all cycles are materialized once, so both axis projections read the same
            // array.
            var curves = cycles.SelectMany(c => c.Curves).ToArray();
            // Distinct is applied to X and to Y separately and the results are concatenated, so
            // one type can appear twice; the second visit finds it in Local and adds nothing.
            var distinctTypes =
                curves.Select(u => u.AxisTypeX).ToList().Distinct()
                .Concat(curves.Select(u => u.AxisTypeY).ToList().Distinct());

            foreach (var axisType in distinctTypes)
            {
                FindOrCreateAxisType(axisType);
            }
        }

        /// <summary>
        /// Run types are matched by Application and TypeOfRun. A new one is not added to the
        /// context here but is inserted through the run graph when the run is added.
        /// </summary>
        private RunType GetOrCreateRunTypeFaster(RunType importedRunType)
        {
            if (importedRunType == null)
            {
                return null;
            }

            // Other fields such as ApplicationType and Description do not take part in the match,
            // so an existing row with the same pair is reused as it is.
            return _context.RunTypes.FirstOrDefault(rt => rt.Application == importedRunType.Application && rt.TypeOfRun == importedRunType.TypeOfRun) ??
                new RunType
                {
                    Application = importedRunType.Application,
                    ApplicationType = importedRunType.ApplicationType,
                    Description = importedRunType.Description,
                    RunTypeId = SequentialGuidGenerator.NewSequentialGuid(),
                    ServiceModeRequired = importedRunType.ServiceModeRequired,
                    TypeOfRun = importedRunType.TypeOfRun,
                };
        }

        /// <summary>
        /// Matches on Type and Unit, checking Local first so types created earlier in the same
        /// import are reused without a query.
        /// </summary>
        private void FindOrCreateAxisType(Solrato.Platform20.DAL.Entity.Models.Axistype axistype)
        {
            var existingAxisType = _context.AxisTypes.Local.FirstOrDefault(at => at.Type == axistype.Type && at.Unit == axistype.Unit) ??
                _context.AxisTypes.FirstOrDefault(at => at.Type == axistype.Type && at.Unit == axistype.Unit);
            if (existingAxisType == null)
            {
                var newAxisType = new Axistype()
                {
                    Axistypeid = SequentialGuidGenerator.NewSequentialGuid(),
                    Type = axistype.Type,
                    Unit = axistype.Unit
                };
                // Saved at once, unlike other lookups here, so the axis type row exists before the
                // bulk insert refers to it.
                _context.AxisTypes.Add(newAxisType);
                _context.SaveChanges();
            }
        }

        /// <summary>
        /// Creates a new detector read with a new id for newRun. It expects newRun.Chip to be set,
        /// since chip id and version are read from it. Dips are copied as new objects.
        /// </summary>
        private DetectorRead CreateDetectorReadFaster(DetectorRead importedDetectorRead, Run newRun)
        {
            if (importedDetectorRead == null)
            {
                return null;
            }

            var detectorRead = new DetectorRead()
            {
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                Run = newRun,
                Chip = newRun.Chip,
                CreateDate = importedDetectorRead.CreateDate,
                Cycle = importedDetectorRead.Cycle,
                ChipId = newRun.Chip.ChipId,
                ChipVersion = newRun.Chip.ChipVersion,
                CycleTime = importedDetectorRead.CycleTime,
                Name = importedDetectorRead.Name,
                RunLocation = importedDetectorRead.RunLocation,
            };

            // Dips are copied without keys and parent references, so they attach to the new
            // detector read through its Dips list.
            var dipsProperty = typeof(DetectorRead).GetProperty(nameof(DetectorRead.Dips));
            var dips = (List<Dip>)dipsProperty?.GetValue(importedDetectorRead);
            dipsProperty?.SetValue(detectorRead, dips?.Select<Dip, Dip>(CreateCopy).ToList());

            return detectorRead;
        }

        /// <summary>
        /// Always creates a new chip with a new id and version 0, even if the file's chip exists;
        /// only the fields listed are copied.
        /// </summary>
        private Chip CreateChipFaster(Chip importedChip, Ifc ifc)
        {
            if (importedChip == null)
            {
                return null;
            }

            var chip = new Chip
            {
                ChipId = SequentialGuidGenerator.NewSequentialGuid(),
                ChipVersion = 0,
                LotNumber = importedChip.LotNumber,
                FirstDockDate = importedChip.FirstDockDate,
                LastUseDate = importedChip.LastUseDate,
                LastModDate = importedChip.LastModDate,
                Name = importedChip.Name,
                ChipType = importedChip.ChipType,
                Comments = $"Created from import",
            };

            var instrumentsProperty = typeof(Chip).GetProperty(nameof(Chip.Instruments));
            var instruments = (List<Instrument>)instrumentsProperty?.GetValue(importedChip);
            // Instruments are resolved by id against this context, and new ones get the given Ifc
            // and this chip.
            instrumentsProperty?.SetValue(chip, instruments?.Select(i => FindOrCreateInstrumentFaster(i, ifc, chip)).ToList());

            var chipSpotsProperty = typeof(Chip).GetProperty(nameof(Chip.ChipSpots));
            var chipSpots = (List<ChipSpot>)chipSpotsProperty?.GetValue(importedChip);
            // Each chip spot becomes a new row bound to the new chip, while its spot is reused
            // when the SpotId already exists.
            chipSpotsProperty?.SetValue(chip, chipSpots?.Select(s => FindOrCreateChipSpotFaster(s, ifc, chip)).ToList());

            return chip;
        }

        /// <summary>
        /// Never reuses a chip spot: each call returns a new one with a new id, copied fields and a
        /// resolved spot.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Models.ChipSpot FindOrCreateChipSpotFaster(Solrato.Platform20.DAL.Entity.Models.ChipSpot importedChipSpot, Solrato.Platform20.DAL.Entity.Models.Ifc ifc, Solrato.Platform20.DAL.Entity.Models.Chip chip)
        {
            if (importedChipSpot == null)
            {
                return null;
            }

            // The spot is resolved first against Local and then the database by its imported
            // SpotId.
            var chipSpot = new Solrato.Platform20.DAL.Entity.Models.ChipSpot()
            {
                ChipSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                Chip = chip,
                Spot = FindOrCreateSpotFaster(importedChipSpot.Spot, ifc),
                LigandName = importedChipSpot.LigandName,
                ImmobilizationDate = importedChipSpot.ImmobilizationDate,
                ImmobilizationLevel = importedChipSpot.ImmobilizationLevel,
                ImmobilizationMethod = importedChipSpot.ImmobilizationMethod,
                Comments = importedChipSpot.Comments,
                State = importedChipSpot.State,
                ContactTime = importedChipSpot.ContactTime,
                MolecularWeight = importedChipSpot.MolecularWeight,
            };
            return chipSpot;
        }

        /// <summary>
        /// Reuses a spot with the same SpotId from Local or the database; otherwise creates one
        /// with a new id on the given Ifc.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Models.Spot FindOrCreateSpotFaster(Solrato.Platform20.DAL.Entity.Models.Spot importedSpot, Solrato.Platform20.DAL.Entity.Models.Ifc ifc)
        {
            if (importedSpot == null)
            {
                return null;
            }

            var spot = _context.Spots.Local.FirstOrDefault(c => c.SpotId == importedSpot.SpotId) ??
                _context.Spots.FirstOrDefault(c => c.SpotId == importedSpot.SpotId);
            if (spot != null)
            {
                return spot;
            }

            // The new spot gets a new SpotId, not the imported one, so a later import of the same
            // file will not match it by id.
            spot = new Solrato.Platform20.DAL.Entity.Models.Spot
            {
                SpotId = SequentialGuidGenerator.NewSequentialGuid(),
                Name = importedSpot.Name,
                SpotNumber = importedSpot.SpotNumber,
                FlowCell = importedSpot.FlowCell,
                FlowChannel = importedSpot.FlowChannel,
                Ifc = ifc,
            };
            // Adding to Local marks the spot as Added, so it is inserted with the next
            // SaveChanges.
            _context.Spots.Local.Add(spot);

            return spot;
        }

        /// <summary>
        /// Resolves an instrument by InstrumentId, with Version telling rows for the same
        /// instrument apart: it reuses a tracked row, then a stored row with the same
        /// ProcessingUnit, and otherwise adds a new version.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Models.Instrument FindOrCreateInstrumentFaster(Solrato.Platform20.DAL.Entity.Models.Instrument importedInstrument, Solrato.Platform20.DAL.Entity.Models.Ifc ifc, Solrato.Platform20.DAL.Entity.Models.Chip chip)
        {
            if (importedInstrument == null)
            {
                return null;
            }

            // One predicate is shared by the Local lookup and the database lookup; it matches only
            // the id, so all versions of the instrument qualify.
            Func<Instrument, bool> predicate = (Instrument i) => i.InstrumentId == importedInstrument.InstrumentId;
            // SingleOrDefault expects at most one tracked instance per id in Local.
            var instrument = _context.Instruments.Local.SingleOrDefault(predicate);
            if (instrument != null)
            {
                return instrument;
            }

            // All stored versions of the instrument are read so both the ProcessingUnit match and
            // the next version number come from one result.
            var instruments = _context.Instruments.Where(predicate).ToArray();

            // The highest version with the same processing unit wins, for example version 3 over
            // version 1.
            instrument = instruments.Where(i => i.ProcessingUnit == importedInstrument.ProcessingUnit)
                .OrderByDescending(i => i.Version)
                .Take(1)
                .FirstOrDefault();

            if (instrument != null)
            {
                return instrument;
            }

            // The next version is one above the highest stored version of any processing unit, or
            // 1 when none exist; stored versions 1 and 3 give 4.
            var newInstrumentVersion = instruments.OrderByDescending(i => i.Version).Take(1).FirstOrDefault()?.Version + 1 ?? 1;

            instrument = new Instrument
            {
                InstrumentId = importedInstrument.InstrumentId,
                Version = (short)newInstrumentVersion,
                Ifc = ifc,
                Chip = chip,
                Name = importedInstrument.Name,
                ProcessingUnit = importedInstrument.ProcessingUnit,
                Type = importedInstrument.Type,
                Active = importedInstrument.Active,
                Hotel = importedInstrument.Hotel,
                Status = importedInstrument.Status,
                Description = importedInstrument.Description,
            };

            // The instrument keeps the imported InstrumentId with the new version and is queued in
            // Local for insertion.
            _context.Instruments.Local.Add(instrument);

            return instrument;
        }

        /// <summary>
        /// Users are matched by IdentityName only, first in Local and then in the database. A match
        /// with a different FullName gets the imported name, and no match creates a new user with a
        /// new id.
        /// </summary>
        private SolratoUser FindOrCreateUser(SolratoUser oldUser)
        {
            // Checking Local first lets several references to one user within a single import
            // resolve to the same object.
            var user = _context.SolratoUsers.Local.FirstOrDefault(u => u.IdentityName == oldUser.IdentityName) ??
                _context.SolratoUsers.FirstOrDefault(u => u.IdentityName == oldUser.IdentityName);

            // in case user already exists but FullName (computerName-username) changed, update it
            if (user != null && user.FullName != oldUser.FullName)
            {
                user.FullName = oldUser.FullName;
            }

            if (user != null)
            {
                return user;
            }

            // A new user gets a fresh UserId, so the file's id is not kept.
            user = new SolratoUser
            {
                UserId = SequentialGuidGenerator.NewSequentialGuid(),
                IdentityName = oldUser.IdentityName,
                FullName = oldUser.FullName,
            };

            // Queued in Local and inserted by the next SaveChanges of this context.
            _context.SolratoUsers.Local.Add(user);

            return user;
        }

        /// <summary>
        /// Copies every public property of importedObject onto newObject by name. Keys and row
        /// versions that must stay new are skipped, folder, users, version, runs and evaluation
        /// data are swapped for context entities, and all other values are assigned by reference.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Too complex, really?")]
        private T CopyCommonProperties<T>(T newObject, T importedObject, Guid folderId)
        {
            // Properties are listed from the runtime type, so properties of a derived type are
            // included.
            foreach (var oldProperty in importedObject.GetType().GetProperties())
            {
                // Properties missing on newObject are skipped.
                var newProperty = newObject.GetType().GetProperty(oldProperty.Name);

                if (newProperty == null)
                {
                    continue;
                }

                switch (newProperty.Name)
                {
                    // These properties keep newObject's defaults.
                    case "RowVersion":
                    case "ChapterName":
                    case "EvaluationEntity":
                        continue;
                    // Every copied object is put into the target folder; an unknown folderId
                    // yields a null Folder.
                    case "Folder":
                        newProperty.SetValue(newObject, _context.Folders.FirstOrDefault(f => f.FolderId == folderId));
                        continue;
                    // Creator names differ between entity types, so both spellings map to
                    // FindOrCreateUser.
                    case "SolratoUserCreatedBy":  // Evaluation (createdBy)
                    case "CreatedBySolratoUser": // Method Template and Run (createdBy)
                        {
                            var newUser = FindOrCreateUser(oldProperty.GetValue(importedObject) as SolratoUser);
                            newProperty.SetValue(newObject, newUser);
                            continue;
                        }

                    // A null modifier is skipped so the new object keeps no modifier, instead of
                    // FindOrCreateUser being called with null.
                    case "SolratoUserModifiedBy": // Evaluation (modifiedBy)
                    case "ModifiedBySolratoUser": // Method Template (modifiedBy)
                        {
                            var objectOfProperty = oldProperty.GetValue(importedObject);
                            if (objectOfProperty == null)
                            {
                                continue;
                            }

                            var newUser = FindOrCreateUser(objectOfProperty as SolratoUser);
                            newProperty.SetValue(newObject, newUser);
                            continue;
                        }

                    // Versions are matched on product name and the four number parts, so an equal
                    // version already stored is reused.
                    case "Version":
                        newProperty.SetValue(newObject, FindOrCreateVersionFaster(oldProperty.GetValue(importedObject) as Solrato.Platform20.DAL.Entity.Models.Version));
                        continue;
                    // Each run is looked up or created and bulk-loaded in turn; missing runs are
                    // saved during the copy, before the caller's SaveChanges.
                    case "Runs":
                        {
                            var newRuns = ((List<Run>)oldProperty.GetValue(importedObject))
                                .Select(importedRun => FindOrCreateRun(importedRun, folderId)).ToList();
                            newProperty.SetValue(newObject, newRuns);
                            continue;
                        }

                    // Evaluation data is reused when the database already has data for that
                    // evaluation id; otherwise a rebuilt copy is set.
                    case "EvaluationData":
                        {
                            newProperty.SetValue(
                                newObject,
                                FindOrCreateEvaluationData(oldProperty.GetValue(importedObject) as EvaluationData));
                            continue;
                        }
                }

                // All other properties, including ids and collections not named above, share the
                // imported instances.
                newProperty.SetValue(newObject, oldProperty.GetValue(importedObject));
            }

            return newObject;
        }

        /// <summary>
        /// Returns a tracked run with this id when one is in Local or the database; otherwise the
        /// run is created through CreateRunFaster, with its save and bulk insert, and added to
        /// Local.
        /// </summary>
        private Run FindOrCreateRun(Run importedRun, Guid folderId)
        {
            if (importedRun == null)
            {
                return null;
            }

            // Local is checked first so a run met twice in one import is not created twice.
            Run newRun = _context.Runs.Local.FirstOrDefault(r => r.RunId == importedRun.RunId);
            if (newRun == null)
            {
                newRun = _context.Runs.FirstOrDefault(r => r.RunId == importedRun.RunId);
            }

            if (newRun == null)
            {
                // CreateRunFaster has already saved the run and read it back, so the Local.Add
                // that follows targets an entity the context already tracks.
                newRun = CreateRunFaster(importedRun, folderId);
                _context.Runs.Local.Add(newRun);
            }

            return newRun;
        }

        /// <summary>
        /// Matches a version on product name and all four number parts, first in Local and then in
        /// the database. Otherwise it adds a new version with a new id.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Models.Version FindOrCreateVersionFaster(Solrato.Platform20.DAL.Entity.Models.Version importedVersion)
        {
            if (importedVersion == null)
            {
                return null;
            }
            // When ProductName is null, SoftwareVersion is used as the product name for both the
            // match and the new row.
            var productName = importedVersion.ProductName ?? importedVersion.SoftwareVersion;

            // Local first, so versions created earlier in this import are reused before the
            // database is queried.
            var version = _context.Versions.Local.FirstOrDefault(
                    v => v.ProductName == productName &&
                    v.Version1 == importedVersion.Version1 &&
                    v.Version2 == importedVersion.Version2 &&
                    v.Version3 == importedVersion.Version3 &&
                    v.Version4 == importedVersion.Version4) ??
                _context.Versions.FirstOrDefault(
                    v => v.ProductName == productName &&
                    v.Version1 == importedVersion.Version1 &&
                    v.Version2 == importedVersion.Version2 &&
                    v.Version3 == importedVersion.Version3 &&
                    v.Version4 == importedVersion.Version4);

            if (version != null)
            {
                return version;
            }

            // Only the product name and the four numbers are copied onto the new version.
            version = new Solrato.Platform20.DAL.Entity.Models.Version
            {
                VersionId = SequentialGuidGenerator.NewSequentialGuid(),
                ProductName = productName,
                Version1 = importedVersion.Version1,
                Version2 = importedVersion.Version2,
                Version3 = importedVersion.Version3,
                Version4 = importedVersion.Version4,
            };
            _context.Versions.Local.Add(version);

            return version;
        }

        /// <summary>
        /// Ifcs are matched by id; an unmatched Ifc is created with a new id and a manufacture code
        /// marked as imported.
        /// </summary>
        private Ifc FindOrCreateIfc(Ifc importedIfc)
        {
            if (importedIfc == null)
            {
                return null;
            }

            // Local first, then the database, so one import resolves repeated references to the
            // same Ifc object.
            var ifc = _context.Ifcs.Local.FirstOrDefault(c => c.IfcId == importedIfc.IfcId) ??
                _context.Ifcs.FirstOrDefault(c => c.IfcId == importedIfc.IfcId);

            if (ifc != null)
            {
                return ifc;
            }

            // Only IfcType and the rewritten manufacture code are copied onto the new Ifc.
            ifc = new Ifc
            {
                IfcId = SequentialGuidGenerator.NewSequentialGuid(),
                IfcType = importedIfc.IfcType,
                ManufactureCode = GenerateIfcManufactureCode(importedIfc.ManufactureCode),
            };

            _context.Ifcs.Local.Add(ifc);

            return ifc;
        }

        /// <summary>
        /// Reuses stored or tracked evaluation data for the same EvaluationId; otherwise it builds
        /// new data with resolved users, features and version. The new object is attached through
        /// its parent, not added here.
        /// </summary>
        private EvaluationData FindOrCreateEvaluationData(EvaluationData importedEvaluationData)
        {
            if (importedEvaluationData == null)
            {
                return null;
            }

            // The database is queried before Local here, the reverse of the other lookups.
            var evaluationData = _context.EvaluationData.FirstOrDefault(i => i.EvaluationId == importedEvaluationData.EvaluationId)
                                 ?? _context.EvaluationData.Local.FirstOrDefault(i => i.EvaluationId == importedEvaluationData.EvaluationId);
            if (evaluationData != null)
            {
                return evaluationData;
            }

            // A null modifier stays null; the creator is always passed to FindOrCreateUser.
            return new EvaluationData
            {
                SolratoUserCreatedBy = FindOrCreateUser(importedEvaluationData.SolratoUserCreatedBy),
                SolratoUserModifiedBy = importedEvaluationData.SolratoUserModifiedBy == null ? null : FindOrCreateUser(importedEvaluationData.SolratoUserModifiedBy),
                CreatedDate = importedEvaluationData.CreatedDate,
                Definition = importedEvaluationData.Definition,
                DefinitionVersion = importedEvaluationData.DefinitionVersion,
                Description = importedEvaluationData.Description,
                Features = ((List<FeatureForEvaluation>)importedEvaluationData.Features).Select(importedFeature => FindOrCreateFeature(importedFeature)).ToList(),
                ModifiedDate = importedEvaluationData.ModifiedDate,
                Version = FindOrCreateVersionFaster(importedEvaluationData.Version),
            };
        }

        /// <summary>
        /// Features are matched in the database by Type (compared as integers) and Value; Local is
        /// searched by FeatureId only. Unmatched features are created with a new id.
        /// </summary>
        private FeatureForEvaluation FindOrCreateFeature(FeatureForEvaluation importedFeature)
        {
            // The database match ignores the imported FeatureId, so any stored feature with the
            // same type and value is reused.
            var feature = _context.FeatureForEvaluation.FirstOrDefault(i => (int)i.Type == (int)importedFeature.Type && i.Value == importedFeature.Value)
                          ?? _context.FeatureForEvaluation.Local.FirstOrDefault(i => i.FeatureId == importedFeature.FeatureId);

            if (feature != null)
            {
                return feature;
            }

            // The new feature is returned unattached and becomes part of the context through the
            // evaluation data's Features list.
            return new FeatureForEvaluation
            {
                FeatureId = SequentialGuidGenerator.NewSequentialGuid(),
                Type = importedFeature.Type,
                Value = importedFeature.Value,
            };
        }

        /// <summary>
        /// Marks a manufacture code as imported: "ABC" becomes "ABC:IMPORTED". A 40-character code
        /// keeps its first 30 characters before the suffix, giving 39 characters, and a code
        /// already ending in "imported" in any case is returned unchanged.
        /// </summary>
        private static string GenerateIfcManufactureCode(string originalManufacturecode)
        {
            var truncateCode = originalManufacturecode;

            // The check ignores case and works without the colon, so "XIMPORTED" is also returned
            // as it is.
            if (originalManufacturecode.EndsWith($"{IfcManufactureCodePostSuffix}", StringComparison.OrdinalIgnoreCase))
            {
                return originalManufacturecode;
            }

            // Truncation to 30 characters runs only for codes without the suffix.
            if (originalManufacturecode.Length > 30)
            {
                truncateCode = originalManufacturecode.Substring(0, 30);
            }

            // Cannot convert to string interpolation since this must be culture invariant execution but
            // string interpolation will do culture dependent execution only.
            // See here: https://www.jetbrains.com/resharper/help/CSharp/ConvertToInterpolatedString.html
            return FormattableString.Invariant($"{truncateCode}:{IfcManufactureCodePostSuffix}");
        }

        /// <summary>
        /// Makes a shallow copy of T, skipping key, foreign-key, parent-navigation and row-version
        /// properties by name, so the copy is inserted as a new row under its new parent. Other
        /// values, including lists, are shared with the source.
        /// </summary>
        private T CreateCopy<T>(T importedObject)
        {
            // T needs a public parameterless constructor for Activator.CreateInstance.
            T newObject = Activator.CreateInstance<T>();

            // The excluded names cover the ids and parent links of dips, metadata and
            // cycle-related rows, plus XValuesInteger and YValuesInteger.
            foreach (var propertyInfo in importedObject.GetType().GetProperties()
                .Where(propertyInfo => propertyInfo.Name != "DipWarningId" &&
                                       propertyInfo.Name != "CycleEventId" &&
                                       propertyInfo.Name != "TimeCorrectionId" &&
                                       propertyInfo.Name != "XDeltaValuesId" &&
                                       propertyInfo.Name != "Run" &&
                                       propertyInfo.Name != "RunId" &&
                                       propertyInfo.Name != "Curve" &&
                                       propertyInfo.Name != "CurveId" &&
                                       propertyInfo.Name != "Cycle" &&
                                       propertyInfo.Name != "CycleId" &&
                                       propertyInfo.Name != "InjectData" &&
                                       propertyInfo.Name != "InjectDataId" &&
                                       propertyInfo.Name != "RowVersion" &&
                                       propertyInfo.Name != "Chip" &&
                                       propertyInfo.Name != "ChipId" &&
                                       propertyInfo.Name != "XValuesInteger" &&
                                       propertyInfo.Name != "YValuesInteger" &&
                                       propertyInfo.Name != "DetectorRead" &&
                                       propertyInfo.Name != "Spot"))
            {
                // The target property is looked up by name on the copy's type and skipped when it
                // does not exist there.
                newObject.GetType().GetProperty(propertyInfo.Name)?.SetValue(
                    newObject,
                    propertyInfo.GetValue(importedObject));
            }

            return newObject;
        }

        /// <summary>
        /// Builds a child-to-root name chain joined by "|"; for Sub inside Root it returns
        /// "Sub|Root". A null folder gives an empty string.
        /// </summary>
        private static string GetAllPathNames(Folder f)
        {
            if (f == null)
            {
                return string.Empty;
            }

            // The folder's own name comes first; parents follow on the right.
            string path = f.Name;
            if (f.ParentFolder == null)
            {
                return path;
            }

            // Recursion continues through NormalParentFolder while ParentFolder is set, and each
            // level adds "|" and the parent chain.
            path += "|" + GetAllPathNames(f.NormalParentFolder);
            return path;
        }

        /// <summary>
        /// Turns the chain into a root-first path in which every name ends with a backslash:
        /// "Sub|Root" becomes "Root\Sub\", and a null folder becomes "\".
        /// </summary>
        private static string GetFullPath(Folder folder)
        {
            // The split chain is reversed so the root comes first, then each name is appended with
            // a trailing backslash.
            return GetAllPathNames(folder)
                .Split('|')
                .AsEnumerable()
                .Reverse()
                .Aggregate(string.Empty, (current, name) => current + name + "\\");
        }
        #endregion
    }
}
