/*
 * Declares an EF context with no entity sets or mappings, whose static constructor turns off
 * database initialization for this context type.
 */
using System.Data.Entity;

namespace Solrato.Platform20.DAL.Data
{
    public class GallavikUnitTestContext : DbContext
    {
        static GallavikUnitTestContext()
        {
            Database.SetInitializer<GallavikUnitTestContext>(null);
        }

        public GallavikUnitTestContext(string connectionString) : base(connectionString)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }
}
