/*
 * Carries the outcome of an authentication attempt: it succeeds exactly when no exception is
 * stored.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public class AuthenticationResult
    {
        /// <summary>
        /// Builds a new instance on each read, with a null Error, so IsSuccess is true.
        /// </summary>
        public static AuthenticationResult Success => new AuthenticationResult(null);

        // https://docs.microsoft.com/en-us/dotnet/standard/design-guidelines/exceptions-and-performance
        public Exception Error { get; }

        public bool IsSuccess => Error == null;

        public AuthenticationResult(Exception error)
        {
            Error = error;
        }
    }
}
