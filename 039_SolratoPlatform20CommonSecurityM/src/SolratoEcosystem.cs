/*
 * Builds the platform's security ecosystem from a database subsystem and a license subsystem, and
 * opens a session by checking out licenses, connecting to the database and starting a user session
 * in that order. Static factories pick the pieces for interactive clients, automation, server
 * startup and tests, and all but the default factory turn action history event logging off.
 * Failures from each stage are collected into one exception set. Resources already acquired are
 * disposed before those errors are returned.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ApplicationInfo;
using Solrato.Platform20.Common.Debuging;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Windows;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity.Core;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Threading;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Exceptions = Solrato.Platform20.Common.SecurityManagement.Exceptions.SecurityManagementDatabaseLogOnException;
using Solrato.Platform20.Common.SecurityManagement.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class SolratoEcosystem
    {
        public static SolratoEcosystem CreateDefaultEcosystem(IDialogService dialogService)
        {
            // Credentials come from a per-user map over sql.cred. Non-release builds read roles
            // from the claims emulator instead of the database.
            var securityCredentials = new PerUserCredentialsMap("sql.cred");
            IRoleProvider rolesProvider;
            if (!SolratoDebug.IsReleaseBuild)
            {
                rolesProvider = ConstantRolesProvider.FromClaimsEmulatorFile();
            }
            else
            {
                rolesProvider = new DatabaseRoleProvider();
            }

            // This factory's validator can ask the user through a dialog about a client version
            // update. The automation and server startup factories use the no-update validator
            // instead.
            var authentication = new DatabaseSubsystem(securityCredentials, rolesProvider, new DatabaseValidator(new ExclusiveClientVersionUpdateConfirmationDialog(dialogService)));
            var licenses = new LicenseSubsystem();
            return new SolratoEcosystem(authentication, licenses, isDisabledActionHistoryUserEventLogging: false);
        }

        public static SolratoEcosystem CreateAutomationEcosystem(IEnumerable<string> roles)
        {
            // Roles are fixed by the caller, and the full license subsystem is wrapped by
            // CheckOnlySomeLicenseSystem, with DataIntegration as its only listed license.
            return new SolratoEcosystem(new DatabaseSubsystem(new PerUserCredentialsMap("sql.cred"), new ConstantRolesProvider(roles), new ImpersonatedNoUpdateDatabaseValidator()), new CheckOnlySomeLicenseSystem(new[] { SolratoLicense.DataIntegration }, new LicenseSubsystem()), isDisabledActionHistoryUserEventLogging: true);
        }

        public static SolratoEcosystem CreateInsightServerStartupEcosystem()
        {
            return new SolratoEcosystem(new DatabaseSubsystem(new PerUserCredentialsMap("sql.cred"), new DatabaseRoleProvider(), new ImpersonatedNoUpdateDatabaseValidator()), new LicenseSubsystem(), isDisabledActionHistoryUserEventLogging: true);
        }

        public static SolratoEcosystem CreateTestEnvironmentEcoSystem(IDatabaseSubsystem database, ILicenseSubsystem licensing)
        {
            return new SolratoEcosystem(database, licensing, isDisabledActionHistoryUserEventLogging: true);
        }
        private SolratoEcosystem(
            IDatabaseSubsystem database, ILicenseSubsystem licensing, bool isDisabledActionHistoryUserEventLogging)
        {
            Database = database ?? throw new ArgumentNullException(nameof(database));
            Licensing = licensing ?? throw new ArgumentNullException(nameof(licensing));
            IsDisabledActionHistoryUserEventLogging = isDisabledActionHistoryUserEventLogging;
            // Every logger call below uses null-conditional access, so logging is skipped if no
            // logger is returned.
            Logger = LogManager.GetLogger<SolratoEcosystem>(this);
        }

        public IDatabaseSubsystem Database { get; }

        public ILicenseSubsystem Licensing { get; }

        private ILogger Logger { get; }

        private bool IsDisabledActionHistoryUserEventLogging { get; }

        /// <summary>
        /// Returns either the new session or every exception gathered on the way. A failed license
        /// checkout does not stop the attempt: the database connection is still tried, so both
        /// problems can be reported together.
        /// </summary>
        public ErrorOrResult<CaughtExceptions, ISolratoSession> TryConnectSession(
            LicenseConfiguration licenseConfiguration, DatabaseConnectionSettings databaseConfiguration, ClientVersion clientVersion)
        {
            // The current user's credentials are read once and reused for both the database
            // connection and the service connection string.
            var customCredentials = SecurityHandler.CredentialsOfCurrentUser();

            Logger?.Info("###### Solrato session started ######");
            if (SolratoDebug.IsDebugBuild)
            {
                Logger?.Info("## Session is in Debug Mode - Some information below might not be used");
            }
            Logger?.Info($"## License Server '{licenseConfiguration.LicenseServer}'");
            Logger?.Info($"## Requested Licenses ['{string.Join(", ", licenseConfiguration.Licenses.Select(l => l.DisplayName))}']");
            Logger?.Info($"## Database '{databaseConfiguration.Alias}'");

            var caughtExceptions = new CaughtExceptions();

            var licenseResult = Licensing.TryConnectAndCheckOutLicenses(licenseConfiguration);
            if (licenseResult.IsError)
            {
                caughtExceptions.Add(new SolratoSessionException(licenseResult.Error.CreateErrorMessage(licenseConfiguration.LicenseServer)));
            }

            // A database failure ends the attempt at once, because the user and version steps
            // below need the connection; licenses already checked out are released first.
            var databaseResult = Database.TryConnectToDatabase(clientVersion, databaseConfiguration, customCredentials);
            if (databaseResult.IsSuccess == false)
            {
                // Cleanup connected licenses here
                licenseResult.Result?.Dispose();

                //Log Errors and return
                caughtExceptions.Add(databaseResult.Exception);
                return LogErrorsAndReturn(caughtExceptions);
            }
            // The event logger and the user handler share this service. On success it stays open
            // with the user session, and the enabled event logger disposes it when that session is
            // disposed.
            var service = SecurityManagementService.Create(Database.GetConnectionStringSettings(databaseConfiguration, customCredentials));

            // Get/attempt to start a user session
            var eventLogger = IsDisabledActionHistoryUserEventLogging ? new ActionHistoryUserEventNullLogger() as IActionHistoryUserEventLogger : new ActionHistoryUserEventLogger(service);
            // The roles come from the database user that was just connected.
            var userResult = new UserSubsystem(eventLogger, new WindowsPrinicipalWrapper(), new UserHandler(service)).TryStartUserSession(clientVersion.ClientType, databaseResult.User.Roles);
            if (!userResult)
            {
                caughtExceptions.Add(userResult.Errors.Select(msg => new SolratoSessionException(msg.Message)));
            }

            // Exception: Software Version
            var softwareVersion = SecurityHandler.GetOrInsertSoftwareVersion(service, CurrentApplication.Info);

            // Any earlier failure releases the licenses, the user session and the service before
            // the collected errors are returned.
            if (!licenseResult || !databaseResult.IsSuccess || !userResult)
            {
                // Cleanup user and licenses connection here
                licenseResult.Result?.Dispose();
                userResult.Result?.Dispose();
                service.Dispose();
                return LogErrorsAndReturn(caughtExceptions);
            }

            // The returned session holds the license checkout and the user session through the
            // single disposable built by DisposeTogetherWith, so disposing the session disposes
            // that combined object.
            return new SolratoSession(new SolratoSessionInfo(databaseResult.DatabaseSession, licenseResult.Result.SessionInfo, userResult.Result.User, softwareVersion),
                                      licenseResult.Result.DisposeTogetherWith(userResult.Result));
        }

        /// <summary>
        /// Hands the collected exceptions to LogExceptions and returns its result as the failed
        /// outcome.
        /// </summary>
        private ErrorOrResult<CaughtExceptions, ISolratoSession> LogErrorsAndReturn(CaughtExceptions builder)
        {
            return builder.LogExceptions();
        }
    }
}
