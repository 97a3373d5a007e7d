/*
 * Keys for the messages shown when a user's sign-in fails, from bad credentials to account state.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public enum AuthenticationExceptionMessageKey
    {
        UnknownUserNameOrBadPassword,
        BadPassword,
        PasswordHasExpired,
        CheckUserFailedDueToNetworkError,
        AccountDisabled,
        AccountLocked,
        UnhandledLogOnErrorCode
    }
}
