// Small stand-in for the unserved Owin library: the app builder the host hands to the startup code.
namespace Owin
{
    public interface IAppBuilder
    {
        /// <summary>
        /// Adds a middleware at the end of the chain: an OwinMiddleware type (built with the next
        /// middleware and <paramref name="args"/>), or an HttpMessageHandler that ends the chain.
        /// </summary>
        IAppBuilder Use(object middleware, params object[] args);
    }
}
