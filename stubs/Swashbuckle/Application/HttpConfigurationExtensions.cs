// Small stand-in for the unserved Swashbuckle: maps the swagger document and page routes.
using System;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        /// <summary>
        /// Serves the swagger document at swagger/docs/{apiVersion}.
        /// </summary>
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure = null)
        {
            var config = new SwaggerDocsConfig();
            configure?.Invoke(config);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(config));
            // Under Mono, the loaded assemblies that are built on WPF have types that cannot be loaded; the controller
            // search (which the document is built from) skips them instead of failing on them.
            httpConfig.Services.Replace(typeof(IHttpControllerTypeResolver), new DefaultHttpControllerTypeResolver(IsLoadableControllerType));
            return new SwaggerEnabledConfiguration(httpConfig, config);
        }

        private static bool IsLoadableControllerType(Type type)
        {
            try
            {
                return type != null && type.IsClass && type.IsVisible && !type.IsAbstract
                    && typeof(IHttpController).IsAssignableFrom(type)
                    && type.Name.EndsWith(DefaultHttpControllerSelector.ControllerSuffix, StringComparison.OrdinalIgnoreCase);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }

    public sealed class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerDocsConfig _docsConfig;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            _httpConfig = httpConfig;
            _docsConfig = docsConfig;
        }

        /// <summary>
        /// Serves the page at swagger/ui/index; swagger and swagger/ redirect there.
        /// </summary>
        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure = null)
        {
            var config = new SwaggerUiConfig();
            configure?.Invoke(config);
            _httpConfig.Routes.MapHttpRoute("swagger_ui_shortcut", "swagger", null, null, new RedirectHandler("swagger/ui/index"));
            _httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null, new SwaggerUiHandler(_docsConfig, config));
        }
    }
}
