using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts
{
    /// <summary>
    /// Klasse zum Laden von SQL Files
    /// </summary>
    internal class SqlResourceFiles
    {
        /// <summary>
        /// Loads of the content of the sql scripts for one migration
        /// </summary>
        /// <param name="migrationName">The migration name</param>
        /// <returns>A string with all sql scripts for the migration</returns>
        internal static string GetSqlForMigration(string migrationName)
        {
            List<string> manifestResourceNames = new List<string>();
            Assembly resourceAssembly = Assembly.GetExecutingAssembly();

            // Matches by substring, so a migration name that is contained in another picks up that
            // migration's scripts as well.
            manifestResourceNames.AddRange(resourceAssembly.GetManifestResourceNames()
                .Where(n => n.Contains(migrationName)));

            StringBuilder sb = new StringBuilder();

            // Ordinal-style name sort fixes the execution order; scripts must be named so they
            // sort in the order they have to run.
            foreach (string resourceName in manifestResourceNames.OrderBy(n => n))
            {
                using (Stream migrationStream =
                    resourceAssembly.GetManifestResourceStream(resourceName))
                {
                    // A missing stream is skipped rather than failing the migration.
                    if (migrationStream == null)
                    {
                        continue;
                    }

                    using (StreamReader reader = new StreamReader(migrationStream))
                    {
                        // Scripts are joined with no separator, so each file should end with a
                        // line break or statement terminator.
                        sb.Append(reader.ReadToEnd());
                    }
                }
            }

            // Returns an empty string when no resource matches.
            return sb.ToString();
        }

    }
}
