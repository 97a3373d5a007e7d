/*
 * Authentication options that set the type WinADToken on identities the handler issues.
 */
using Microsoft.Owin.Security;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public class Opts : AuthenticationOptions
    {
        public Opts()
            : base("WinADToken")
        {
        }
    }
}
