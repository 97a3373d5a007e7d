/*
 * Creates version validation exceptions. Each factory pairs a message key with caller-supplied
 * detail text. The private constructor looks up the key's headline through ToMessage and joins it
 * to the detail with a newline.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    internal static class VersionValidationExceptionMessageKeyExtensions
    {
        internal static string ToMessage(this VersionValidationExceptionMessageKey versionValidationExceptionMessageKey)
        {
            // Maps each known key to its English headline text.
            switch (versionValidationExceptionMessageKey)
            {
            case VersionValidationExceptionMessageKey.NotValidDatabaseSchemaVersion:
                return "Database version not valid.";
            case VersionValidationExceptionMessageKey.ClientVersionNotValid:
                return "Unable to connect to the database because it has been updated to a newer version.";
            case VersionValidationExceptionMessageKey.InvalidClientVersionNoUpgrade:
                return "Software version not valid for the database.";
            default:
                // An unmapped key falls back to its enum member name.
                return versionValidationExceptionMessageKey.ToString();
            }
        }
    }

    public sealed class SecurityManagementVersionValidationException : SecurityManagementException
    {
        public static SecurityManagementVersionValidationException CreateClientVersionNotValidException(string message)
        {
            return new SecurityManagementVersionValidationException(
                VersionValidationExceptionMessageKey.ClientVersionNotValid, message);
        }

        public static SecurityManagementVersionValidationException CreateNewerDatabaseVersionException(string message)
        {
            // A newer database uses the same key, and so the same headline, as an invalid client
            // version; only the caller's detail text differs.
            return CreateClientVersionNotValidException(message);
        }

        public static SecurityManagementVersionValidationException CreateInvalidClientVersionNoUpgradeException(string message)
        {
            return new SecurityManagementVersionValidationException(
                VersionValidationExceptionMessageKey.InvalidClientVersionNoUpgrade, message);
        }

        public static SecurityManagementVersionValidationException CreateNotValidDatabaseSchemaVersionException(string message)
        {
            return new SecurityManagementVersionValidationException(
                VersionValidationExceptionMessageKey.NotValidDatabaseSchemaVersion, message);
        }

        /// <summary>
        /// For the schema key and detail "x", the message is "Database version not valid.", a
        /// newline, then "x".
        /// </summary>
        private SecurityManagementVersionValidationException(VersionValidationExceptionMessageKey versionValidationExceptionMessageKey, string message)
            : base(versionValidationExceptionMessageKey.ToMessage() + Environment.NewLine + message)
        {
        }
    }
}
