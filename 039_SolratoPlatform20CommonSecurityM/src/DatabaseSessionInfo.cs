/*
 * Holds the version, connection string and alias of the database a session is connected to, and
 * exposes them as configuration connection string settings.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Versioning;
using System;
using System.Data.Entity.Core;
using System.Configuration;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class DatabaseSessionInfo
    {
        public DatabaseSessionInfo(VersionNumber databaseVersion, String connectionString, String databaseConnectionAlias)
        {
            DatabaseVersion = databaseVersion;
            // Connection string and alias must be non-null, while the database version is stored
            // without a check.
            ConnectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
            DatabaseConnectionAlias = databaseConnectionAlias ?? throw new ArgumentNullException(nameof(databaseConnectionAlias));
        }

        public VersionNumber DatabaseVersion { get; }

        public String ConnectionString { get; }

        public String DatabaseConnectionAlias { get; }

        /// <summary>
        /// Builds a new settings object on every read, named by the alias and fixed to the
        /// SqlClient provider.
        /// </summary>
        public ConnectionStringSettings ConnectionStringSettings =>
            new ConnectionStringSettings(DatabaseConnectionAlias, ConnectionString, "System.Data.SqlClient");
    }
}
