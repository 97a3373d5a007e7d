/*
 * Issues API tokens at v1/Authenticate/GetToken. The controller has no ClaimsAuthorize attribute,
 * and the authentication handler lets this path through without a token, so callers can log in
 * with a user name and password. TryAuthenticate forwards the credentials and the requested
 * minimum lifetime to the Authenticator and copies its result into the response.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using Solrato.Authentication;
using Solrato.Authentication.Dto;
using Solrato.Insight.Server.ApiPlugin;

namespace Solrato.Insight.Server.HttpPlugin.Version1
{
    [RoutePrefix("v1/Authenticate")]
    public class AuthenticationController : ApiController, ICloneable
    {
        public AuthenticationController(Authenticator authenticator, ILogger logger)
        {
            Authenticator = authenticator ?? throw new ArgumentNullException(nameof(authenticator));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private Authenticator Authenticator { get; }
        private ILogger Logger { get; }

        public object Clone()
        {
            return new AuthenticationController(Authenticator, Logger);
        }

        [Route("GetToken")]
        [HttpPost]
        public async Task<GetTokenResponse> GetToken([FromBody] GetTokenRequest request)
        {
            // Any exception that escapes InvokeAndHandleErrors becomes a refusal rather than an
            // error response.
            try
            {
                return
                    await InvokeExtensions.InvokeAndHandleErrors(
                        TryAuthenticate
                        , "Get Authentication Token"
                        , Request
                        , RequestContext
                        , request
                        , Logger);
            }
            catch
            {
                // A refusal carries the Base64 form and expiry of NullToken, with
                // CredentialsWereAccepted set to false.
                return new GetTokenResponse
                       {
                           CredentialsWereAccepted = false
                           , Token = AuthenticationToken.NullToken.AsBase64Encoded()
                           , ExpiryTime = AuthenticationToken.NullToken.ExpiryTime
                       };
            }
        }

        private async Task<GetTokenResponse> TryAuthenticate(GetTokenRequest request)
        {
            var authenticationResult =
                await Authenticator.TryAuthenticateAndGetToken(new Credentials(request.UserName, request.Password),
                    request.RequestedMinimumLifetime);

            // The token and expiry are copied even when authentication failed, so the response has
            // the same shape either way.
            return new GetTokenResponse
                   {
                       CredentialsWereAccepted = authenticationResult.AuthenticationSuccessful
                       , Token = authenticationResult.Token.AsBase64Encoded()
                       , ExpiryTime = authenticationResult.Token.ExpiryTime
                   };
        }
    }
}
