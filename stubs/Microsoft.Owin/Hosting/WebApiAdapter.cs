// Small stand-in for Web API's unserved OWIN host (HttpMessageHandlerAdapter): turns the OWIN request into an
// HttpRequestMessage for Web API's HttpServer, with the authenticated user as the request context principal, and writes the answer back.
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Microsoft.Owin.Hosting
{
    internal sealed class WebApiAdapter : OwinMiddleware
    {
        internal const string OwinContextKey = "MS_OwinContext";
        private readonly HttpMessageInvoker _invoker;

        public WebApiAdapter(OwinMiddleware next, HttpMessageHandler handler) : base(next)
        {
            _invoker = new HttpMessageInvoker(handler, false);
        }

        public override async Task Invoke(IOwinContext context)
        {
            var owinRequest = (OwinRequest)context.Request;
            var owinResponse = (OwinResponse)context.Response;
            using (var request = new HttpRequestMessage(new HttpMethod(owinRequest.Method), owinRequest.Uri))
            {
                request.Content = new StreamContent(owinRequest.Body);
                foreach (var header in owinRequest.Headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                request.Properties[OwinContextKey] = context;
                // The principal is copied once here. Web API's OWIN host reads and writes the OWIN
                // request's user through the request context, so a principal Web API sets later
                // does not reach OwinRequest.User in this stub.
                request.SetRequestContext(new HttpRequestContext
                {
                    Principal = owinRequest.User,
                    VirtualPathRoot = owinRequest.PathBase.Length == 0 ? "/" : owinRequest.PathBase,
                    IsLocal = owinRequest.IsLocal,
                });
                using (var response = await _invoker.SendAsync(request, CancellationToken.None))
                {
                    owinResponse.StatusCode = (int)response.StatusCode;
                    owinResponse.ReasonPhrase = response.ReasonPhrase;
                    foreach (var header in response.Headers)
                    {
                        owinResponse.Headers[header.Key] = header.Value.ToArray();
                    }
                    if (response.Content != null)
                    {
                        await response.Content.CopyToAsync(owinResponse.Body);
                        foreach (var header in response.Content.Headers)
                        {
                            owinResponse.Headers[header.Key] = header.Value.ToArray();
                        }
                    }
                }
            }
        }
    }
}
