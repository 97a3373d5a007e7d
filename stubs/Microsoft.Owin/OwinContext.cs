// Small stand-in for the unserved Microsoft.Owin library: one request and its response as the middleware sees them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Principal;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
    }

    public interface IOwinRequest
    {
        PathString Path { get; }
        IHeaderDictionary Headers { get; }
        string RemoteIpAddress { get; }
        IPrincipal User { get; set; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        void OnSendingHeaders(Action<object> callback, object state);
    }

    public interface IHeaderDictionary : IDictionary<string, string[]>
    {
    }

    public struct PathString
    {
        /// <summary>
        /// No check is made here. Microsoft.Owin's PathString throws ArgumentException for a
        /// non-empty value that does not start with '/'.
        /// </summary>
        public PathString(string value)
        {
            Value = value;
        }

        public string Value { get; }
        public bool HasValue => !string.IsNullOrEmpty(Value);

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }

    internal sealed class HeaderDictionary : Dictionary<string, string[]>, IHeaderDictionary
    {
        public HeaderDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public class OwinContext : IOwinContext
    {
        internal OwinContext(OwinRequest request, OwinResponse response)
        {
            Request = request;
            Response = response;
        }

        public IOwinRequest Request { get; }
        public IOwinResponse Response { get; }
    }

    public class OwinRequest : IOwinRequest
    {
        /// <summary>
        /// Reads the listener's request; <paramref name="pathBase"/> is the host's base path, and
        /// Path is what follows it.
        /// </summary>
        internal OwinRequest(HttpListenerRequest request, string pathBase)
        {
            Method = request.HttpMethod;
            Uri = request.Url;
            PathBase = pathBase;
            Path = new PathString(request.Url.AbsolutePath.Substring(pathBase.Length));
            foreach (string name in request.Headers)
            {
                Headers[name] = new[] { request.Headers[name] };
            }
            Body = request.InputStream;
            RemoteIpAddress = request.RemoteEndPoint?.Address.ToString();
            IsLocal = request.IsLocal;
        }

        public string Method { get; }
        public Uri Uri { get; }
        public string PathBase { get; }
        public PathString Path { get; }
        public IHeaderDictionary Headers { get; } = new HeaderDictionary();
        public Stream Body { get; }
        public string RemoteIpAddress { get; }
        public bool IsLocal { get; }
        public IPrincipal User { get; set; }
    }

    public class OwinResponse : IOwinResponse
    {
        private readonly List<Tuple<Action<object>, object>> _sendingHeaders = new List<Tuple<Action<object>, object>>();

        public int StatusCode { get; set; } = 200;
        public string ReasonPhrase { get; set; }
        public IHeaderDictionary Headers { get; } = new HeaderDictionary();
        /// <summary>
        /// The body is a memory buffer that the host sends after the chain ends. In Microsoft.Owin
        /// the body is the server's response stream.
        /// </summary>
        public Stream Body { get; } = new MemoryStream();

        public void OnSendingHeaders(Action<object> callback, object state)
        {
            _sendingHeaders.Add(Tuple.Create(callback, state));
        }

        /// <summary>
        /// Runs the callbacks once, last registered first, just before the host sends the headers.
        /// </summary>
        internal void RaiseSendingHeaders()
        {
            for (var i = _sendingHeaders.Count - 1; i >= 0; i--)
            {
                _sendingHeaders[i].Item1(_sendingHeaders[i].Item2);
            }
            _sendingHeaders.Clear();
        }
    }
}
