/*
 * Nested classes group the integer constants by role: LogonType and LogonProvider values fit the
 * int arguments of LogOnUser, and Win32Error values are compared with the int LastWin32Error.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// Values of the Windows LogonUser call and the errors it reports.
    /// </summary>
    public static class NativeFunctions
    {
        public static class LogonType
        {
            public const int LOGON32_LOGON_INTERACTIVE = 2;
        }

        public static class LogonProvider
        {
            public const int LOGON32_PROVIDER_DEFAULT = 0;
        }

        public static class Win32Error
        {
            /// <summary>
            /// Zero means the last call reported no error.
            /// </summary>
            public const int ERROR_SUCCESS = 0;
            public const int ERROR_LOGON_FAILURE = 1326;
            public const int ERROR_PASSWORD_EXPIRED = 1330;
            public const int ERROR_ACCOUNT_DISABLED = 1331;
            public const int ERROR_NO_LOGON_SERVERS = 1311;
            public const int ERROR_ACCOUNT_LOCKED_OUT = 1909;
        }
    }
}
