/*
 * Web API endpoints under v1/Observability that return log file content and a heartbeat. They are
 * open only to principals holding the Observability Allow claim, which the validator grants to the
 * SolratoAPIServerAdministrator role. Each action passes its request, HTTP context and logger to
 * InvokeExtensions.InvokeAndHandleErrors with the matching IApiObservabilityManager method.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using Solrato.Insight.Api.Current.Observability;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Observability;
using Solrato.Insight.Server.HttpPlugin.Authentication;

namespace Solrato.Insight.Server.HttpPlugin.Version1
{
    [ClaimsAuthorize(ApiClaims.Observe)]
    [RoutePrefix("v1/Observability")]
    public class ObservabilityController : ApiController, ICloneable
    {
        public ObservabilityController(IApiObservabilityManager observabilityManager, ILogger logger)
        {
            ObservabilityManager = observabilityManager ?? throw new ArgumentNullException(nameof(observabilityManager));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private IApiObservabilityManager ObservabilityManager { get; }
        private ILogger Logger { get; }

        /// <summary>
        /// Clone builds a new controller that shares the manager and logger.
        /// </summary>
        public object Clone()
        {
            return new ObservabilityController(ObservabilityManager, Logger);
        }

        [Route("LogContent")]
        [HttpPost]
        public async Task<LogFilesResponse> GetLogContent(ObservabilityRequest request)
        {
            return await InvokeExtensions.InvokeAndHandleErrors(ObservabilityManager.GetLogFilesContent, Request, RequestContext, request, Logger);
        }

        [Route("Heartbeat")]
        [HttpPost]
        public async Task<HeartbeatResponse> Heartbeat(ObservabilityRequest request)
        {
            // Heartbeat is a POST that takes the same ObservabilityRequest as LogContent, so it
            // also needs a valid token carrying the Observability claim.
            return await InvokeExtensions.InvokeAndHandleErrors(ObservabilityManager.GetHeartbeat, Request, RequestContext, request, Logger);
        }
    }
}
