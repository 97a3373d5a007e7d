/*
 * Produces typed API function and action objects that share one HttpClient, token provider and set
 * of serializer options, resolving each endpoint path against a base URI. The With methods return
 * new builders instead of changing this one. A builder can therefore be forked per API area or per
 * credential while the original stays usable.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Solrato.Http
{
    /// <summary>
    /// Used for constructing API functions and actions.
    /// </summary>
    public sealed class HttpClientBuilder
    {
        public static JsonSerializerOptions DefaultSerializationOptions
        {
            get
            {
                // Builds a new options object on every read, copied from the library defaults, so
                // a caller can change it without affecting anyone else. The string enum converter
                // makes enums travel as their names instead of numbers.
                var options = new JsonSerializerOptions(JsonSerializerOptions.Default);
                options.Converters.Add(new JsonStringEnumConverter());
                return options;
            }
        }


        public HttpClientBuilder(Uri baseUri, HttpClient client, ITokenProvider tokenProvider, JsonSerializerOptions serializationOptions)
        {
            Client = client ?? throw new ArgumentNullException(nameof(client));
            TokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            // Only the serializer options may be null, in which case the defaults are used; the
            // client, token provider and base URI are required.
            SerializationOptions = serializationOptions ?? DefaultSerializationOptions;
            BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
        }

        private HttpClient Client { get; }

        private ITokenProvider TokenProvider { get; }

        private JsonSerializerOptions SerializationOptions { get; }

        private Uri BaseUri { get; }


        public HttpApiFunction<TInput, TOutput> DefineFunction<TInput, TOutput>(string uri)
        {
            return DefineFunction<TInput, TOutput>(uri, HttpMethod.Post);
        }

        public HttpApiFunction<TInput, TOutput> DefineFunction<TInput, TOutput>(string uri, HttpMethod httpMethod)
        {
            // Resolution follows System.Uri rules. A base path /api/ with items gives /api/items,
            // but a base path /api without the trailing slash gives /items, and a uri with a
            // leading slash starts again from the host root.
            return new HttpApiFunction<TInput, TOutput>(Client, new Uri(BaseUri, uri), httpMethod, TokenProvider, SerializationOptions);
        }


        public HttpApiFunction<TOutput> DefineFunction<TOutput>(string uri)
        {
            return DefineFunction<TOutput>(uri, HttpMethod.Get);
        }

        public HttpApiFunction<TOutput> DefineFunction<TOutput>(string uri, HttpMethod httpMethod)
        {
            return new HttpApiFunction<TOutput>(Client, new Uri(BaseUri, uri), httpMethod, TokenProvider, SerializationOptions);
        }


        public HttpApiAction<TInput> DefineAction<TInput>(string uri)
        {
            return DefineAction<TInput>(uri, HttpMethod.Put);
        }

        public HttpApiAction<TInput> DefineAction<TInput>(string uri, HttpMethod httpMethod)
        {
            return new HttpApiAction<TInput>(Client, new Uri(BaseUri, uri), httpMethod, TokenProvider, SerializationOptions);
        }


        public HttpApiAction DefineAction(string uri)
        {
            return DefineAction(uri, HttpMethod.Post);
        }

        public HttpApiAction DefineAction(string uri, HttpMethod httpMethod)
        {
            return new HttpApiAction(Client, new Uri(BaseUri, uri), httpMethod, TokenProvider);
        }


        public HttpClientBuilder WithUriBase(string relative)
        {
            return new HttpClientBuilder(new Uri(BaseUri, relative), Client, TokenProvider, SerializationOptions);
        }

        public HttpClientBuilder WithTokenProvider(ITokenProvider tokenProvider)
        {
            // The new builder keeps the same HttpClient, base URI and options, and a null provider
            // throws here.
            return new HttpClientBuilder(BaseUri, Client, tokenProvider, SerializationOptions);
        }
    }
}
