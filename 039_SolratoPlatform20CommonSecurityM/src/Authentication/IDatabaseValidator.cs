/*
 * Defines the check that validates a client against a database and returns that database's
 * version.
 */
using System.Configuration;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
	public interface IDatabaseValidator
	{
		VersionNumber ValidateAndGetDatabaseVersion(ConnectionStringSettings connectionStringSettings,
			ClientVersion clientVersion);
	}
}
