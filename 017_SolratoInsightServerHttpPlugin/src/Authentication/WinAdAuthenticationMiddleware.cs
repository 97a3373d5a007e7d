/*
 * Adds token authentication to the OWIN pipeline: the constructor checks its dependencies and
 * supplies fresh Opts. Katana calls CreateHandler for each request, so each request gets its own
 * WindowsAdAuthenticationHandler, and all of them share one Authenticator and logger.
 */
using Solrato.Authentication;
using Solrato.Insight.Server.ApiPlugin;
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public sealed class WinAdAuthenticationMiddleware : AuthenticationMiddleware<Opts>
    {
        public WinAdAuthenticationMiddleware(OwinMiddleware next, Authenticator authenticator, ILogger logger)
            : base(next, new Opts())
        {
            Authenticator = authenticator ?? throw new System.ArgumentNullException(nameof(authenticator));
            Logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
        }

        private Authenticator Authenticator { get; }
        private ILogger Logger { get; }

        protected override AuthenticationHandler<Opts> CreateHandler()
        {
            return new WindowsAdAuthenticationHandler(Authenticator, Logger);
        }
    }
}
