using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement
{
	/// <summary>
	/// The session helpers: client and database versions read from the application settings, the
	/// GxP role and licence check, and the software version row.
	/// </summary>
	public partial class SecurityHandler
	{
		/// <summary>
		/// True when the roles frozen by SetAndFreezeClaimsToCurrentIdentity hold a GxP role.
		/// </summary>
		public static bool IsGxP => RoleSingleton.Any(Role.GxpRoles.Contains);

		bool ISecurityHandler.IsGxP => _roles.Any(Role.GxpRoles.Contains);

		/// <summary>
		/// A GxP role needs the GxP licence and the GxP licence needs a GxP role.
		/// </summary>
		private static void CheckGxpClaimsAndLicense(bool isGxpLicensed, IEnumerable<string> roles)
		{
			var hasGxpRole = roles.Any(Role.GxpRoles.Contains);
			if (hasGxpRole && !isGxpLicensed)
			{
				throw SecurityManagementGxpClaimsAndLicenseException.CreateGxpRoleWithoutGxpLicenseException();
			}

			if (isGxpLicensed && !hasGxpRole)
			{
				throw SecurityManagementGxpClaimsAndLicenseException.CreateGxpLicenseWithoutGxpRoleException();
			}
		}

		public static void AssertLicensesAndRolesMatch(SessionUser user, LicenseSessionInfo licenses)
		{
			CheckGxpClaimsAndLicense(licenses.HasLicense(SolratoLicense.GxP), user.Roles);
		}

		/// <summary>
		/// Reads ExpectedDbVersionMajor, -Minor and -Revision; a missing or non-numeric setting throws.
		/// </summary>
		public static VersionNumber GetExpectedDbVersionModelFromAppConfig()
		{
			return new VersionNumber(
				int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMajor"), CultureInfo.InvariantCulture),
				int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMinor"), CultureInfo.InvariantCulture),
				int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionRevision"), CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The running application's version with the expected database version and the
		/// IsExclusiveClient setting, which must be "true" or "false".
		/// </summary>
		public static ClientVersion GetClientVersionFromAppConfig(ClientType clientType)
		{
			var isExclusiveClient = bool.Parse(ConfigurationManager.AppSettings.Get("IsExclusiveClient"));
			return new ClientVersion(ApplicationInfo.CurrentApplication.Info.Version, GetExpectedDbVersionModelFromAppConfig(), clientType, isExclusiveClient);
		}

		public static DatabaseConnectionSettings GetDatabaseSettingsFromFileAndArgs()
		{
			return SettingsFromArgs(Environment.GetCommandLineArgs());
		}

		/// <summary>
		/// Returns the software version with the id of its database row, adding the row when this
		/// product version has none yet.
		/// </summary>
		public static SoftwareVersion GetOrInsertSoftwareVersion(ISecurityManagementService service, SoftwareVersion softwareVersion)
		{
			var number = softwareVersion.Version;
			var version = service.GetVersionNoTracking(softwareVersion.ProductName, number.Major, number.Minor, number.Revision, number.Build);
			if (version != null)
			{
				return new SoftwareVersion(version.ProductName, number, version.VersionId);
			}

			var newVersion = new DAL.Entity.Models.Version
			{
				VersionId = SequentialGuidGenerator.NewSequentialGuid(),
				ProductName = softwareVersion.ProductName,
				Version1 = number.Major,
				Version2 = number.Minor,
				Version3 = number.Revision,
				Version4 = number.Build
			};

			service.Add(newVersion);
			service.Save();
			return new SoftwareVersion(newVersion.ProductName, number, newVersion.VersionId);
		}
	}
}
