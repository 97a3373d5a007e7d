// Small stand-in for the unserved Microsoft.Owin.Security library: a middleware that authenticates each
// request with a fresh handler and sets the request's user from the ticket before passing it on.
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.Owin.Security.Infrastructure
{
    public abstract class AuthenticationMiddleware<TOptions> : OwinMiddleware where TOptions : AuthenticationOptions
    {
        protected AuthenticationMiddleware(OwinMiddleware next, TOptions options) : base(next)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public TOptions Options { get; set; }

        protected abstract AuthenticationHandler<TOptions> CreateHandler();

        public override async Task Invoke(IOwinContext context)
        {
            var handler = CreateHandler();
            await handler.Initialize(Options, context);
            await Next.Invoke(context);
        }
    }

    public abstract class AuthenticationHandler<TOptions> where TOptions : AuthenticationOptions
    {
        private IOwinContext _context;

        protected IOwinRequest Request => _context.Request;
        protected TOptions Options { get; private set; }

        internal async Task Initialize(TOptions options, IOwinContext context)
        {
            Options = options;
            _context = context;
            var ticket = await AuthenticateCoreAsync();
            if (ticket?.Identity != null)
            {
                // Replaces the user with a principal of this identity alone.
                // Microsoft.Owin.Security adds the identity to the existing principal, and
                // authenticates this way only in active authentication mode.
                context.Request.User = new ClaimsPrincipal(ticket.Identity);
            }
        }

        protected abstract Task<AuthenticationTicket> AuthenticateCoreAsync();
    }
}
