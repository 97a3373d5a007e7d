/*
 * Creates Windows authentication failure exceptions and defines SecurityManagementException, the
 * abstract base of the exception types in this namespace. Each public factory passes a user name
 * and a failure key to BuildMessage, which prefixes the key's headline with a line naming the
 * user. The unhandled-code factory also appends the numeric error code.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    internal static class SecurityManagementAuthenticationExceptionMessageKeyExtensions
    {
        internal static string ToMessage(this AuthenticationExceptionMessageKey authenticationExceptionMessageKey)
        {
            // Maps each failure key to its English text; the network case spans two lines.
            switch (authenticationExceptionMessageKey)
            {
            case AuthenticationExceptionMessageKey.UnknownUserNameOrBadPassword:
                return "Unknown user name or invalid password.";
            case AuthenticationExceptionMessageKey.BadPassword:
                return "Invalid password.";
            case AuthenticationExceptionMessageKey.PasswordHasExpired:
                return "Password has expired.";
            case AuthenticationExceptionMessageKey.CheckUserFailedDueToNetworkError:
                return "Windows user authentication failed due to a network problem." + Environment.NewLine +
                       "Please check your network connection.";
            case AuthenticationExceptionMessageKey.AccountDisabled:
                return "Account has been disabled.";
            case AuthenticationExceptionMessageKey.AccountLocked:
                return "Account has been locked.";
            case AuthenticationExceptionMessageKey.UnhandledLogOnErrorCode:
                return "Unhandled error code";
            default:
                // An unmapped key falls back to its enum member name.
                return authenticationExceptionMessageKey.ToString();
            }
        }
    }

    public sealed class SecurityManagementWindowsAuthenticationException : SecurityManagementException
    {
        public static SecurityManagementWindowsAuthenticationException CreateUnknownUserNameOrBadPasswordException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.UnknownUserNameOrBadPassword));
        }

        public static SecurityManagementWindowsAuthenticationException CreateBadPasswordException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.BadPassword));
        }

        public static SecurityManagementWindowsAuthenticationException CreateAccountDisabledException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.AccountDisabled));
        }

        public static SecurityManagementWindowsAuthenticationException CreateAccountLockedException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.AccountLocked));
        }

        public static SecurityManagementWindowsAuthenticationException CreatePasswordHasExpiredException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.PasswordHasExpired));
        }

        public static SecurityManagementWindowsAuthenticationException CreateNetworkErrorException(string userName)
        {
            return new SecurityManagementWindowsAuthenticationException(BuildMessage(userName, AuthenticationExceptionMessageKey.CheckUserFailedDueToNetworkError));
        }

        public static SecurityManagementWindowsAuthenticationException CreateUnhandledLogOnErrorCodeException(string userName, int errorCode)
        {
            // For user "u1" and code 42, the message is "Authentication failure for user: u1", a
            // newline, then "Unhandled error code: 42". The code is formatted invariantly.
            return new SecurityManagementWindowsAuthenticationException(
                FormattableString.Invariant($"{BuildMessage(userName, AuthenticationExceptionMessageKey.UnhandledLogOnErrorCode)}: {errorCode}"));
        }

        /// <summary>
        /// The constructor is private, so every instance is built through a factory and carries a
        /// BuildMessage-shaped text.
        /// </summary>
        private SecurityManagementWindowsAuthenticationException(string message) : base(message)
        {
        }

        /// <summary>
        /// The format takes only strings, so the current culture does not change the result.
        /// </summary>
        private static string BuildMessage(string userName, AuthenticationExceptionMessageKey authenticationExceptionMessageKey)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Authentication failure for user: {0}{1}{2}",
                userName, Environment.NewLine, authenticationExceptionMessageKey.ToMessage());
        }
    }

    /// <summary>
    /// Being abstract with protected constructors, this base class can only be instantiated through
    /// a derived type. Callers can catch this one type for every security management failure.
    /// </summary>
    public abstract class SecurityManagementException : Exception
    {
        protected SecurityManagementException(string message) : base(message)
        {
        }

        protected SecurityManagementException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
