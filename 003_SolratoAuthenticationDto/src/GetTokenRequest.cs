/*
 * Holds a user name, password and requested minimum token lifetime, with no validation.
 */
using System;

namespace Solrato.Authentication.Dto
{
    public sealed class GetTokenRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public TimeSpan RequestedMinimumLifetime { get; set; }
    }
}
