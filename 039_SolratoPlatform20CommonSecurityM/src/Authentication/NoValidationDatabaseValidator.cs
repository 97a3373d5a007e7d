/*
 * Returns a database version without checking the client against it. If a version was given at
 * construction, that version is returned and the connection settings are not used. Otherwise the
 * version is read through a service opened on the connection string.
 */
using System.Configuration;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
	public sealed class NoValidationDatabaseValidator : IDatabaseValidator
	{
		public NoValidationDatabaseValidator()
		{

		}

		public NoValidationDatabaseValidator(VersionNumber databaseVersion)
		{
			DatabaseVersion = databaseVersion;
		}

		private VersionNumber? DatabaseVersion { get; }

		public VersionNumber ValidateAndGetDatabaseVersion(ConnectionStringSettings connectionStringSettings,
			ClientVersion clientVersion)
		{
			if (this.DatabaseVersion != null)
			{
				return this.DatabaseVersion;
			}

			using (SecurityManagementService securityManagementService =
				SecurityManagementService.CreateSupportingImpersonation(connectionStringSettings.ConnectionString))
			{
				var version = securityManagementService.CurrentDbVersion;

				// Only major, minor and revision are copied, so any build part of the stored
				// version is dropped.
				return new VersionNumber(version.Major, version.Minor, version.Revision);
			}
		}
	}
}
