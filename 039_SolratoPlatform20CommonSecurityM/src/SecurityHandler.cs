/*
 * Logs a client on against a database: it checks the client's file version against the schema
 * version given in configuration, adopts the Windows principal, gets a directory context (domain
 * first, then the local machine, then none), and then verifies or creates the stored user. The
 * version check comes first because it reads the Version property, which may insert a version row.
 * DomainName and UserName are read from the thread principal and kept after the first non-empty
 * read, so they must not be read before LogOnUser sets that principal. Static helpers copy the
 * user's roles into claims and a process-wide list, and pick connection settings from command-line
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel.Composition;
using System.Data.Entity.Core;
using System.DirectoryServices.AccountManagement;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Threading;
using Solrato.Platform20.Common.AppFileVersionInfo;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.Common.SecurityManagement.Models.Version;

namespace Solrato.Platform20.Common.SecurityManagement
{
	public partial class SecurityHandler : ISecurityHandler
	{
		/// <summary>
		/// Compared case-insensitively against the second argument in SettingsFromArgs.
		/// </summary>
		internal const string AliasCredentialsFlag = "-alias";
		internal const string NonAliasCredentialsFlag = "-noalias";
		/// <summary>
		/// Connection name given to settings built from a raw connection string, which has no
		/// alias.
		/// </summary>
		internal const string MissingAliasName = "DB alias missing";

	    #region Member variables
		/// <summary>
		/// Cached by DomainName the first time it yields a non-empty value.
		/// </summary>
		private string _domainName;
	    private string _userName;
		private readonly ConnectionStringSettings _connectionStringSettings;
	    /// <summary>
	    /// Roles given at construction; UserRoles and the interface IsUserInRole read only this
	    /// collection, not the frozen static list.
	    /// </summary>
	    private readonly IReadOnlyCollection<string> _roles;
		private readonly ISecurityManagementService _securityManagementService;
		private readonly ClientVersionVsDbVersionValidator _clientVersionVsDbVersionValidator;
		private readonly IUserHandler _userHandler;
		private readonly IWindowsPrincipalWrapper _windowsPrincipalWrapper;
		/// <summary>
		/// Process-wide role list filled once by SetAndFreezeClaimsToCurrentIdentity; the static
		/// IsUserInRole reads it, so that method returns false for every role until the freeze has
		/// run.
		/// </summary>
		private static readonly List<string> RoleSingleton = new List<string>();
		/// <summary>
		/// Per-instance cache of the application version row, so the lookup or insert happens at
		/// most once per handler.
		/// </summary>
		private Version _version;
		#endregion

		#region Helper methods
		/// <summary>
		/// Builds the full dependency graph over one security management service, so the version
		/// validator and the user handler share it with the handler.
		/// </summary>
		public static SecurityHandler CreateSecurityHandler(ConnectionStringSettings connectionStringSettings, IReadOnlyCollection<string> roles)
		{
			var securityManagementService = SecurityManagementService.CreateSecurityManagementService(connectionStringSettings);

			var clientVersionVsDbVersionValidator = new ClientVersionVsDbVersionValidator(securityManagementService);
			var navigator = new Navigator(connectionStringSettings);
			var userHandler = new UserHandler(securityManagementService);

			var securityHandler = new SecurityHandler(connectionStringSettings, securityManagementService, clientVersionVsDbVersionValidator, userHandler, new WindowsPrinicipalWrapper(), roles, navigator);

			return securityHandler;
		}

        public SecurityHandler(ConnectionStringSettings connectionStringSettings, ISecurityManagementService securityManagementService, ClientVersionVsDbVersionValidator clientVersionVsDbVersionValidator,
                               IUserHandler userHandler, IWindowsPrincipalWrapper windowsPrincipalWrapper, IReadOnlyCollection<string> roles, INavigator navigator)
        {
            _connectionStringSettings = connectionStringSettings;
            _roles = roles;
            _securityManagementService = securityManagementService;
            _clientVersionVsDbVersionValidator = clientVersionVsDbVersionValidator;
            Navigator = navigator;
            _userHandler = userHandler;
            _windowsPrincipalWrapper = windowsPrincipalWrapper;
        }
        #endregion

        #region User
        public string DomainName
	    {
	        get
	        {
	            if (string.IsNullOrEmpty(_domainName))
	            {
	                if (Principal.Identity.Name.Contains(Convert.ToChar(@"\")))
	                {
	                    var slash = Principal.Identity.Name.IndexOf(Convert.ToChar(@"\"));
	                    _domainName = Principal.Identity.Name.Substring(0, slash);
	                }
	                else
	                {
	                    _domainName = Environment.UserDomainName;
	                }
	            }
	            return _domainName;
	        }
	    }

	    public string UserName
		{
			// The raw identity name, which keeps any domain prefix.
			get { if (string.IsNullOrEmpty(_userName)) { _userName = Principal.Identity.Name; } return _userName; }
		}

		public IUser CurrentUser
		{
			get;
			private set;
		}
		#endregion

		#region Roles
		/// <summary>
		/// Returns the roles the user belongs to.
		/// </summary>
		public IEnumerable<string> UserRoles
		{
			get { return _roles; }
		}

		public bool ProceedAllowed
		{
			get { return true; }
		}

		public static bool IsUserInRole(string role)
		{
		    return RoleSingleton.Contains(role);
		}

		/// <summary>
		/// Explicit interface version: it checks the roles passed at construction, while the static
		/// overload checks the frozen process-wide list.
		/// </summary>
		bool ISecurityHandler.IsUserInRole(string role)
		{
		    return _roles.Contains(role);
		}

		public static void SetAndFreezeClaimsToCurrentIdentity(ISecurityHandler securityHandler, IApplicationLicenseManager licenseManager)
		{
			// Returns silently, freezing nothing, when the thread principal is not a claims
			// principal or has no identity.
			if (!(Thread.CurrentPrincipal is ClaimsPrincipal claimedPrincipal)) return;
			if (!(claimedPrincipal.Identities.FirstOrDefault() is ClaimsIdentity currentIdentity)) return;

			var isGxpLicensed = licenseManager.CheckedOutLicenses().Contains(License.GxpPackage);
			var roles = securityHandler.UserRoles.ToList();
			// Runs on the role list before anything is frozen.
			CheckGxpClaimsAndLicense(isGxpLicensed, roles);

			// Freezing twice is rejected only when the first freeze stored at least one role;
			// after a freeze with no roles, a later call can still run.
			if (RoleSingleton.Any()) { throw new InvalidOperationException("Cannot freeze roles more than once."); }
			RoleSingleton.Clear();

			foreach (var role in roles)
			{
				// Every role becomes a "DBRole" claim on the first identity and is mirrored into
				// the static list.
				currentIdentity.AddClaim(new Claim("DBRole", role));
				RoleSingleton.Add(role);
			}

			// The new principal wraps only the first identity. Setting it as the app domain's
			// default principal makes threads started later receive it; the runtime throws
			// PolicyException if a default principal was already set.
			Thread.CurrentPrincipal = new ClaimsPrincipal(currentIdentity);
			AppDomain.CurrentDomain.SetThreadPrincipal(Thread.CurrentPrincipal);
		}

		public IVersion Version
		{
			get
			{
				if (_version != null)
				{
					return _version;
				}

				// Looks up the row matching the product name and all four file version parts of
				// the running assembly.
				var version = _securityManagementService.GetVersionNoTracking(AppVersionReader.FileVersionInfo.ProductName,
																				 AppVersionReader.FileVersionInfo.FileMajorPart,
																				 AppVersionReader.FileVersionInfo.FileMinorPart,
																				 AppVersionReader.FileVersionInfo.FileBuildPart,
																				 AppVersionReader.FileVersionInfo.FilePrivatePart);
				if (version != null)
				{
					_version = new Version
					{
						VersionId = version.VersionId,
						ProductName = version.ProductName,
						Version1 = version.Version1,
						Version2 = version.Version2,
						Version3 = version.Version3,
						Version4 = version.Version4
					};
					return _version;
				}

				// No matching row: inserts one with a new sequential id and saves it at once, so a
				// later handler finds it instead of inserting again.
				var newVersion = new DAL.Entity.Models.Version
								  {
									  VersionId = SequentialGuidGenerator.NewSequentialGuid(),
									  ProductName = AppVersionReader.FileVersionInfo.ProductName,
									  Version1 = AppVersionReader.FileVersionInfo.FileMajorPart,
									  Version2 = AppVersionReader.FileVersionInfo.FileMinorPart,
									  Version3 = AppVersionReader.FileVersionInfo.FileBuildPart,
									  Version4 = AppVersionReader.FileVersionInfo.FilePrivatePart
								  };

				_securityManagementService.Add(newVersion);
				_securityManagementService.Save();
				_version = new Version
				{
					ProductName = newVersion.ProductName,
					VersionId = newVersion.VersionId,
					Version1 = newVersion.Version1,
					Version2 = newVersion.Version2,
					Version3 = newVersion.Version3,
					Version4 = newVersion.Version4
				};

				return _version;
			}
		}
		#endregion

		#region Navigate connections
		public INavigator Navigator { get; set; }

		/// <inheritdoc />
		public string DatabaseAlias => _connectionStringSettings?.Name;

		/// <inheritdoc />
		public string DatabaseConnectionString => _connectionStringSettings?.ConnectionString;

		private static ClaimsPrincipal Principal
		{
			get { return Thread.CurrentPrincipal as ClaimsPrincipal; }
		}

		/// <summary>
		/// Maps the validator's verdict to an exception; only a Valid result returns normally. The
		/// exceptions raised here propagate out of LogOnUser before any principal or user is set.
		/// </summary>
		internal void ValidateClientVersionVersusCurrentDbSchemaVersion(IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation, ClientType clientType)
		{
			var clientVersionModel = GetClientVersionModel();
			var clientVersionVsDbVersionValidationResult = _clientVersionVsDbVersionValidator.ValidateClientVersion(clientVersionModel, clientType, exclusiveClientVersionUpdateConfirmation);

			switch (clientVersionVsDbVersionValidationResult)
			{
				case ClientVersionVsDbVersionValidationResult.Valid:
					return;
				case ClientVersionVsDbVersionValidationResult.DbVersionNewerThanExpected:
					// The database being ahead of the client is reported as an invalid client
					// version; the other failures are reported as an invalid schema version.
					throw SecurityManagementVersionValidationException.CreateClientVersionNotValidException(DbVersionNewerThanExpectedMessage(clientVersionModel,
																																	 _clientVersionVsDbVersionValidator
																																		 .CurrentDbVersion()));
				case ClientVersionVsDbVersionValidationResult.DbVersionOlderThanExpected:
					throw SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(DbVersionOlderThanExpectedMessage(clientVersionModel,
																																	  _clientVersionVsDbVersionValidator
																																		  .CurrentDbVersion()));
				case ClientVersionVsDbVersionValidationResult.DisabledClientVersionForExpectedDbVersion:
					throw SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(DisabledClientVersionForExpectedDbVersionMessage());
				case ClientVersionVsDbVersionValidationResult.UserDeniedExclusiveClientUpdate:
					throw SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(UserDeniedExclusiveClientUpdateErrorMessage(clientVersionModel,
																																						 _clientVersionVsDbVersionValidator
																																							 .CurrentDbVersion()));
				case ClientVersionVsDbVersionValidationResult.Error:
					throw SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(ClientVersionVersusDbVersionValidationErrorMessage(clientVersionModel));
			}
		}

		internal static string ClientVersionVersusDbVersionValidationErrorMessage(ClientVersionModel clientVersionModel)
		{
			return string.Format(CultureInfo.CurrentCulture, "An error occured when validating the software version {0} to the database version. Expected database of version {1}. ",
														clientVersionModel.VersionNumberWithBuild,
														clientVersionModel.ExpectedDbVersion);
		}

		internal static string DisabledClientVersionForExpectedDbVersionMessage()
		{
			return string.Format(CultureInfo.CurrentCulture, "This software version is no longer able to connect to the database, since the database has been updated to a later version. " +
															 "Please upgrade the software.");
		}

		internal static string DbVersionOlderThanExpectedMessage(ClientVersionModel clientVersionModel, DbVersionModel currentDbVersion)
		{
			return string.Format(CultureInfo.CurrentCulture, "The database schema version is older than expected for version {0} of the software. Expected database version is {1}, current database version is {2}.",
														clientVersionModel.VersionNumberWithBuild,
														clientVersionModel.ExpectedDbVersion,
														currentDbVersion);
		}

		internal static string DbVersionNewerThanExpectedMessage(ClientVersionModel clientVersionModel, DbVersionModel currentDbVersion)
		{
			return string.Format(CultureInfo.CurrentCulture, "The database schema version is newer than expected for version {0} of the software. Expected database version is {1}, current database version is {2}.  " +
														"\nPlease update your software to the latest software version.",
														clientVersionModel.VersionNumberWithBuild,
														clientVersionModel.ExpectedDbVersion,
														currentDbVersion);
		}

		internal static string UserDeniedExclusiveClientUpdateErrorMessage(ClientVersionModel clientVersionModel, DbVersionModel currentDbVersion)
		{
			return string.Format(CultureInfo.CurrentCulture, "User denied version {0} of the software to connect to the database of version {1} and automatically prevent earlier versions of the software to connect to the database.",
														clientVersionModel.VersionNumberWithBuild, currentDbVersion);
		}

		/// <summary>
		/// Combines the four parts of the Version property with the expected schema version from
		/// configuration. bool.Parse throws if "IsExclusiveClient" is missing or is not
		/// "true"/"false" (case-insensitive).
		/// </summary>
		private ClientVersionModel GetClientVersionModel()
		{
			var expectedDbVersion = GetExpectedDbVersionModel();
			var isExclusiveClientString = ConfigurationManager.AppSettings.Get("IsExclusiveClient");
			var isExclusiveClient = bool.Parse(isExclusiveClientString);
			var clientVersionModel = new ClientVersionModel(new VersionNumberWithBuild(Version.Version1, Version.Version2, Version.Version3, Version.Version4),
															expectedDbVersion, isExclusiveClient);
			return clientVersionModel;
		}

		/// <summary>
		/// Reads three app settings parsed with the invariant culture; for example, settings 3, 1
		/// and 7 give DbVersionModel(3, 1, 7). A missing or non-numeric setting makes int.Parse
		/// throw.
		/// </summary>
		public DbVersionModel GetExpectedDbVersionModel()
		{

			var majorVersion = int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMajor"),
										 CultureInfo.InvariantCulture);
			var minorVersion = int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionMinor"),
										 CultureInfo.InvariantCulture);
			var revisionVersion = int.Parse(ConfigurationManager.AppSettings.Get("ExpectedDbVersionRevision"),
											CultureInfo.InvariantCulture);

			return new DbVersionModel(majorVersion, minorVersion, revisionVersion);
		}
		#endregion

		#region Logon
		/// <summary>
		/// Returns the user found or created. If the principal, its identity or the user name is
		/// null, it returns whatever CurrentUser already held.
		/// </summary>
		public IUser LogOnUser(IExclusiveClientVersionUpdateConfirmation exclusiveClientVersionUpdateConfirmation, ClientType clientType)
		{
		    ValidateClientVersionVersusCurrentDbSchemaVersion(exclusiveClientVersionUpdateConfirmation, clientType);

			// Replaces the thread principal before UserName and DomainName are first read, so they
			// come from the Windows principal.
			Thread.CurrentPrincipal = _windowsPrincipalWrapper.CurrentPrincipal;

			if (Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.Identity != null && UserName != null)
			{
			    try
			    {
			        PrincipalContext pc;

			        // A null context is legal inside using; nothing is disposed in that case.
			        using (pc = GetOnlineOrOfflinePrincipalContext())
			        {
			            if (pc != null)
			            {
			                // VerifyUser returns null when the directory has no such account,
			                // which leaves CurrentUser null.
			                CurrentUser = _userHandler.VerifyUser(pc, UserName);
			            }
			            else
			            {
			                // With no directory reachable, logon proceeds only if the Windows
			                // identity's name equals the principal's user name; the stored full
			                // name then defaults to the user name.
			                if (!_windowsPrincipalWrapper.WindowsIdentityCurrentUserName.Equals(UserName))
			                {
			                    throw SecurityManagementDatabaseLogOnException.CreateNetworkErrorException();
			                }

			                CurrentUser = _userHandler.GetOrCreateUser(UserName, UserName);
			            }
			        }
			    }
			    catch (CompositionException ce)
			    {
			        throw SecurityManagementDatabaseLogOnException.CreateAccessNotAllowedException(ce);
			    }
			    catch (EntityException ee)
			    {
			        throw SecurityManagementDatabaseLogOnException.CreateConnectionFailedException(ee);
			    }
			}

			return CurrentUser;
		}

		/// <summary>
		/// Tries a domain context first; if the domain server is down, it falls back to a machine
		/// context, and if that raises a COM error it returns null to signal offline mode. Other
		/// exceptions propagate.
		/// </summary>
		private PrincipalContext GetOnlineOrOfflinePrincipalContext()
		{
			try
			{
				return _windowsPrincipalWrapper.CreatePrincipalContext(ContextType.Domain, DomainName);
			}
			catch (PrincipalServerDownException)
			{
				try
				{
					return _windowsPrincipalWrapper.CreatePrincipalContext(ContextType.Machine, DomainName);
				}
				catch (COMException)
				{
					return null;
				}
			}
		}

		public bool LogOffUser()
		{
			CurrentUser = null;
			return true;
		}

		/// <summary>
		/// Returns true when the caller should close: the entry assembly's directory is unknown,
		/// the logon executable is missing beside it, or the process started with no arguments. In
		/// that last case it first launches the logon executable with this executable's file name
		/// as its argument, e.g. "Client.exe". It returns false only when arguments were supplied.
		/// </summary>
		public static bool CheckExeDoubleClicked()
		{
			string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

			if (dir == null)
			{
				ExceptionManager.Instance.LogException(new DirectoryNotFoundException("Could not read directory of the loading assembly. The software will be closed."));
				return true;
			}

			string applicationPath = Path.Combine(dir, "Solrato.Insight.Logon.exe");

			if (!File.Exists(applicationPath))
			{
				ExceptionManager.Instance.LogException(
									new FileNotFoundException(FormattableString.Invariant($"Could not find the file {applicationPath}. Please reinstall the software. The software will be closed.")));
				return true;
			}

			if (Environment.GetCommandLineArgs().Length == 1)
			{
				// CodeBase is a URI, but GetFileNameWithoutExtension still extracts the last path
				// segment's name.
				string clientAssembly = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().CodeBase) + ".exe";
				Process.Start(applicationPath, clientAssembly);
				return true;
			}

			return false;
		}

		public static UserCredentials CredentialsOfCurrentUser()
		{
			string userName = Environment.UserDomainName + "\\" + Environment.UserName;
			return new UserCredentials(userName, SecureStringTranslator.StringToSecureString(""));
		}

		/// <summary>
		/// Defaults to the first configured setting (null if the file has none). Arguments count
		/// only when there are more than two: with args[1] equal to "-alias", args[2] names a
		/// setting, and an unknown alias keeps the default. Any other args[1] makes args[2] a raw
		/// connection string used with Windows authentication and the SqlClient provider.
		/// </summary>
		public static DatabaseConnectionSettings SettingsFromArgs(string[] args)
		{
			var main = new ConnectionsConfigFileHandler(ConnectionsConfigFileHandler.ConfigFileLocation);
			var settings = main.AllSettings.FirstOrDefault();

			if (args.Length > 2)
			{
				if (args[1].Equals(AliasCredentialsFlag, StringComparison.OrdinalIgnoreCase))
				{
					string aliasName = args[2];
					settings = main.SettingExists(aliasName) ? main.GetSetting(aliasName) : settings;
				}
				else
				{
					string name = MissingAliasName;
					string connectionString = args[2];
					settings = DatabaseConnectionSettings.FromConnectionString(name, "System.Data.SqlClient",
																			   DatabaseAuthenticationType.WindowsAuthentication,
																			   connectionString);
				}
			}
			return settings;
		}
		#endregion
	}
}
