/*
 * Starts the Insight API server. The constructor logs a session header, validates licensing, the
 * database connection and the user's roles, checks out licenses, then creates and starts the HTTP
 * server protocol. If validation or checkout fails, it disposes itself and throws an
 * ArgumentException. The protocols' run tasks are combined into two tasks: one finishes when the
 * first protocol stops, the other when all have stopped. A host calls WaitForErrorOrShutdown,
 * which waits on the first task, disposes the server so the remaining protocols stop, and then
 * collects their statuses. Dispose does its cleanup only once, however many times it is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Evaluation;
using Solrato.Insight.Server.Configuration;
using Solrato.Insight.Server.HttpPlugin;
using Solrato.Insight.Server.Observability;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.DAL.Entity.Models;
using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;

namespace Solrato.Insight.Server
{
    public sealed class InsightServer : IDisposable
    {
        /// <summary>
        /// Dispose sets this atomically, so protocol, logger and license cleanup happen only on the
        /// first call, even when calls overlap.
        /// </summary>
        private AtomicFlag IsDisposed { get; } = new AtomicFlag(false);

        public const string DefaultWindowsServiceName = "SolratoInsightApiServer";

        /// <summary>
        /// Together with SecondsToWaitForSqlStartup, this gives a local SQL Server just after boot
        /// up to 12 attempts with a 30-second sleep after each failure, about six minutes in total;
        /// in every other case one attempt is made.
        /// </summary>
        private const int SqlStartupRetryCount = 12;
        private const int SinglyAttemptedConnectionCount = 1;
        private const int SecondsToWaitForSqlStartup = 30;
        private const int OneMinute = 60000;

        /// <summary>
        /// Order matters: the logger must exist before the header and the validation write to it,
        /// and validation runs before license checkout so all configuration problems are logged
        /// first. Throws ArgumentNullException for a null configuration and ArgumentException when
        /// validation or checkout fails.
        /// </summary>
        public InsightServer(InsightServerConfiguration configuration, SolratoEcosystem ecosystem)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

            new SolratoSystemTester();

            Logger = new RollingFileLogger(Path.Combine(Environment.ExpandEnvironmentVariables(configuration.LogFolder), InsightServerLogFileName));
            LogSessionInformationHeader(configuration);

            EvaluationServer = new EvaluationServer(configuration);
            ObservabilityManager = new ObservabilityManager(configuration.LogFolder);

            if (!ValidateBeforeStartup(ecosystem))
            {
                // LogStartupFailureAndThrow always throws, so construction stops here and the
                // instance has already disposed itself.
                LogStartupFailureAndThrow();
            }

            LicenseSession = CheckOutLicenses(ecosystem);

            Protocols = LoadProtocols(configuration.ProtocolFolder, EvaluationServer, ObservabilityManager);

            // Wait for errors and shutdown
            var awaited = Protocols.Select(p => p.InitializeAndRun()).ToList();
            // InitializeAndRun is called on every protocol above, so the protocols start during
            // construction. With no protocols, ErrorAwait is an already-completed task, so waiting
            // on it returns at once, and DisposedAwait yields an empty status array.
            ErrorAwait = awaited.Count == 0 ?
                Task.FromResult(Task.FromResult<ProtocolExecutionStatus>(null)) :
                Task.WhenAny(awaited);
            DisposedAwait = awaited.Count == 0 ?
                Task.FromResult(new ProtocolExecutionStatus[0]) :
                Task.WhenAll(awaited);
        }

        /// <summary>
        /// Writes system information about the current session to the Insight API log.
        /// </summary>
        void LogSessionInformationHeader(InsightServerConfiguration configuration)
        {
            // A null result means the connection string could not be parsed; the header then logs
            // a placeholder instead of failing.
            var databaseConfig = TryGetDatabaseConfiguration(configuration.DatabaseConnectionString);
            var maximumTokenValidTime = configuration.MaximumTokenValidTime;

            // Two blank lines and a banner separate this session from earlier ones in the same
            // rolling log file.
            Logger.Log("", LogLevel.Fatal);
            Logger.Log("", LogLevel.Fatal);
            Logger.Log("#########################################################", LogLevel.Fatal);
            Logger.Log($"### Starting new Solrato Insight API Server session", LogLevel.Fatal);
            Logger.Log($"### Version: {ApplicationInfo.CurrentApplication.Info.Version}", LogLevel.Fatal);
            Logger.Log($"### Server User: {Environment.UserDomainName}\\{Environment.UserName}", LogLevel.Fatal);
            Logger.Log($"### License server: {configuration.LicenseServerAddress}", LogLevel.Fatal);
            if (databaseConfig == null)
            {
                Logger.Log($"### Database: <Invalid connection string>", LogLevel.Fatal);
            }
            else
            {
                Logger.Log($"### Database: {databaseConfig.ServerName} - [{databaseConfig.DatabaseName}]", LogLevel.Fatal);
            }

            Logger.Log($"### Maximum token lifetime: {maximumTokenValidTime}", LogLevel.Fatal);
            Logger.Log($"#########################################################", LogLevel.Fatal);
        }

        /// <summary>
        /// Try to parse a database connection string.
        /// </summary>
        /// <returns>A database configuration on success, or null on failure</returns>
        DatabaseConnectionSettings TryGetDatabaseConfiguration(string databaseConnectionString)
        {
            try
            {
                // Any exception from parsing is turned into null, so callers test for null instead
                // of catching.
                return DatabaseConnectionSettings.FromConnectionString("Alias", "System.Data.SqlClient", DatabaseAuthenticationType.SqlAuthentication, databaseConnectionString);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private ILicenseSession CheckOutLicenses(SolratoEcosystem ecosystem)
        {
            // checkOutResult converts to true on success; on failure its Error builds a message
            // that includes the license server address.
            var checkOutResult = ecosystem.Licensing.TryConnectAndCheckOutLicenses(new LicenseConfiguration(Configuration.LicenseServerAddress, new[] { SolratoLicense.DataIntegration }));
            if (checkOutResult)
            {
                Logger.Log("Licenses successfully checked out", LogLevel.Fatal);
            }
            else
            {
                Logger.Log(checkOutResult.Error.CreateErrorMessage(Configuration.LicenseServerAddress), LogLevel.Fatal);

                LogStartupFailureAndThrow();
            }
            // Only reached on success, because the failure branch throws.
            return checkOutResult.Result;
        }

        /// <summary>
        /// Terminates the server, and logs the reason. Terminating the server disposes all internal resources,
        /// so an instance of the object should no longer be used.
        /// </summary>
        private void LogStartupFailureAndThrow()
        {
            // The thrown message points back to the earlier log entries, where each separate
            // validation or licensing problem was written.
            var errorString = $"Failed to start server due to faulty configuration or issues with licensing or database. See prior log messages for details.";
            Logger.Log(errorString, LogLevel.Fatal);
            Logger.Dispose();
            Dispose();

            throw new ArgumentException(errorString);
        }

        private InsightServerConfiguration Configuration { get; }

        /// <summary>
        /// Holds a list of all the protocols that have been loaded.
        /// </summary>
        private List<ServerProtocol<ISolratoEvaluation>> Protocols { get; }

        /// <summary>
        /// A task that will await any protocol exiting with an error
        /// </summary>
        private Task ErrorAwait { get; }

        /// <summary>
        /// A task that will await all protocols exiting
        /// </summary>
        private Task<ProtocolExecutionStatus[]> DisposedAwait { get; }

        /// <summary>
        /// Logger intended to log all server API/communication messages.
        /// </summary>
        private RollingFileLogger Logger { get; }

        /// <summary>
        /// Holds a license session, which will check out licenses to the Solrato license server
        /// </summary>
        private ILicenseSession LicenseSession { get; }

        public EvaluationServer EvaluationServer { get; }

        public ObservabilityManager ObservabilityManager { get; }

        public bool IsStarted { get; private set; }

        public int LoadedProtocols => Protocols.Count;

        /// <summary>
        /// Runs a series of checks to see if the client is ready to execute server protocols.
        /// </summary>
        /// <returns>True if the client is ready for executing server protocols, false otherwise</returns>
        private bool ValidateBeforeStartup(SolratoEcosystem ecosystem)
        {
            //Test license.
            var licenseResult = LicenseConnectionTestResult.Success;
            try
            {
                // An exception from the license test is turned into an unsuccessful result, so the
                // database checks still run and every problem is logged in one startup attempt.
                licenseResult = ecosystem.Licensing.TestConnectionAndLicenseAvailability(new LicenseConfiguration(Configuration.LicenseServerAddress, new List<SolratoLicense> { SolratoLicense.DataIntegration }));
                if (!licenseResult.IsSuccessful)
                {
                    Logger.Log($"Licensing issue: {licenseResult.CreateErrorMessage(Configuration.LicenseServerAddress)}", LogLevel.Fatal);
                }
            }
            catch (Exception ex)
            {
                licenseResult = new LicenseConnectionTestResult(ex.GetMessageIncludingInnerExceptionMessages());
                Logger.Log($"Licensing issue: {ex.GetMessageIncludingInnerExceptionMessages()}", LogLevel.Fatal);
            }

            // hasRequiredRoles starts true, so a missing user or role list makes validation fail
            // only through databaseConnectSuccess; the return needs both flags and the license
            // result to be true.
            var hasRequiredRoles = true;
            var databaseConnectSuccess = false;
            try
            {
                //Test database.
                var databaseSettings = TryGetDatabaseConfiguration(Configuration.DatabaseConnectionString);
                if (databaseSettings == null)
                {
                    Logger.Log("Failed database connection: Invalid connection string. Please review the connection string in the configuration app.", LogLevel.Fatal);

                    // An unparsable connection string returns false at once, skipping the
                    // connection attempt and the role checks.
                    return false;
                }

                var databaseResult = TryConnectToDatabase(ecosystem, databaseSettings);
                databaseConnectSuccess = databaseResult.IsSuccess;
                if (!databaseResult.IsSuccess)
                {
                    Logger.Log($"Failed database connection: {databaseResult.Exception.SourceException.GetMessageIncludingInnerExceptionMessages()}", LogLevel.Fatal);
                }

                // Roles are checked only when the result carries a user. The user needs
                // SolratoAPIServerRunner, plus at least one role from Role.NonGxpRoles and one
                // from Role.GxpRoles; each missing requirement logs its own line, so a user
                // lacking only a Role.GxpRoles entry gets exactly one message.
                var roles = databaseResult.User?.Roles;
                if (roles != null)
                {
                    var rolesList = roles.ToList();

                    //Base role name needed for the server to run.
                    if (!rolesList.Contains("SolratoAPIServerRunner"))
                    {
                        hasRequiredRoles = false;
                        Logger.Log("Database user role: User don't have role SolratoAPIServerRunner mapped to the database login.", LogLevel.Fatal);
                    }
                    if (!Role.NonGxpRoles.Any(rolesList.Contains))
                    {
                        hasRequiredRoles = false;
                        Logger.Log($"Database user role: User must have at least one of the following roles mapped: [{string.Join(", ", Role.NonGxpRoles)}].", LogLevel.Fatal);
                    }
                    if (!Role.GxpRoles.Any(rolesList.Contains))
                    {
                        hasRequiredRoles = false;
                        Logger.Log($"Database user role: User must have at least one of the following roles mapped: [{string.Join(", ", Role.GxpRoles)}].", LogLevel.Fatal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the database checks counts as both a connection failure and
                // a role failure.
                hasRequiredRoles = false;
                databaseConnectSuccess = false;
                Logger.Log($"Failed database connection: {ex.GetMessageIncludingInnerExceptionMessages()}", LogLevel.Fatal);
            }

            return hasRequiredRoles && databaseConnectSuccess && licenseResult.IsSuccessful;
        }

        private DatabaseAuthenticationResult TryConnectToDatabase(SolratoEcosystem ecosystem, DatabaseConnectionSettings dbConnectionSettings)
        {
            var appVersion = ApplicationInfo.CurrentApplication.Info.Version;
            // The client version sent combines the application version with the database version
            // the app configuration expects; the connection uses the credentials of the current
            // process user.
            var dbUpdateVersion = SecurityHandler.GetExpectedDbVersionModelFromAppConfig();

            var shouldWaitForSqlStartup = ShouldWaitForSqlStartup(dbConnectionSettings.ServerName);
            var retryCount = shouldWaitForSqlStartup ? SqlStartupRetryCount : SinglyAttemptedConnectionCount;
            DatabaseAuthenticationResult dbAuthenticationResult = null;
            // For a non-local server, or a machine up for more than three minutes, the loop
            // returns after the first attempt whatever its outcome. Local attempts early after
            // boot sleep after every failure, the last one included, and then return the final
            // result.
            for (int repetition = 0; repetition < retryCount; repetition++)
            {
                dbAuthenticationResult = ecosystem.Database.TryConnectToDatabase(new ClientVersion(appVersion, dbUpdateVersion, ClientType.Default, true), dbConnectionSettings, SecurityHandler.CredentialsOfCurrentUser());
                if (dbAuthenticationResult.IsSuccess || !shouldWaitForSqlStartup)
                {
                    return dbAuthenticationResult;
                }

                // Just restarted when SQL Server is installed. Wait for a while and try again.
                Logger.Log($"Failed to connect to local database (attempt {repetition + 1}/{retryCount}) after server restart, giving SQL Server {SecondsToWaitForSqlStartup} seconds to start up before retrying again...", LogLevel.Fatal);
                Thread.Sleep(TimeSpan.FromSeconds(SecondsToWaitForSqlStartup));
            }

            return dbAuthenticationResult;
        }

        private static bool ShouldWaitForSqlStartup(string serverName)
        {
            // Environment.TickCount counts milliseconds since system start as an int and turns
            // negative after about 24.9 days; the 0 <= check excludes that case.
            var uptimeTicks = Environment.TickCount;
            // Matches names such as ".\SQLEXPRESS" or "localhost\SQLEXPRESS", ignoring case; a
            // bare "localhost" without an instance part does not match. Example: ".\SQLEXPRESS"
            // with TickCount 90000 returns true, and the same name at 200000 returns false.
            var pointsAtThisComputer = new []
            {
                ".\\",
                "localhost\\",
                Environment.MachineName + "\\"
            }.Any(thisComputer => serverName.StartsWith(thisComputer, StringComparison.OrdinalIgnoreCase));

            return pointsAtThisComputer && 0 <= uptimeTicks && uptimeTicks < 3 * OneMinute;
        }

        /// <summary>
        /// Creates the HTTP protocol that the server runs, logging to its own file in the configured log folder.
        /// </summary>
        private List<ServerProtocol<ISolratoEvaluation>> LoadProtocols(string pluginsDirectory, ISolratoEvaluation evaluation, ObservabilityManager apiLogManager)
        {
            Logger.Log("Initial startup successful!", LogLevel.Fatal);
            Logger.Log("Loading protocols and initiating operations, see protocol logs for more info", LogLevel.Fatal);

            // This instance is only used for its Name, which becomes the log subfolder:
            // <LogFolder>\<Name>\solrato_insight_api_http_protocol_log.log.
            var httpProtocol = new InsightServerHttpProtocol();
            // The protocol receives the configured protocol folder, its own rolling logger, the
            // token lifetime, and both the functional and observability endpoints.
            return new List<ServerProtocol<ISolratoEvaluation>>
            {
                new ServerProtocol<ISolratoEvaluation>(new InsightServerHttpProtocol(), evaluation, apiLogManager, new ServerProtocolParameters(null, Configuration.ProtocolFolder, new RollingFileLogger(Path.Combine(Environment.ExpandEnvironmentVariables(Configuration.LogFolder), httpProtocol.Name, ProtocolLogFileName)), Configuration.MaximumTokenValidTime, AvailableEndpoints.Functional | AvailableEndpoints.Observability))
            };
        }

        public async Task<IEnumerable<ProtocolExecutionStatus>> WaitForErrorOrShutdown(CancellationToken cancellationToken)
        {
            try
            {
                // Cancellation only ends this wait; it is swallowed so the server is still
                // disposed below.
                await ErrorAwait.WaitAsync(cancellationToken);
            }
            catch (TaskCanceledException)
            { }
            catch (OperationCanceledException)
            { }
            // Disposing the protocols lets their remaining run tasks finish, which DisposedAwait
            // needs in order to complete.
            Dispose();

            ProtocolExecutionStatus[] results;
            // With the token already cancelled, WaitAsync would throw at once, so the statuses are
            // awaited without it; otherwise a later cancellation can still cut the wait short and
            // throw.
            if (cancellationToken.IsCancellationRequested)
            {
                results = await DisposedAwait;
            }
            else
            {
                results = await DisposedAwait.WaitAsync(cancellationToken);
            }
            // Protocols that shut down in an orderly way are dropped, so an empty result means no
            // protocol ended abnormally.
            return results.Where(r => r.Status != ProtocolStatus.OrderlyShutdown).ToList();
        }

        public const string InsightServerLogFileName = "solrato_insight_api_server_log.log";
        public const string ProtocolLogFileName = "solrato_insight_api_http_protocol_log.log";

        public void Dispose()
        {
            // TrySet succeeds only for the first caller; every later call returns here.
            if (!IsDisposed.TrySet())
            {
                return;
            }

            // Protocols is still null when Dispose runs from a startup failure in the constructor,
            // because that happens before LoadProtocols.
            if (Protocols != null)
            {
                foreach (var protocol in Protocols)
                {
                    // Each protocol is disposed inside its own try, so one failure is logged and
                    // the rest are still disposed.
                    try
                    {
                        protocol?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log($"Exception when disposing protocol {protocol.Name}:{Environment.NewLine}{ex.GetMessageIncludingInnerExceptionMessages()}", LogLevel.Fatal);
                    }
                }
            }

            Logger.Dispose();
            // LicenseSession is null when startup failed before checkout, hence the
            // null-conditional call.
            LicenseSession?.Dispose();
        }
    }
}
