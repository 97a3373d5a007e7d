// Small stand-in for the unserved Swashbuckle: the handlers that answer the swagger routes.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    internal sealed class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsConfig _config;

        public SwaggerDocsHandler(SwaggerDocsConfig config)
        {
            _config = config;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if ((string)request.GetRouteData().Values["apiVersion"] != _config.Version)
            {
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));
            }
            var document = new SwaggerGenerator(_config).Build(request);
            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(document.ToString(_config.Pretty ? Formatting.Indented : Formatting.None), Encoding.UTF8, "application/json");
            return Task.FromResult(response);
        }
    }

    internal sealed class RedirectHandler : HttpMessageHandler
    {
        private readonly string _path;

        public RedirectHandler(string path)
        {
            _path = path;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var root = request.GetRequestContext()?.VirtualPathRoot ?? "/";
            var response = request.CreateResponse(HttpStatusCode.MovedPermanently);
            response.Headers.Location = new Uri(request.RequestUri, root.TrimEnd('/') + "/" + _path);
            return Task.FromResult(response);
        }
    }

    /// <summary>
    /// Lists the document's operations; those whose method is a supported submit method get a form to send a JSON body.
    /// </summary>
    internal sealed class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsConfig _docsConfig;
        private readonly SwaggerUiConfig _uiConfig;

        public SwaggerUiHandler(SwaggerDocsConfig docsConfig, SwaggerUiConfig uiConfig)
        {
            _docsConfig = docsConfig;
            _uiConfig = uiConfig;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Only the index asset is served, and it is built by hand. Swashbuckle serves the
            // embedded swagger-ui page, with its scripts and styles, for each asset path.
            if ((string)request.GetRouteData().Values["assetPath"] != "index")
            {
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));
            }
            var root = (request.GetRequestContext()?.VirtualPathRoot ?? "/").TrimEnd('/');
            var html = new StringBuilder()
                .Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(HttpUtility.HtmlEncode(_docsConfig.Title)).Append("</title>")
                .Append("<script>async function send(m,p,i){var b=document.getElementById(i);var r=await fetch(p,{method:m,headers:{'Content-Type':'application/json','Authorization':document.getElementById('auth').value},body:b.value});")
                .Append("document.getElementById(i+'r').textContent=r.status+' '+await r.text();}</script></head><body>")
                .Append("<h1>").Append(HttpUtility.HtmlEncode(_docsConfig.Title)).Append(' ').Append(HttpUtility.HtmlEncode(_docsConfig.Version)).Append("</h1>")
                .Append("<p><a href=\"").Append(root).Append("/swagger/docs/").Append(HttpUtility.UrlEncode(_docsConfig.Version)).Append("\">Swagger document</a></p>")
                .Append("<p>Authorization: <input id=\"auth\" size=\"60\" placeholder=\"Basic ...\"></p>");
            JObject document;
            try
            {
                // The document is built on the server and written into the page, whereas
                // swagger-ui fetches it from the docs route in the browser.
                document = new SwaggerGenerator(_docsConfig).Build(request);
            }
            catch (Exception e)
            {
                // As swagger-ui does, the page still loads and tells why the document failed.
                html.Append("<p>Failed to load the API definition: ").Append(HttpUtility.HtmlEncode(e.Message)).Append("</p>");
                document = new JObject { ["paths"] = new JObject() };
            }
            var index = 0;
            foreach (var path in ((JObject)document["paths"]).Properties())
            {
                foreach (var operation in ((JObject)path.Value).Properties())
                {
                    var id = "op" + index++;
                    html.Append("<h3>").Append(operation.Name.ToUpperInvariant()).Append(' ').Append(HttpUtility.HtmlEncode(path.Name)).Append("</h3>");
                    var summary = (string)operation.Value["summary"];
                    if (summary != null)
                    {
                        html.Append("<p>").Append(HttpUtility.HtmlEncode(summary)).Append("</p>");
                    }
                    // Send puts the textarea's text in the body and calls the path as written, so
                    // template segments such as {id} stay unfilled and no query is added.
                    // Swagger-ui gives a field for each parameter.
                    if (_uiConfig.SubmitMethods.Contains(operation.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        html.Append("<textarea id=\"").Append(id).Append("\" rows=\"4\" cols=\"80\">{}</textarea><br>")
                            .Append("<button onclick=\"send('").Append(operation.Name.ToUpperInvariant()).Append("','")
                            .Append(HttpUtility.JavaScriptStringEncode(root + path.Name)).Append("','").Append(id).Append("')\">Send</button>")
                            .Append("<pre id=\"").Append(id).Append("r\"></pre>");
                    }
                }
            }
            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StringContent(html.Append("</body></html>").ToString(), Encoding.UTF8, "text/html");
            return Task.FromResult(response);
        }
    }
}
