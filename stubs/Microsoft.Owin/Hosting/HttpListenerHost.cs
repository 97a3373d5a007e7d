// Small stand-in for the unserved OWIN HttpListener server: serves each request through the middleware chain.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Microsoft.Owin.Hosting
{
    internal sealed class HttpListenerHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly OwinMiddleware _app;
        private readonly string _pathBase;

        public HttpListenerHost(string url, OwinMiddleware app)
        {
            _app = app;
            var prefix = url.EndsWith("/") ? url : url + "/";
            _pathBase = new Uri(prefix.Replace("://+", "://localhost").Replace("://*", "://localhost")).AbsolutePath.TrimEnd('/');
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(AcceptAsync);
        }

        private async Task AcceptAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => ServeAsync(context));
            }
        }

        private async Task ServeAsync(HttpListenerContext listenerContext)
        {
            var request = new OwinRequest(listenerContext.Request, _pathBase);
            var response = new OwinResponse();
            var listenerResponse = listenerContext.Response;
            try
            {
                try
                {
                    await _app.Invoke(new OwinContext(request, response));
                }
                catch (Exception)
                {
                    // As an OWIN server does, an exception that escapes the chain ends in a 500.
                    response.StatusCode = 500;
                    response.Body.SetLength(0);
                }
                // The chain runs to its end and its body is buffered before these callbacks run
                // and the headers go out. Katana's HttpListener host sends the headers, and runs
                // the callbacks, when the body is first written.
                response.RaiseSendingHeaders();
                listenerResponse.StatusCode = response.StatusCode;
                if (response.ReasonPhrase != null)
                {
                    listenerResponse.StatusDescription = response.ReasonPhrase;
                }
                foreach (var header in response.Headers)
                {
                    switch (header.Key.ToLowerInvariant())
                    {
                        case "content-length":
                        case "transfer-encoding":
                        case "keep-alive":
                            break;
                        case "content-type":
                            listenerResponse.ContentType = string.Join(", ", header.Value);
                            break;
                        default:
                            listenerResponse.Headers.Add(header.Key, string.Join(", ", header.Value));
                            break;
                    }
                }
                var body = (MemoryStream)response.Body;
                listenerResponse.ContentLength64 = body.Length;
                await listenerResponse.OutputStream.WriteAsync(body.GetBuffer(), 0, (int)body.Length);
            }
            finally
            {
                listenerResponse.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
