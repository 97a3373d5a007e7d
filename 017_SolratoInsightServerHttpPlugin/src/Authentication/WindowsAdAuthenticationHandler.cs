/*
 * Turns a Basic Authorization header that carries an issued token into an OWIN authentication
 * ticket. AuthenticateCoreAsync lets swagger paths through unchecked and extracts the token bytes
 * with GetTokenFromHeader and its two decoding helpers. It then asks the Authenticator whether the
 * token is valid and which claims it holds, and builds an identity with one Allow claim per token
 * claim plus the account name. A failure yields an identity with no claims rather than an
 * exception, so ClaimsAuthorizeAttribute rejects the request later, and most failures are logged
 * at debug level with the caller's address and path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Solrato.Authentication;
using Solrato.Insight.Server.ApiPlugin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Infrastructure;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    internal sealed class WindowsAdAuthenticationHandler : AuthenticationHandler<Opts>
    {
        private const string Authorization = "Authorization";
        
        public WindowsAdAuthenticationHandler(Authenticator authenticator, ILogger logger)
        {
            Authenticator = authenticator ?? throw new ArgumentNullException(nameof(authenticator));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private Authenticator Authenticator { get; }
        private ILogger Logger { get; }
        
        private void Log(string message)
        {
            Logger.Log($"Authorization ({Request.RemoteIpAddress} {Request.Path}) - {message}", LogLevel.Debug);
        }

        protected override async Task<AuthenticationTicket> AuthenticateCoreAsync()
        {
            if (Request.Path.HasValue)
            {
                // Swagger pages are served without any token check.
                if (Request.Path.Value.Contains("/swagger/"))
                {
                    return EmptyTicket();
                }
            }

            var token = GetTokenFromHeader();

            if (token == AuthenticationToken.NullToken)
            {
                // A missing token is expected on the token endpoint itself, so this returns an
                // empty ticket without logging. The path match ignores case.
                if (Request.Path.Value.EndsWith("Authenticate/GetToken", StringComparison.OrdinalIgnoreCase))
                {
                    return EmptyTicket();
                }
                
                return LogAndReturnEmptyTicket("Failed to get token from request header.");
            }

            if (!await Authenticator.TokenIsValid(token))
            {
                return LogAndReturnEmptyTicket("Token was not valid.");
            }

            var tokenInfo = await Authenticator.TryGetTokenInfo(token);

            if (tokenInfo == null)
            {
                return LogAndReturnEmptyTicket("Token did not have claims information.");
            }
            
            var claims = MapClaims(tokenInfo.Claims);

            // A valid token whose claims list is empty gets no usable identity.
            if (claims.Count <= 0)
            {
                return LogAndReturnEmptyTicket("Token not mapped to any claims");
            }
            
            // The account claim is added only after the emptiness check, so on its own it can
            // never make a token look authorized.
            claims.Add(new Claim(ApiClaims.NameClaimType, tokenInfo.Account));
            
            // WindowsName is passed as the name claim type, so Identity.Name returns the account
            // from the token info.
            var ticket = new AuthenticationTicket(
                new ClaimsIdentity(claims, Options.AuthenticationType, ApiClaims.NameClaimType, null), 
                new AuthenticationProperties { IsPersistent = true, ExpiresUtc = null });

            Log("Token claims [" + string.Join(", ", tokenInfo.Claims) + "]");
            return ticket;
        }

        private AuthenticationTicket LogAndReturnEmptyTicket(string message)
        {
            Log(message);
            return EmptyTicket();
        }

        /// <summary>
        /// Shared failure result: an identity with no claims, which every ClaimsAuthorize check
        /// rejects.
        /// </summary>
        private static AuthenticationTicket EmptyTicket()
        {
            return new AuthenticationTicket(new ClaimsIdentity(""), new AuthenticationProperties());
        }

        private static List<Claim> MapClaims(IEnumerable<string> tokenClaims)
        {
            return tokenClaims.Select(claim => new Claim(ApiClaims.ClaimType, claim)).ToList();
        }

        /// <summary>
        /// Example: "Basic abc" splits into the two parts "Basic" and "abc", and the scheme check
        /// ignores case. A missing header, any other scheme, or any part count other than two gives
        /// NullToken.
        /// </summary>
        private AuthenticationToken GetTokenFromHeader()
        {
            if (!Request.Headers.TryGetValue(Authorization, out var headers))
            {
                return AuthenticationToken.NullToken;
            }

            var header = headers[0];

            var parts = header.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length != 2)
            {
                return AuthenticationToken.NullToken;
            }

            if (parts[0].ToUpperInvariant() != "BASIC")
            {
                return AuthenticationToken.NullToken;
            }

            // For a header value "user:tok" only "tok" is kept; a value without a colon is used
            // whole.
            var credentials = GetTokenPartFromString(parts[1]);

            try
            {
                // Invalid Base64 in the header value throws FormatException, which is caught below
                // and treated as no token.
                var tokenBytes = ExtractFromUsernameAndTokenString(Convert.FromBase64String(credentials));
                return new AuthenticationToken(tokenBytes, DateTimeOffset.MinValue);
            }
            catch (FormatException)
            {
                return AuthenticationToken.NullToken;
            }
        }

        private static string GetTokenPartFromString(string value)
        {
            var parts = value.Split(new[] {':'}, StringSplitOptions.RemoveEmptyEntries);

            // Split drops empty pieces, so ":tok" yields "tok" and "a:b:c" yields "b".
            return parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
        }

        /// <summary>
        /// Handles Basic credentials whose Base64 decodes to "name:token". If the decoded text
        /// holds a colon, the part after it is Base64-decoded again to give the token bytes;
        /// otherwise the first decoded bytes are the token.
        /// </summary>
        private static byte[] ExtractFromUsernameAndTokenString(byte[] bytes)
        {
            try
            {
                var withoutUsername = Encoding.UTF8.GetString(bytes);

                if (!withoutUsername.Contains(":"))
                {
                    return bytes;
                }

                var tokenMayContainUsername = GetTokenPartFromString(withoutUsername);
                return Convert.FromBase64String(tokenMayContainUsername);
            }
            catch
            {
                // Any failure in the second decode falls back to the first-level bytes rather than
                // rejecting the request.
                return bytes;
            }
        }
    }
}
