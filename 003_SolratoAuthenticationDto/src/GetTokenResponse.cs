/*
 * Carries whether credentials were accepted, plus the issued token and its expiry time.
 */
using System;

namespace Solrato.Authentication.Dto
{
    public sealed class GetTokenResponse
    {
        public bool CredentialsWereAccepted { get; set; }
        public string Token { get; set; }
        public DateTimeOffset ExpiryTime { get; set; }
    }
}
