/*
 * Thin instance wrapper over NativeMethods' LogonUser and CloseHandle, returning the logon output
 * as a LogOnUserResult.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    using System;
    using System.Runtime.InteropServices;

    public class NativeFunctionsWrapper : INativeFunctionsWrapper
    {
        public LogOnUserResult LogOnUser(string lpszUserName, string lpszDomain, string lpszPassword, int dwLogOnType, int dwLogOnProvider)
        {
            var isOk = NativeMethods.LogonUser(lpszUserName, lpszDomain, lpszPassword, dwLogOnType, dwLogOnProvider, out var phToken);
            return new LogOnUserResult(isOk, phToken);
        }

        public bool CloseHandle(IntPtr handle)
        {
            return NativeMethods.CloseHandle(handle);
        }

        /// <summary>
        /// Marshal.GetLastWin32Error gives the code saved by the latest platform-invoke call marked
        /// SetLastError, so read it right after a failed LogOnUser.
        /// </summary>
        public int LastWin32Error => Marshal.GetLastWin32Error();
    }
}
