/*
 * Serves two observability functions to API clients: a heartbeat and the contents of four log
 * files. The constructor registers both functions as named invokers, builds one fixed heartbeat
 * response and resolves the log folder once. Each log request reads the server, HTTP protocol,
 * evaluation error and evaluation common logs independently. One unreadable file does not prevent
 * the others from being returned.
 */
using System;
using System.IO;
using System.Text;
using Solrato.Automation.Api;
using Solrato.Automation.Framework;
using Solrato.Insight.Api.Current.Observability;
using Solrato.Insight.Server.ApiPlugin.Observability;
using Solrato.Platform20.Common;
using ApplicationInfo = Solrato.Platform20.Common.ApplicationInfo;

namespace Solrato.Insight.Server.Observability
{
    public class ObservabilityManager : IApiObservabilityManager
    {
        public ObservabilityManager(string logFolder)
        {
            GetLogFilesContent = new FunctionInvoker<ObservabilityRequest, LogFilesResponse>("Api server log files content", ApiServerLogFilesContent);
            GetHeartbeat = new FunctionInvoker<ObservabilityRequest, HeartbeatResponse>("Tells if server is responsive", HeartbeatContent);
            // Created once, so every heartbeat reports Running and the version captured at
            // construction.
            HeartbeatStatus = new HeartbeatResponse
            {
                ServerStatus = ServerHealthStatus.Running,
                Version = ApplicationInfo.CurrentApplication.Info.Version.ToString()
            };
            // A null folder throws before expansion. Environment variables in the path are
            // expanded once here, so a value such as %ProgramData%\Logs becomes the concrete
            // folder for all later reads.
            LogFolder = Environment.ExpandEnvironmentVariables(logFolder ?? throw new ArgumentNullException(nameof(logFolder)));
        }

        public IFunctionInvocator<ObservabilityRequest, LogFilesResponse> GetLogFilesContent { get; }

        public IFunctionInvocator<ObservabilityRequest, HeartbeatResponse> GetHeartbeat { get; }

        private string GetLogFolderPath(string logFile)
        {
            return Path.Combine(LogFolder, logFile);
        }

        private string ApiServerLogFilePath => GetLogFolderPath("solrato_insight_api_server_log.log");

        /// <summary>
        /// This log lives in a subfolder of the log folder rather than directly in it.
        /// </summary>
        private string HttpProtocolLogFilePath => GetLogFolderPath(@"Solrato Http REST Protocol\solrato_insight_api_http_protocol_log.log");

        private string EvaluationErrorLogFilePath => GetLogFolderPath("evaluation_error.log");

        private string EvaluationCommonLogFilePath => GetLogFolderPath("evaluation_common.log");

        private HeartbeatResponse HeartbeatStatus { get; }

        private string LogFolder { get; }

        private HeartbeatResponse HeartbeatContent(ObservabilityRequest request)
        {
            return HeartbeatStatus;
        }

        /// <summary>
        /// The overall Success is true only when all four reads succeed. Each file's own result is
        /// still returned, so a caller can see which log failed and why.
        /// </summary>
        private LogFilesResponse ApiServerLogFilesContent(ObservabilityRequest request)
        {
            var apiServerLog = ReadLogFileContent(ApiServerLogFilePath);
            var httpProtocolLog = ReadLogFileContent(HttpProtocolLogFilePath);
            var evaluationSoftwareErrorLog = ReadLogFileContent(EvaluationErrorLogFilePath);
            var evaluationSoftwareCommonLog = ReadLogFileContent(EvaluationCommonLogFilePath);
            return new LogFilesResponse
            {
                Success = apiServerLog.Success && httpProtocolLog.Success && evaluationSoftwareErrorLog.Success && evaluationSoftwareCommonLog.Success,
                ServerLog = apiServerLog,
                HttpProtocolLog = httpProtocolLog,
                EvaluationSoftwareErrorLog = evaluationSoftwareErrorLog,
                EvaluationSoftwareCommonLog = evaluationSoftwareCommonLog
            };
        }

        /// <summary>
        /// Failures never escape this method; they come back as a result carrying an error message.
        /// </summary>
        private static LogFileResponse ReadLogFileContent(string logFilePath)
        {
            var result = new LogFileResponse();
            try
            {
                // A missing file returns early with a message and without setting Success to true.
                if (!File.Exists(logFilePath))
                {
                    result.ErrorMessage = "Log file not found";
                    return result;
                }

                // FileShare.ReadWrite lets the read open a file that the logger still holds open
                // for writing.
                using (var logStream = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var logReader = new StreamReader(logStream, Encoding.Default))
                {
                    result.LogFileContent = logReader.ReadToEnd();
                }

                result.Success = true;
                return result;
            }
            catch (Exception exception)
            {
                result.Success = false;
                result.ErrorMessage = exception.Message;
                return result;
            }
        }
    }
}
