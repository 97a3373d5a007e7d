/*
 * Builds an HTTP request for a fixed method and attaches the current token as a Basic
 * Authorization header. The token provider is awaited on every call, so each request carries
 * whatever token the provider returns at that moment.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Solrato.Http
{
    internal readonly struct HttpMessageFactory
    {
        public HttpMessageFactory(HttpMethod method, ITokenProvider tokenProvider)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            TokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
        }

        private HttpMethod Method { get; }

        /// <summary>
        /// The token provider; no Authorization header is added when it returns `AuthorizationToken.NullToken`.
        /// </summary>
        private ITokenProvider TokenProvider { get; }

        public async Task<HttpRequestMessage> CreateMessage(Uri uri)
        {
            var request = new HttpRequestMessage(Method, uri);

            var token = await TokenProvider.GetToken();
            // Equality compares token bytes only, so any empty token, whatever its expiry, counts
            // as no token.
            if (token != AuthorizationToken.NullToken)
            {
                request.Headers.Add("Authorization", "Basic " + token.AsBase64Encoded());
            }

            return request;
        }
    }
}
