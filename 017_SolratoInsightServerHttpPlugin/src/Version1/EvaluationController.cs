/*
 * Web API endpoints under v1/Results that return evaluation data and run data. They are open only
 * to principals holding the EvaluationRead Allow claim. Both actions pass their request, HTTP
 * context and logger to InvokeExtensions.InvokeAndHandleErrors, along with the matching
 * ISolratoEvaluation method.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Evaluation;
using Solrato.Insight.Server.HttpPlugin.Authentication;

namespace Solrato.Insight.Server.HttpPlugin.Version1
{
    /// <summary>
    /// The constant EvalRead holds the value EvaluationRead, which the validator grants to
    /// SolratoAPIClient users.
    /// </summary>
    [ClaimsAuthorize(ApiClaims.EvalRead)]
    [RoutePrefix("v1/Results")]
    public class EvaluationController : ApiController, ICloneable
    {
        readonly ILogger _logger;
        public EvaluationController(ISolratoEvaluation evaluation, ILogger logger)
        {
            _logger = logger;
            Evaluation = evaluation ?? throw new ArgumentNullException(nameof(evaluation));
        }

        private ISolratoEvaluation Evaluation { get; }

        /// <summary>
        /// Clone builds a new controller that shares the evaluation service and logger.
        /// </summary>
        public object Clone()
        {
            return new EvaluationController(Evaluation, _logger);
        }

        [Route("Evaluation")]
        [HttpPost]
        public async Task<GetEvaluationDataResponse> GetEvaluation(GetEvaluationDataRequest request)
        {
            return await InvokeExtensions.InvokeAndHandleErrors(Evaluation.GetEvaluationData, Request, RequestContext, request, _logger);
        }
        
        [Route("Run")]
        [HttpPost]
        public async Task<GetRunDataResponse> GetRun(GetRunDataRequest request)
        {
            // GetRunData is passed as a delegate for InvokeAndHandleErrors to call with the
            // request.
            return await InvokeExtensions.InvokeAndHandleErrors(Evaluation.GetRunData, Request, RequestContext, request, _logger);
        }
    }
}
