/*
 * Entity Framework context that exposes each mapped entity as a DbSet, builds its model from
 * per-entity map classes, and wraps SaveChanges so validation failures carry their messages. A
 * static constructor switches off database initialization once for the type, so the schema must
 * already exist. The connection string is held in a static field shared by every instance: the
 * string-taking constructor overwrites it, while the parameterless constructor and
 * UsedConnectionString read whatever was written last. The ConnectionStringSettings constructor
 * checks for null and then delegates to the string constructor, which also sets the command
 * timeout from app settings. OnModelCreating registers the map configurations, including some for
 * entities that have no DbSet.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Mapping;
using Solrato.Platform20.DAL.Data.MachineLearningMapping;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data
{
    /// <summary>
    /// Database context that represents a session with the database, provides DbSet
    /// for entities on which the session is performed
    /// and surfaces validation errors of the attributes within the entity classes.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        #region Members

        /// <summary>
        /// Connection string (default)
        /// </summary>
        private static string _connectionString = @"Data Source=.\SQLEXPRESS;Initial Catalog=TEST_DB;Integrated Security = SSPI;MultipleActiveResultSets=True;Encrypt=True;TrustServerCertificate=True";

        /// <summary>
        /// Gets the current version of the database
        /// </summary>
        public static VersionNumber CurrentDatabaseVersion { get; } = new VersionNumber(2, 3, 1);

        #endregion

        #region Constructor
        static DatabaseContext()
        {
            // Runs once before the type is first used. A null initializer means EF never creates,
            // migrates or checks the database, so the existing schema must already match the model
            // built in OnModelCreating.
            Database.SetInitializer<DatabaseContext>(null);
        }

        /// <summary>
        /// Uses the shared static connection string, which is the built-in default until a string
        /// or settings constructor replaces it. Only the string overload sets a command timeout, so
        /// this constructor leaves the timeout at the provider default.
        /// </summary>
        public DatabaseContext()
            : base(_connectionString)
        {
            // Proxies stay enabled for change tracking, but lazy loading is off, so related
            // entities are not loaded when a navigation property is accessed and must be loaded
            // with Include or explicitly. The string constructor repeats these three settings.
            Configuration.ProxyCreationEnabled = true;
            Configuration.AutoDetectChangesEnabled = true;
            Configuration.LazyLoadingEnabled = false;
        }

        public DatabaseContext(string connectionString)
            : base(connectionString)
        {
            // Overwrites the process-wide field. Every later parameterless context and every
            // UsedConnectionString call then use this string, so with two databases in one process
            // the most recently constructed context decides which one they get.
            _connectionString = connectionString;
            Configuration.ProxyCreationEnabled = true;
            Configuration.AutoDetectChangesEnabled = true;
            Configuration.LazyLoadingEnabled = false;

            // Set a context level Command time out, since setting this value helps preventing timeouts
            ObjectContext objectContext = ((IObjectContextAdapter)this).ObjectContext;
            // When the adapter yields no ObjectContext, the constructor ends here and the timeout
            // is left unset.
            if (objectContext == null)
            {
                return;
            }
            // The setting is read on every construction, so a change to app settings affects
            // contexts created afterwards.
            string databaseContextGeneralCommandTimeout = ConfigurationManager.AppSettings["DatabaseContextGeneralCommandTimeout"];
            // A missing or empty setting gives 60 seconds, and a value of "120" gives 120 seconds.
            // Parsing uses the invariant culture, so the result does not depend on the machine
            // locale. A non-numeric value makes Convert.ToInt32 throw FormatException, and the
            // constructor fails.
            objectContext.CommandTimeout = string.IsNullOrEmpty(databaseContextGeneralCommandTimeout) ? 60 : Convert.ToInt32(databaseContextGeneralCommandTimeout, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The null check has to run inside the chained constructor argument, because that argument
        /// is evaluated before any constructor body. Without it, reading ConnectionString on null
        /// would throw NullReferenceException instead of ArgumentNullException.
        /// </summary>
        public DatabaseContext(ConnectionStringSettings connectionStringSettings)
            : this(PassThroughNonNull(connectionStringSettings).ConnectionString)
        {
        }

        /// <summary>
        /// Returns the static field: the built-in default until a string or settings constructor
        /// has run, and after that the string most recently passed to one of them.
        /// </summary>
        public static string UsedConnectionString()
        {
            return _connectionString;
        }

        /// <summary>
        /// Returns its argument unchanged so it can be used inline in the constructor chain above.
        /// </summary>
        private static ConnectionStringSettings PassThroughNonNull(ConnectionStringSettings connectionStringSettings)
        {
            if (connectionStringSettings == null)
            {
                throw new ArgumentNullException("connectionStringSettings");
            }
            return connectionStringSettings;
        }

        #endregion

        #region Save changes

        /// <summary>
        /// Writes all the pending changes back to the database, and clears the pending changes.
        /// </summary>
        /// <returns></returns>
        public override int SaveChanges()
        {
            // Only entity validation failures are intercepted. Other exceptions from
            // base.SaveChanges, such as update or concurrency errors, pass through unchanged, and
            // a successful save returns the base count of written entries.
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Get validation errors
                var errorMessages = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                // Flattens every validation error of every failing entity into one string. For
                // example, the errors "Name is required" and "Code is too long" on two entities
                // become "Name is required; Code is too long".
                var fullErrorMessage = string.Join("; ", errorMessages);

                // Rethrows with the original message extended by the joined errors and the same
                // EntityValidationErrors collection. Callers catching DbEntityValidationException
                // still get the structured per-entity errors as well as a readable message.
                throw new DbEntityValidationException(ex.Message + "\nThe validation errors are: " + fullErrorMessage, ex.EntityValidationErrors);
            }
        }

        #endregion

        #region DbSets

        /// <summary>
        /// Every set is virtual, which lets a derived class or a mocking library replace it. EF
        /// assigns these public-setter properties when the context is constructed.
        /// </summary>
        public virtual DbSet<AllowedClientVersion> AllowedClientVersions { get; set; }

        public virtual DbSet<Axistype> AxisTypes { get; set; }

        public virtual DbSet<SolratoUser> SolratoUsers { get; set; }

        public virtual DbSet<Chip> Chips { get; set; }

        public virtual DbSet<ChipSpot> ChipSpots { get; set; }

        public virtual DbSet<Curve> Curves { get; set; }

        public virtual DbSet<CurveMetaData> CurveMetadata { get; set; }

        public virtual DbSet<Cycle> Cycles { get; set; }

        public virtual DbSet<CycleEvent> CycleEvents { get; set; }

        public virtual DbSet<CycleMetaData> CycleMetadata { get; set; }

        public virtual DbSet<DbVersion> DbVersions { get; set; }

        public virtual DbSet<DetectorRead> DetectorReads { get; set; }

        public virtual DbSet<Dip> Dips { get; set; }

        public virtual DbSet<DipWarning> DipWarnings { get; set; }

        public virtual DbSet<Evaluation> Evaluations { get; set; }

        public virtual DbSet<EvaluationTemplate> EvaluationTemplates { get; set; }

        public virtual DbSet<Folder> Folders { get; set; }

        public virtual DbSet<Ifc> Ifcs { get; set; }

        public virtual DbSet<InjectData> InjectData { get; set; }

        public virtual DbSet<InjectMetaData> InjectMetadata { get; set; }

        public virtual DbSet<Instrument> Instruments { get; set; }

        public virtual DbSet<Marker> Markers { get; set; }

        public virtual DbSet<MarkerTemplate> MarkerTemplates { get; set; }

        public virtual DbSet<MarkerTemplateLastUsed> MarkerTemplateLastUsed { get; set; }

        public virtual DbSet<MethodTemplate> MethodTemplates { get; set; }

        public virtual DbSet<ReportPoint> ReportPoints { get; set; }

        public virtual DbSet<Run> Runs { get; set; }

        public virtual DbSet<RunMetaData> RunMetadata { get; set; }

        public virtual DbSet<RunType> RunTypes { get; set; }

        public virtual DbSet<Spot> Spots { get; set; }

        public virtual DbSet<ActivityHistory> ActivityHistories { get; set; }

        public virtual DbSet<ImmobilizationCheckpoint> ImmobilizationCheckpoints { get; set; }

        public virtual DbSet<ImmobilizationCheckpointSpot> ImmobilizationCheckpointSpots { get; set; }

        public virtual DbSet<TimeCorrection> TimeCorrections { get; set; }

        public virtual DbSet<Version> Versions { get; set; }

        public virtual DbSet<XDeltaValue> XDeltaValues { get; set; }

        public virtual DbSet<FeatureMethodTemplate> MethodTemplateFeatures { get; set; }

        public virtual DbSet<FeatureRun> RunFeatures { get; set; }

        public virtual DbSet<PublishedProcedure> PublishedProcedures { get; set; }

        public virtual DbSet<PublishedVersion> PublishedVersions { get; set; }

        public virtual DbSet<PublishedFolder> PublishedFolders { get; set; }

        public virtual DbSet<MethodTemplateVersion> PublishedMethodTemplate { get; set; }

        public virtual DbSet<EvaluationTemplateVersion> PublishedEvaluationTemplate { get; set; }

        public virtual DbSet<EvaluationData> EvaluationData { get; set; }

        public virtual DbSet<EvaluationDataVersion> EvaluationDataVersion { get; set; }

        public virtual DbSet<FeatureForEvaluation> FeatureForEvaluation { get; set; }

        public virtual DbSet<FeatureMethodTemplateVersion> MethodTemplateVersionFeatures { get; set; }
        
        public virtual DbSet<ActionHistoryFolder> ActionHistoryFolders { get; set; }

        public virtual DbSet<ActionHistoryEvaluationTemplate> ActionHistoryEvaluationTemplates { get; set; }
        public virtual DbSet<ActionHistoryUser> ActionHistoryUsers { get; set; }
        public virtual DbSet<ActionHistoryRun> ActionHistoryRuns { get; set; }
        public virtual DbSet<ActionHistoryEvaluation> ActionHistoryEvaluations { get; set; }

        public virtual DbSet<ActionHistoryMethodTemplate> ActionHistoryMethodTemplates { get; set; }

        public virtual DbSet<ActionHistoryPublishedProcedure> ActionHistoryPublishedProcedures { get; set; }

        public virtual DbSet<ActionHistoryAllowedClientVersion> ActionHistoryAllowedClientVersions { get; set; }
        public virtual DbSet<ActionHistoryUserDefined> ActionHistoryUserDefines { get; set; }
        public virtual DbSet<ActionHistoryIgnoredReminder> ActionHistoryIgnoredReminders { get; set; }

        public virtual DbSet<ActionHistoryPredictionModel> ActionHistoryPredictionModels { get; set; }

        public virtual DbSet<FolderPathView> FolderPathViews { get; set; }
        public virtual DbSet<PredictionModel> PredictionModels { get; set; }
        public virtual DbSet<PredictionModelVersion> PredictionModelVersions { get; set; }
        public virtual DbSet<MachineLearningModel> MachineLearningModels { get; set; }
        public virtual DbSet<TrainingData> TrainingData { get; set; }
        public virtual DbSet<MachineLearningModelTrainingDataMap> MachineLearningModelTrainingDataMaps { get; set; }
        public virtual DbSet<SignaturesConfig> SignaturesConfig { get; set; }
        public virtual DbSet<SignatureConfig> SignatureConfig { get; set; }
        public virtual DbSet<Signatures> Signatures { get; set; }
        public virtual DbSet<Signature> Signature { get; set; }
        public virtual DbSet<ActionHistoryFilter> ActionHistoryFilters { get; set; }

        public virtual DbSet<InstrumentTypeMethodTemplate> InstrumentTypeMethodTemplates { get; set; }
        public virtual DbSet<InstrumentTypeSolratoUser> InstrumentTypeSolratoUsers { get; set; }
        public virtual DbSet<ReferenceFlowCellMapping> ReferenceFlowCellMappings { get; set; }
        public virtual DbSet<ActionHistorySignaturesConfig> ActionHistorySignaturesConfigs { get; set; }

        public virtual DbSet<InstrumentTypeMethodTemplateVersion> InstrumentTypeMethodTemplateVersions { get; set; }

        public virtual DbSet<AuditTrailEvaluation> AuditTrailEvaluations { get; set; }
        public virtual DbSet<AuditTrailEvaluationVersion> AuditTrailEvaluationVersions { get; set; }


        public virtual DbSet<ResponseReading> ResponseReadings { get; set; }

        #endregion

        #region Database structure

        /// <summary>
        /// EF calls this when it first builds the model for this context type and caches the
        /// result. A change here therefore applies to the whole type, not per instance or per
        /// connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The guard runs before any configuration is touched, so a null builder fails with
            // ArgumentNullException naming the parameter.
            if (modelBuilder == null)
            {
                throw new ArgumentNullException("modelBuilder");
            }

            // With this convention removed, EF models the join tables of many-to-many
            // relationships without cascade delete.
            modelBuilder.Conventions.Remove<ManyToManyCascadeDeleteConvention>();

            // Each registered configuration supplies the mapping for its entity. An entity without
            // one falls back to EF naming conventions, which must then match the existing tables
            // because no initializer creates them.
            modelBuilder.Configurations.Add(new AllowedClientVersionMap());
            modelBuilder.Configurations.Add(new AxisTypeMap());
            modelBuilder.Configurations.Add(new SolratoUserMap());
            modelBuilder.Configurations.Add(new ChipMap());
            modelBuilder.Configurations.Add(new ChipSpotMap());
            modelBuilder.Configurations.Add(new CurveMap());
            modelBuilder.Configurations.Add(new CurveMetadataMap());
            modelBuilder.Configurations.Add(new CycleMap());
            modelBuilder.Configurations.Add(new CycleEventMap());
            modelBuilder.Configurations.Add(new CycleMetadataMap());
            modelBuilder.Configurations.Add(new DbVersionMap());
            modelBuilder.Configurations.Add(new DetectorReadMap());
            modelBuilder.Configurations.Add(new DipMap());
            modelBuilder.Configurations.Add(new DipWarningMap());
            modelBuilder.Configurations.Add(new EvaluationMap());
            modelBuilder.Configurations.Add(new EvaluationTemplateMap());
            modelBuilder.Configurations.Add(new FolderMap());
            modelBuilder.Configurations.Add(new IfcMap());
            modelBuilder.Configurations.Add(new InjectDataMap());
            modelBuilder.Configurations.Add(new InjectMetadataMap());
            modelBuilder.Configurations.Add(new InstrumentMap());
            modelBuilder.Configurations.Add(new MarkerMap());
            modelBuilder.Configurations.Add(new MarkerTemplateMap());
            modelBuilder.Configurations.Add(new MarkerTemplateLastUsedMap());
            modelBuilder.Configurations.Add(new MethodTemplateMap());
            modelBuilder.Configurations.Add(new ReportPointMap());
            modelBuilder.Configurations.Add(new RunMap());
            modelBuilder.Configurations.Add(new RunMetadataMap());
            modelBuilder.Configurations.Add(new RunTypeMap());
            modelBuilder.Configurations.Add(new SpotMap());
            modelBuilder.Configurations.Add(new ActivityHistoryMap());
            modelBuilder.Configurations.Add(new ImmobilizationCheckpointMap());
            modelBuilder.Configurations.Add(new ImmobilizationCheckpointSpotMap());
            modelBuilder.Configurations.Add(new TimeCorrectionMap());
            modelBuilder.Configurations.Add(new VersionMap());
            modelBuilder.Configurations.Add(new XDeltaValueMap());
            modelBuilder.Configurations.Add(new FeatureMethodTemplateMap());
            modelBuilder.Configurations.Add(new FeatureRunMap());
            modelBuilder.Configurations.Add(new PublishedProcedureMap());
            modelBuilder.Configurations.Add(new PublishedVersionMap());
            modelBuilder.Configurations.Add(new PublishedFolderMap());
            modelBuilder.Configurations.Add(new MethodTemplateVersionMap());
            modelBuilder.Configurations.Add(new EvaluationTemplateVersionMap());
            modelBuilder.Configurations.Add(new EvaluationDataMap());
            modelBuilder.Configurations.Add(new EvaluationDataVersionMap());
            modelBuilder.Configurations.Add(new FeatureForEvaluationMap());
            modelBuilder.Configurations.Add(new FeatureMethodTemplateVersionMap());

            //Machine Learning
            modelBuilder.Configurations.Add(new PredictionModelMap());
            modelBuilder.Configurations.Add(new PredictionModelVersionMap());
            modelBuilder.Configurations.Add(new MachineLearningModelMap());
            modelBuilder.Configurations.Add(new TrainingDataMap());
            modelBuilder.Configurations.Add(new MachineLearningModelTrainingDataMapMap());
            // ClassificationNameMap has no matching DbSet on this context, so that entity is
            // reached only through navigation properties or Set<T>().
            modelBuilder.Configurations.Add(new ClassificationNameMap());

            // The action history maps are registered here, after the machine learning ones.
            // ActionHistoryPredictionModel refers by name to a machine learning entity.
            modelBuilder.Configurations.Add(new ActionHistoryFolderMap());
            modelBuilder.Configurations.Add(new ActionHistoryUserMap());
            modelBuilder.Configurations.Add(new ActionHistoryRunMap());
            modelBuilder.Configurations.Add(new ActionHistoryEvaluationMap());
            modelBuilder.Configurations.Add(new ActionHistoryEvaluationTemplateMap());
            modelBuilder.Configurations.Add(new ActionHistoryMethodTemplateMap());
            modelBuilder.Configurations.Add(new ActionHistoryPublishedProcedureMap());
            modelBuilder.Configurations.Add(new ActionHistoryAllowedClientVersionMap());
            modelBuilder.Configurations.Add(new ActionHistoryUserDefinedMap());
            modelBuilder.Configurations.Add(new ActionHistoryIgnoredRemindersMap());
            modelBuilder.Configurations.Add(new ActionHistoryPredictionModelMap());

            // The folder path, signature and filter maps below each have a corresponding DbSet
            // above.
            modelBuilder.Configurations.Add(new FolderPathViewMap());
            modelBuilder.Configurations.Add(new SignaturesConfigMap());
            modelBuilder.Configurations.Add(new SignatureConfigMap());
            modelBuilder.Configurations.Add(new SignaturesMap());
            modelBuilder.Configurations.Add(new SignatureMap());
            modelBuilder.Configurations.Add(new ActionHistoryFilterMap());
            modelBuilder.Configurations.Add(new ActionHistorySignaturesConfigMap());

            // The instrument type maps pair instrument types with method templates and users.
            // Their versioned counterpart is registered separately below.
            modelBuilder.Configurations.Add(new InstrumentTypeMethodTemplateMap());
            modelBuilder.Configurations.Add(new InstrumentTypeSolratoUserMap());
            modelBuilder.Configurations.Add(new ReferenceFlowCellMappingMap());

            modelBuilder.Configurations.Add(new InstrumentTypeMethodTemplateVersionMap());
            modelBuilder.Configurations.Add(new AuditTrailEvaluationMap());
            modelBuilder.Configurations.Add(new AuditTrailEvaluationVersionMap());

            // ResponseReading is the last entity that also has a DbSet. The maps that follow
            // configure entities exposed only through navigation.
            modelBuilder.Configurations.Add(new ResponseReadingMap());

            // Entities reached only through navigation properties (SolratoUser, Folder,
            // EvaluationDataVersion) still need their own key and table.
            modelBuilder.Configurations.Add(new FavoriteFolderMap());
            // Like FavoriteFolder, these two entities have no DbSet property, so queries reach
            // them through navigation properties or Set<T>().
            modelBuilder.Configurations.Add(new UserParameterMap());
            modelBuilder.Configurations.Add(new AuditTrailEntryMap());
        }
        #endregion
    }
}
