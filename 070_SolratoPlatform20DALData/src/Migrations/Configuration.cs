using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts;

namespace Solrato.Platform20.DAL.Data.Migrations
{
    /// <summary>
    /// Erlaubt die Konfiguration von Migrations <see cref="DbMigrationsConfiguration{TContext}"/>
    /// </summary>
    public sealed class Configuration : DbMigrationsConfiguration<DatabaseContext>
    {
        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="Configuration"/> Klasse
        /// </summary>
        public Configuration()
        {
            // Schema changes are applied only through explicit, code-based migrations; a model
            // change without a matching migration makes the update fail.
            AutomaticMigrationsEnabled = false;
            // The migration history table keys its rows by this value, so changing it makes
            // existing migrations look unapplied.
            ContextKey = "Solrato.DAL.Data";
        }
    }

    /// <summary>
    /// Erlaubt die Konfiguration von Migrations <see cref="DbMigrationsConfiguration{TContext}"/>
    /// </summary>
    public sealed class ConfigurationForUnitTests : DbMigrationsConfiguration<DatabaseContext>
    {
        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="ConfigurationForUnitTests"/> Klasse
        /// </summary>
        public ConfigurationForUnitTests()
        {
            AutomaticMigrationsEnabled = true;
            // Lets automatic migrations drop columns or tables, so test data can be lost on an
            // update.
            AutomaticMigrationDataLossAllowed = true;

            // The migrator is built from this configuration while it is still being constructed,
            // so every setting it needs must be set above this line.
            DbMigrator migrator = new DbMigrator(this);

            //Execute if there are pending migration
            if (migrator.GetPendingMigrations().Any())
            {
                // Runs during construction, so just creating this configuration changes the target
                // database.
                migrator.Update();
            }
        }
    }
}
