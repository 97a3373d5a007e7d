/*
 * Builds database logon exceptions with fixed message texts. Each public factory looks up a
 * headline text for a message key through the ToMessage extension, adds a newline and detail text,
 * and passes the result to a private constructor. The access-denied and connection-failed
 * factories keep the underlying exception as InnerException. Two factories take the user name from
 * Thread.CurrentPrincipal rather than from a parameter.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    internal static class DatabaseLogonExceptionMessageKeyExtensions
    {

        internal static string ToMessage(this DatabaseLogOnExceptionMessageKey databaseLogOnExceptionMessageKey)
        {
            // Maps each known key to its English headline text.
            switch (databaseLogOnExceptionMessageKey)
            {
            case DatabaseLogOnExceptionMessageKey.SolratoUserNotFound:
                return "Logon failed. Solrato user not found.";
            case DatabaseLogOnExceptionMessageKey.CheckUserFailedDueToNetworkError:
                return "Logon failed due to a network problem.";
            case DatabaseLogOnExceptionMessageKey.DatabaseConnectionFailed:
                return "Database connection failed.";
            case DatabaseLogOnExceptionMessageKey.DatabaseAccessNotAllowed:
                return "Database access not allowed.";
            default:
                // An unmapped key falls back to its enum member name, so a new key still yields
                // some message.
                return databaseLogOnExceptionMessageKey.ToString();
            }
        }
    }
    public sealed class SecurityManagementDatabaseLogOnException : SecurityManagementException
    {
        /// <summary>
        /// The constructors are private, so instances come only from the factories and always carry
        /// a key-based message.
        /// </summary>
        private SecurityManagementDatabaseLogOnException(string message) : base(message)
        {
        }

        public static SecurityManagementDatabaseLogOnException CreateSolratoUserNotFoundException(string userName)
        {
            // Produces the not-found headline, a newline, then "User: " followed by the name, a
            // period and a trailing space.
            return new SecurityManagementDatabaseLogOnException(
                DatabaseLogonExceptionMessageKeyExtensions.ToMessage(DatabaseLogOnExceptionMessageKey.SolratoUserNotFound) + Environment.NewLine +
                string.Format(System.Globalization.CultureInfo.CurrentCulture, "User: {0}. ", userName));
        }
        public static SecurityManagementDatabaseLogOnException CreateNetworkErrorException()
        {
            return new SecurityManagementDatabaseLogOnException(
                DatabaseLogonExceptionMessageKeyExtensions.ToMessage(DatabaseLogOnExceptionMessageKey.CheckUserFailedDueToNetworkError) + Environment.NewLine +
                string.Format(System.Globalization.CultureInfo.CurrentCulture, "Login failed for user:{0}{1}User verification failed due to a network problem.{1}Please check your network connection.", System.Threading.Thread.CurrentPrincipal.Identity.Name, Environment.NewLine));
        }

        public static SecurityManagementDatabaseLogOnException CreateAccessNotAllowedException(Exception originalException)
        {
            // The original exception becomes InnerException, so its details survive beneath the
            // generic access-denied text.
            return new SecurityManagementDatabaseLogOnException(
                DatabaseLogonExceptionMessageKeyExtensions.ToMessage(DatabaseLogOnExceptionMessageKey.DatabaseAccessNotAllowed) + Environment.NewLine +
                string.Format(System.Globalization.CultureInfo.CurrentCulture, "User {0} is not allowed to access the database.", System.Threading.Thread.CurrentPrincipal.Identity.Name), originalException);
        }

        public static SecurityManagementDatabaseLogOnException CreateConnectionFailedException(Exception originalException)
        {
            // Only the fixed headline is used as the message; all details stay in the inner
            // exception.
            return new SecurityManagementDatabaseLogOnException(
                DatabaseLogonExceptionMessageKeyExtensions.ToMessage(DatabaseLogOnExceptionMessageKey.DatabaseConnectionFailed), originalException);
        }

        private SecurityManagementDatabaseLogOnException(string message, Exception originalException) : base(
            message, originalException)
        {
        }
    }
}
