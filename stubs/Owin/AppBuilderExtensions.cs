// Small stand-in for the unserved OWIN extension methods (Microsoft.Owin's Use<T>, Web API's OWIN host UseWebApi).
using System.Web.Http;

namespace Owin
{
    public static class AppBuilderUseExtensions
    {
        public static IAppBuilder Use<T>(this IAppBuilder app, params object[] args)
        {
            return app.Use(typeof(T), args);
        }
    }

    public static class WebApiAppBuilderExtensions
    {
        /// <summary>
        /// Hands the requests that reach this point to Web API's own HttpServer.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            return builder.Use(new HttpServer(configuration));
        }
    }
}
