/*
 * P/Invoke declarations for Windows user logon and closing handles.
 */
using System;
using System.Runtime.InteropServices;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// Windows sign-in functions of advapi32 and kernel32.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code after a false return;
        /// Unicode marshals the strings as UTF-16.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out SafeTokenHandle phToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }
}
