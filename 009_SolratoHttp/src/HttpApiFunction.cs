/*
 * Wraps one JSON HTTP endpoint as a callable that returns a deserialized result, in a variant with
 * a request body and one without. Each Invoke asks HttpMessageFactory for a fresh request, which
 * may carry an Authorization header from the token provider. It sends that request through the
 * shared HttpClient and deserializes the response with the same serializer options used for the
 * input. The short constructors default to POST with a body and GET without, both using
 * HttpClientBuilder.DefaultSerializationOptions.
 */
using System;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Solrato.Http
{
    public sealed class HttpApiFunction<TInput, TOutput>
    {
        public HttpApiFunction(HttpClient httpClient, Uri uri, ITokenProvider tokenProvider)
            : this(httpClient, uri, HttpMethod.Post, tokenProvider, HttpClientBuilder.DefaultSerializationOptions)
        {
        }

        public HttpApiFunction(HttpClient httpClient, Uri uri, HttpMethod method, ITokenProvider tokenProvider, JsonSerializerOptions serializerOptions)
        {
            HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
            SerializerOptions = serializerOptions ?? throw new ArgumentNullException(nameof(serializerOptions));

            // A null method or token provider is rejected here by HttpMessageFactory, which throws
            // ArgumentNullException.
            MessageFactory = new HttpMessageFactory(method, tokenProvider);
        }

        /// <summary>
        /// The URI of this function.
        /// </summary>
        private Uri Uri { get; }

        /// <summary>
        /// Serialization options for TInput and TOutput.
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
        public async Task<TOutput> Invoke(TInput input)
        {
            // A new request message is built per call because HttpClient refuses to send the same
            // HttpRequestMessage twice. Building it here also fetches the token anew each time.
            var request = await MessageFactory.CreateMessage(Uri);
            request.Content = JsonContent.Create(input, options: SerializerOptions);

            var resultResponse = await HttpClient.SendAsync(request);
            // Throws HttpRequestException for any non-success status, so the body is deserialized
            // only after a 2xx response.
            resultResponse.EnsureSuccessStatusCode();

            return await resultResponse.Content.ReadFromJsonAsync<TOutput>(SerializerOptions);
        }
    }


    public sealed class HttpApiFunction<TOutput>
    {
        public HttpApiFunction(HttpClient httpClient, Uri uri, ITokenProvider tokenProvider)
            : this(httpClient, uri, HttpMethod.Get, tokenProvider, HttpClientBuilder.DefaultSerializationOptions)
        {
        }

        public HttpApiFunction(HttpClient httpClient, Uri uri, HttpMethod method, ITokenProvider tokenProvider, JsonSerializerOptions serializerOptions)
        {
            HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
            SerializerOptions = serializerOptions ?? throw new ArgumentNullException(nameof(serializerOptions));

            MessageFactory = new HttpMessageFactory(method, tokenProvider);
        }


        private Uri Uri { get; }

        private JsonSerializerOptions SerializerOptions { get; }

        private HttpClient HttpClient { get; }

        private HttpMessageFactory MessageFactory { get; }


        public async Task<TOutput> Invoke()
        {
            // No content is attached, so GET and other methods without a body work with this
            // variant.
            var request = await MessageFactory.CreateMessage(Uri);

            var resultResponse = await HttpClient.SendAsync(request);
            resultResponse.EnsureSuccessStatusCode();

            return await resultResponse.Content.ReadFromJsonAsync<TOutput>(SerializerOptions);
        }
    }
}
