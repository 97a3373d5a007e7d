/*
 * Provides an Entity Framework context for the machine learning tables plus SolratoUsers. Its
 * model registers explicit maps for these entities and ignores the other listed types. The
 * connection string sits in a static field shared by all instances: the two-argument constructor
 * overwrites it, and the parameterless constructor uses whatever was stored last, starting from
 * the test string. SaveChanges rethrows validation failures with every error message added to the
 * text.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data.MachineLearningMapping;
using Solrato.Platform20.DAL.Data.Mapping;
using System.Linq;
using System.Globalization;
using System.Configuration;

namespace Solrato.Platform20.DAL.Data
{
    public class MachineLearningContext : DbContext
        
    {
        /// <summary>
        /// Initial value of the shared connection string, used by the parameterless constructor
        /// until a connection string is passed to another constructor.
        /// </summary>
        public const string ConnectionStringForTests =
            "Data Source=.\\SQLEXPRESS;Initial Catalog=TEST_DB;Integrated Security = SSPI;MultipleActiveResultSets=True;Encrypt=True;TrustServerCertificate=True";

        /// <summary>
        /// Because this field is static, the value written by one instance's constructor is used by
        /// every later parameterless instance in the same AppDomain.
        /// </summary>
        private static string _connectionString;

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "We need to set the initializer")]
        static MachineLearningContext()
        {
            _connectionString = ConnectionStringForTests;
            // The initializer is disabled for DatabaseContext, not for this context type.
            Database.SetInitializer<DatabaseContext>(null);
        }

        /// <summary>
        /// Unlike the two-argument constructor, this one always enables proxy creation and leaves
        /// the command timeout at its default.
        /// </summary>
        public MachineLearningContext():base(_connectionString)
        {
            Configuration.ProxyCreationEnabled = true;                               // if this is off the ObjectContext can't be retrieved using IObjectContextAdapter (is null)
            Configuration.AutoDetectChangesEnabled = true;
            Configuration.LazyLoadingEnabled = false;
        }
        public MachineLearningContext(string connectionString, bool proxyCreationEnabled) : base(connectionString)
        {
            _connectionString = connectionString;  
            Configuration.ProxyCreationEnabled = proxyCreationEnabled;                 // if this is off the ObjectContext can't be retrieved using IObjectContextAdapter (is null)
            Configuration.AutoDetectChangesEnabled = true;
            Configuration.LazyLoadingEnabled = false;
            // The command timeout is set through the underlying ObjectContext; if none can be
            // obtained, the timeout keeps its default.
            var objectContext = ((IObjectContextAdapter)this).ObjectContext;
            if (objectContext == null)
            {
                return;
            }
            // An empty or missing setting gives 60 seconds and "120" gives 120, while non-numeric
            // text makes Convert.ToInt32 throw FormatException and construction fails.
            var commandTimeoutAsString = ConfigurationManager.AppSettings["DatabaseContextGeneralCommandTimeout"];
            objectContext.CommandTimeout = string.IsNullOrEmpty(commandTimeoutAsString) ? 60 : Convert.ToInt32(commandTimeoutAsString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Proxy creation is always on here. The null check has to sit inside the argument
        /// expression because the chained constructor call is evaluated before any body code runs.
        /// </summary>
        public MachineLearningContext(System.Configuration.ConnectionStringSettings connectionStringSettings) : this(PassThroughNonNull(connectionStringSettings).ConnectionString, true)
        {
        }

        /// <summary>
        /// Returns its argument unchanged, or throws ArgumentNullException for null so the failure
        /// names the parameter rather than surfacing as a NullReferenceException.
        /// </summary>
        private static System.Configuration.ConnectionStringSettings PassThroughNonNull(System.Configuration.ConnectionStringSettings connectionStringSettings)
        {
            if (connectionStringSettings == null)
            {
                throw new ArgumentNullException("connectionStringSettings");
            }
            return connectionStringSettings;
        }

        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            catch (DbEntityValidationException dbui)
            {
                // Flattens the errors of all entities into one string, such as "A is required; B
                // is too long", then throws a new exception carrying the original message and the
                // same EntityValidationErrors; the original exception is not attached as inner.
                var result = dbui.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                var fullErrorMessage = string.Join("; ", result);
                throw new DbEntityValidationException(dbui.Message + "\nThe validation errors are: " + fullErrorMessage, dbui.EntityValidationErrors);
            }
        }

        public virtual DbSet<PredictionModel> PredictionModels { get; set; }
        public virtual DbSet<PredictionModelVersion> PredictionModelVersions { get; set; }
        public virtual DbSet<MachineLearningModel> MachineLearningModels { get; set; }
        public virtual DbSet<TrainingData> TrainingData { get; set; }
        public virtual DbSet<SolratoUser> SolratoUsers { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            if (modelBuilder == null) 
            {
                throw new ArgumentNullException("modelBuilder");
            }
            // SolratoUser is mapped here, and the machine learning entities are mapped after the
            // ignore list.
            modelBuilder.Configurations.Add(new SolratoUserMap());

            // Ignore all other entities that are normally mapped by DataVersion.Original GallavikContext
            modelBuilder.Ignore<EvaluationData>();
            // Ignore keeps each listed type out of this context's model, so EF does not map it by
            // convention even if a mapped entity refers to it.
            modelBuilder.Ignore<EvaluationDataVersion>();
            modelBuilder.Ignore<EvaluationTemplate>();
            modelBuilder.Ignore<FavoriteFolder>();
            modelBuilder.Ignore<MethodTemplate>();
            modelBuilder.Ignore<MethodTemplateVersion>();
            modelBuilder.Ignore<EvaluationTemplateVersion>();
            modelBuilder.Ignore<Run>();
            modelBuilder.Ignore<ActivityHistory>();
            modelBuilder.Ignore<UserParameter>();
            modelBuilder.Ignore<PublishedVersion>();
            modelBuilder.Ignore<MarkerTemplateLastUsed>();
            modelBuilder.Ignore<InstrumentTypeSolratoUser>();
            modelBuilder.Configurations.Add(new PredictionModelMap());
            modelBuilder.Configurations.Add(new PredictionModelVersionMap());
            modelBuilder.Configurations.Add(new MachineLearningModelMap());
            modelBuilder.Configurations.Add(new TrainingDataMap());
            modelBuilder.Configurations.Add(new MachineLearningModelTrainingDataMapMap());
        }
    }
}
