using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Swashbuckle.Swagger.Annotations;
using ApiControllerBase = System.Web.Http.ApiController;

namespace Solrato.Insight.Server.HttpPlugin
{
    /// <summary>
    /// Controller for redirecting to a welcome message about the server.
    /// This controller is not stateful.
    /// </summary>
    public class ApiWelcomeMessageController : ApiControllerBase, ICloneable
    {
        /// <inheritdoc />
        public object Clone()
        {
            // Resolver hands out clones of registered controllers, so each request gets its own
            // fresh instance; this controller holds no state, so a new one is equivalent.
            return new ApiWelcomeMessageController();
        }

        /// <summary>
        /// Returns a welcome message in HTML with meta data suggesting a redirect
        /// to the swagger UI.
        /// </summary>
        [Route("")]
        [HttpGet]
        public HttpResponseMessage BaseMessageEndpoint()
        {
            // The refresh meta tag sends browsers to the relative path swagger/ after 5 seconds;
            // the link covers clients that ignore the meta refresh.
            var message = new HttpResponseMessage();
            message.Content =
                new StringContent("\r\n<head>\r\n<title>Solrato Insight API Server</title>\r\n<meta http-equiv=\"Refresh\" content=\"5; url='swagger/'\" />\r\n</head>\r\n<h1>Solrato Insight API Server</h1>\r\n<p>A Solrato Insight API Server is running here. You will be redirected to the swagger page in a moment...</p>\r\n<a href=\"swagger/\">Click here if you are not redirected</a>");
            // Without the text/html content type, browsers would show the markup as plain text and
            // not follow the refresh.
            message.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");
            return message;
        }
    }
}
