using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Solrato.Http
{
    /// <summary>
    /// An HTTP API Action. This encapsulates a single API call that takes an input parameter and doesn't return a result.
    /// </summary>
    /// <typeparam name="TInput">The type of input parameter that this API uses.</typeparam>
    public sealed class HttpApiAction<TInput>
    {
        /// <summary>
        /// Defaults to PUT and the library's default JSON options.
        /// </summary>
        public HttpApiAction(HttpClient httpClient, Uri uri, ITokenProvider tokenProvider)
            : this(httpClient, uri, HttpMethod.Put, tokenProvider, HttpClientBuilder.DefaultSerializationOptions)
        {
        }

        /// <summary>
        /// tokenProvider and method are null-checked by HttpMessageFactory, which throws
        /// ArgumentNullException too.
        /// </summary>
        public HttpApiAction(HttpClient httpClient, Uri uri, HttpMethod method, ITokenProvider tokenProvider, JsonSerializerOptions serializerOptions)
        {
            HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
            SerializerOptions = serializerOptions ?? throw new ArgumentNullException(nameof(serializerOptions));

            MessageFactory = new HttpMessageFactory(method, tokenProvider);
        }

        /// <summary>
        /// The URI of this function.
        /// </summary>
        private Uri Uri { get; }

        /// <summary>
        /// Serialization options for TInput.
        /// </summary>
        private JsonSerializerOptions SerializerOptions { get; }

        /// <summary>
        /// The HTTP client used to connect to the API.
        /// </summary>
        private HttpClient HttpClient { get; }

        /// <summary>
        /// Message factory.
        /// </summary>
        private HttpMessageFactory MessageFactory { get; }


        /// <summary>
        /// Invokes the API call.
        /// </summary>
        /// <param name="input">The input parameter for this call.</param>
        public async Task Invoke(TInput input)
        {
            // A new request is built per call because a request message cannot be sent twice; the
            // token is fetched anew each time.
            var request = await MessageFactory.CreateMessage(Uri);
            // A null input is serialized as JSON null rather than omitted.
            request.Content = JsonContent.Create(input, options: SerializerOptions);

            var resultResponse = await HttpClient.SendAsync(request);
            // Throws HttpRequestException on a non-2xx status; the response body is never read.
            resultResponse.EnsureSuccessStatusCode();
        }
    }

    /// <summary>
    /// An HTTP API Action. This encapsulates a single API call that doesn't require any input parameters and doesn't return a result.
    /// </summary>
    public sealed class HttpApiAction
    {
        /// <summary>
        /// Defaults to POST with no body.
        /// </summary>
        public HttpApiAction(HttpClient httpClient, Uri uri, ITokenProvider tokenProvider)
            : this(httpClient, uri, HttpMethod.Post, tokenProvider)
        {
        }

        public HttpApiAction(HttpClient httpClient, Uri uri, HttpMethod method, ITokenProvider tokenProvider)
        {
            HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));

            MessageFactory = new HttpMessageFactory(method, tokenProvider);
        }

        /// <summary>
        /// The URI of this function.
        /// </summary>
        private Uri Uri { get; }

        /// <summary>
        /// The HTTP client used to connect to the API.
        /// </summary>
        private HttpClient HttpClient { get; }

        /// <summary>
        /// Message factory.
        /// </summary>
        private HttpMessageFactory MessageFactory { get; }


        /// <summary>
        /// Invokes the API call.
        /// </summary>
        public async Task Invoke()
        {
            // The request carries no content, only the method, URI and any Authorization header.
            var request = await MessageFactory.CreateMessage(Uri);

            var resultResponse = await HttpClient.SendAsync(request);
            resultResponse.EnsureSuccessStatusCode();
        }
    }
}
