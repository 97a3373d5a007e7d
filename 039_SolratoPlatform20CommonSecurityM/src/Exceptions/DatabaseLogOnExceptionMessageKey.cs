/*
 * Keys for the messages shown when a database sign-in fails, including connection and access
 * failures.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    public enum DatabaseLogOnExceptionMessageKey
    {
        SolratoUserNotFound,
        CheckUserFailedDueToNetworkError,
        DatabaseConnectionFailed,
        DatabaseAccessNotAllowed
    }
}
