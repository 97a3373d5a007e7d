/*
 * Immutable pair of a logon call's success flag and the token handle it produced, as created by
 * NativeFunctionsWrapper.LogOnUser.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    public class LogOnUserResult
    {
        public bool IsOk { get; }

        public SafeTokenHandle PhToken { get; }

        public LogOnUserResult(bool isOk, SafeTokenHandle phToken)
        {
            IsOk = isOk;
            PhToken = phToken;
        }
    }
}
