// Small stand-in for Web API's unserved OWIN host: the OWIN context of a request Web API handles.
using Microsoft.Owin;
using Microsoft.Owin.Hosting;

namespace System.Net.Http
{
    public static class OwinHttpRequestMessageExtensions
    {
        /// <summary>
        /// Returns null for a request that did not come through the OWIN host.
        /// </summary>
        public static IOwinContext GetOwinContext(this HttpRequestMessage request)
        {
            return request.Properties.TryGetValue(WebApiAdapter.OwinContextKey, out var context) ? context as IOwinContext : null;
        }
    }
}
