/*
 * Web API authorization filter that admits a request only when its principal holds an Allow claim
 * whose value matches the permission named on the controller.
 */
using System;
using System.Security.Claims;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public sealed class ClaimsAuthorizeAttribute : AuthorizeAttribute
    {
        public ClaimsAuthorizeAttribute(string claimName)
        {
            ClaimName = claimName ?? throw new ArgumentNullException(nameof(claimName));
        }

        /// <summary>
        /// A principal that is not a ClaimsPrincipal fails outright. The handler's empty ticket
        /// identity has no claims, so it fails too.
        /// </summary>
        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            return actionContext.RequestContext.Principal is ClaimsPrincipal claimsPrincipal
                   && claimsPrincipal.HasClaim(ApiClaims.ClaimType, ClaimName);
        }

        public string ClaimName { get; }
    }
}
