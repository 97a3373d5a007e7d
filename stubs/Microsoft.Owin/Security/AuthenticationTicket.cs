// Small stand-in for the unserved Microsoft.Owin.Security library: options, ticket and properties of an authentication.
using System;
using System.Security.Claims;

namespace Microsoft.Owin.Security
{
    public abstract class AuthenticationOptions
    {
        protected AuthenticationOptions(string authenticationType)
        {
            AuthenticationType = authenticationType;
        }

        public string AuthenticationType { get; set; }
    }

    public class AuthenticationProperties
    {
        /// <summary>
        /// These are plain properties here. Microsoft.Owin.Security keeps them in the properties'
        /// Dictionary.
        /// </summary>
        public bool IsPersistent { get; set; }
        public DateTimeOffset? ExpiresUtc { get; set; }
    }

    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
        }

        public ClaimsIdentity Identity { get; }
        public AuthenticationProperties Properties { get; }
    }
}
