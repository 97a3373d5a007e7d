/*
 * Keys for messages when the client or database schema version is refused.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    public enum VersionValidationExceptionMessageKey
    {
        NotValidDatabaseSchemaVersion,
        ClientVersionNotValid,
        InvalidClientVersionNoUpgrade
    }
}
