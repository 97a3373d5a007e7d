/*
 * Entity Framework context for unit tests, opened by connection string, with no model
 * configuration.
 */
using System.Data.Entity;

namespace Solrato.Platform20.DAL.Data
{
    public class DatabaseUnitTestContext : DbContext
    {
        static DatabaseUnitTestContext()
        {
            // A null initializer means Entity Framework never creates or alters this context's
            // database.
            Database.SetInitializer<DatabaseUnitTestContext>(null);
        }

        public DatabaseUnitTestContext(string connectionString) : base(connectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }
}
