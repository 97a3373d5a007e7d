/*
 * Web API endpoints under v1/AssayManagement that search assay items and the assay tree. They are
 * open only to principals holding the AssayRead Allow claim. Each action passes its request, the
 * HTTP request context and the logger to InvokeExtensions.InvokeAndHandleErrors, together with the
 * matching ISolratoAssayManager method.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using Solrato.Automation.Api.Plugin.Assay;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.HttpPlugin.Authentication;

namespace Solrato.Insight.Server.HttpPlugin.Version1
{
    /// <summary>
    /// Attribute arguments must be constants, hence the string AssayRead rather than the Claim
    /// property.
    /// </summary>
    [ClaimsAuthorize(ApiClaims.AssayRead)]
    [RoutePrefix("v1/AssayManagement")]
    public class AssayManagementController : ApiController, ICloneable
    {
        public AssayManagementController(ISolratoAssayManager assayManager, ILogger logger)
        {
            AssayManager = assayManager ?? throw new ArgumentNullException(nameof(assayManager));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ISolratoAssayManager AssayManager { get; }
        private ILogger Logger { get; }

        /// <summary>
        /// Clone builds a new controller that shares the same assay manager and logger.
        /// </summary>
        public object Clone()
        {
            return new AssayManagementController(AssayManager, Logger);
        }

        [Route("SearchAssayItem")]
        [HttpPost]
        public async Task<AssaySearchResponse> GetAssayItems(AssaySearchRequest request)
        {
            // AssayManager.SearchAssay is passed as a delegate for InvokeAndHandleErrors to call,
            // not invoked here.
            return await InvokeExtensions.InvokeAndHandleErrors(AssayManager.SearchAssay, Request, RequestContext, request, Logger);
        }
        
        [Route("SearchAssayTree")]
        [HttpPost]
        public async Task<AssayTreeSearchResponse> GetAssayTree(AssayTreeSearchRequest request)
        {
            return await InvokeExtensions.InvokeAndHandleErrors(AssayManager.SearchAssayTree, Request, RequestContext, request, Logger);
        }
    }
}
