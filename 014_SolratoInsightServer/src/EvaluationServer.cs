/*
 * Serves evaluation-data and run-data requests. The constructor first points the application
 * configuration at the Evaluation subfolder's app.config, then installs a log handler that writes
 * to two filtered rolling files, and only after that reads LogManager.Instance for its own logger.
 * Each public request handler sits behind a ConstrainedFunctionInvoker built with a limit of one
 * concurrent call. Each handler opens a fresh AutomationSession and delegates to the session's
 * internal evaluation API. Session exceptions become error responses, while any other exception is
 * logged and rethrown, and start and close lines bracket every attempt.
 */
using Solrato.Automation.Api;
using Solrato.Automation.Api.Plugin;
using Solrato.Automation.Api.Plugin.Assay;
using Solrato.Automation.Framework;
using Solrato.Insight.Api.Current;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Evaluation;
using Solrato.Insight.Server.Configuration;
using Solrato.Insight.Server.Evaluation;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.IO;
using System.Reflection;
using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;
using ClientVersion = Solrato.Platform20.Common.SecurityManagement.Models.ClientVersion;
using DataTransferObjects = Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using ExceptionHandler = Solrato.Platform20.Common.ExceptionManagement.ExceptionHandler;
using IExceptionHandler = Solrato.Platform20.Common.ExceptionManagement.IExceptionHandler;
using ILogger = Solrato.Platform20.Common.Logging.ILogger;
using LogManager = Solrato.Platform20.Common.Logging.LogManager;

namespace Solrato.Insight.Server
{
    public sealed class EvaluationServer : ISolratoEvaluation
    {
        private readonly InsightServerConfiguration _configuration;

        private readonly ILogger _logger;
        private readonly IExceptionHandler _exceptionHandler;

        // We do not expect more than one Evaluation process at the same time; the Insight Server does not allow more than one run to be executed at a time by its Api,
        // and when Evaluation is used outside of an Insight Run context (e.g., via Evaluation-designer), there should be only one instance -per computer- at a time anyways.

        private const int QueueConcurrentRequestLimit = 1;
        private const string InsightServerEvaluationSoftware = "Solrato Insight API Server - Evaluation Software";

        /// <summary>
        /// Callers reach the private OpenEvaluationAndGetData only through this invoker, which the
        /// constructor builds with QueueConcurrentRequestLimit.
        /// </summary>
        public IFunctionInvocator<GetEvaluationDataRequest, GetEvaluationDataResponse> GetEvaluationData { get; }

        public IFunctionInvocator<GetRunDataRequest, GetRunDataResponse> GetRunData { get; }

        public ISolratoAssayManager AssayManager { get; }

        public ISolratoSecurity Security { get; }

        public EvaluationServer(InsightServerConfiguration configuration)
        {
            _configuration = configuration;
            // Called first, ahead of the logging setup and the construction of the services below.
            ChangeAppConfigToEvaluationConfigFile();

            SwitchLogManager(configuration);

            // Read only after SwitchLogManager, so the logger comes from the handler that call has
            // just installed.
            var logManager = LogManager.Instance;
            _logger = logManager.GetLogger(GetType());

            // Each invoker is a separate instance built with the same limit of one and the same
            // logger; the Identifier string names it.
            GetEvaluationData = new ConstrainedFunctionInvoker<GetEvaluationDataRequest, GetEvaluationDataResponse>((Identifier)"Get Evaluation Data", OpenEvaluationAndGetData, QueueConcurrentRequestLimit, _logger);
            GetRunData = new ConstrainedFunctionInvoker<GetRunDataRequest, GetRunDataResponse>((Identifier)"Get Run Data", OpenRunAndGetRunData, QueueConcurrentRequestLimit, _logger);

            AssayManager = new Server.AssayManagement.AssayManager(configuration);
            _exceptionHandler = new ExceptionHandler();
            // The client version passed to security combines the running application's version,
            // DatabaseContext.CurrentDatabaseVersion, the Evaluation client type and a final true
            // flag.
            Security = new SolratoSecurity(configuration.DatabaseConnectionString, configuration.LicenseServerAddress, new ClientVersion(ApplicationInfo.CurrentApplication.Info.Version, DatabaseContext.CurrentDatabaseVersion, ClientType.Evaluation, true));
        }

        private static void ChangeAppConfigToEvaluationConfigFile()
        {
            // GetDirectoryName of the assembly file path yields its folder, so the configuration
            // read is that folder\Evaluation\app.config; a null result is turned into an exception
            // here.
            var executingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (executingDirectory == null) { throw new ArgumentNullException("serverDirectory", "Could not get the directory of the executing Solrato Insight API Server assembly."); }
            AppConfigLoader.Change(Path.Combine(executingDirectory, "Evaluation", "app.config"));
        }

        /// <summary>
        /// Sets up two files in the expanded log folder. evaluation_common.log takes INFO and
        /// above, and evaluation_error.log takes only ERROR and above, because All is the upper
        /// bound in both filters.
        /// </summary>
        private static void SwitchLogManager(InsightServerConfiguration configuration)
        {
            // LogFolder may contain environment variables such as %ProgramData%, which are
            // expanded before the two file names are combined with it.
            var logsDir = Environment.ExpandEnvironmentVariables(configuration.LogFolder);
            LogManager.SetSingletonLogManagerForTest(new InsightServerLogManager(
                    new FilterLogger(
                        new RollingFileLogger(Path.Combine(logsDir, "evaluation_common.log")),
                        LogLevel.Info,
                        LogLevel.All),
                    new FilterLogger(
                        new RollingFileLogger(Path.Combine(logsDir, "evaluation_error.log")),
                        LogLevel.Error,
                        LogLevel.All)));
        }

        private GetEvaluationDataResponse OpenEvaluationAndGetData(GetEvaluationDataRequest evaluationDataRequest)
        {
            try
            {
                // Logged inside the try so the finally below always writes a matching close line,
                // even when session creation throws.
                LogSessionStarted();

                // A new session is created for each request, and the using disposes it as the
                // return leaves the block, before the finally logs the close.
                using (var session = AutomationSession.Create(_configuration))
                {
                    return session.InternalEvaluationApi.OpenEvaluationAndGetDataTransferObjects(evaluationDataRequest);
                }
            }
            catch (SolratoSessionException e)
            {
                // A session exception is logged but not passed to the exception handler, and the
                // caller receives an Error status with a fixed licensing message instead of an
                // exception.
                _logger.Error(e);
                return new GetEvaluationDataResponse { Status = EvaluationRequestResult.Error, Error = "Required eLicenses may be invalid, expired, or eLicense server is currently unavailable. Request will not be answered." };
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // Other failures also go to the exception handler, and the bare throw keeps the
                // original stack trace for the caller.
                _exceptionHandler.LogException(e);
                throw;
            }
            finally
            {
                LogSessionClosed();
            }
        }

        /// <summary>
        /// Uses the same session pattern as OpenEvaluationAndGetData, but it is not wrapped in an
        /// invoker here and has no session-exception branch, so session failures reach the caller
        /// as exceptions after logging.
        /// </summary>
        internal DataTransferObjects.EvaluationExportRoot OpenEvaluationAndGetPreviousVersionData(GetEvaluationDataRequest evaluationDataRequest)
        {
            try
            {
                LogSessionStarted();

                using (var session = AutomationSession.Create(_configuration))
                {
                    return session.InternalEvaluationApi.OpenEvaluationAndGetPreviousVersionDataTransferObjects(evaluationDataRequest);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                _exceptionHandler.LogException(e);
                throw;
            }
            finally
            {
                LogSessionClosed();
            }
        }

        /// <summary>
        /// Mirrors OpenEvaluationAndGetData for run data; its session-failure reply signals failure
        /// through Success = false rather than a status value.
        /// </summary>
        private GetRunDataResponse OpenRunAndGetRunData(GetRunDataRequest runDataRequest)
        {
            try
            {
                LogSessionStarted();

                using (var session = AutomationSession.Create(_configuration))
                {
                    return session.InternalEvaluationApi.OpenRun(runDataRequest);
                }
            }
            catch (SolratoSessionException e)
            {
                _logger.Error(e);
                return new GetRunDataResponse { Success = false, Error = "Required eLicenses may be invalid, expired, or eLicense server is currently unavailable. Request will not be answered." };
            }
            catch (Exception e)
            {
                _logger.Error(e);
                _exceptionHandler.LogException(e);
                throw;
            }
            finally
            {
                LogSessionClosed();
            }
        }

        private void LogSessionStarted()
        {
            // Joins the fixed software label with the current application's product name and
            // version, so start and close lines differ only in their first word.
            _logger.Info($"Session started. {InsightServerEvaluationSoftware}. {ApplicationInfo.CurrentApplication.Info.ProductName} {ApplicationInfo.CurrentApplication.Info.Version}");
        }

        private void LogSessionClosed()
        {
            _logger.Info($"Session closed. {InsightServerEvaluationSoftware}. {ApplicationInfo.CurrentApplication.Info.ProductName} {ApplicationInfo.CurrentApplication.Info.Version}");
        }
    }
}
