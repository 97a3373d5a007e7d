using System;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// The Windows sign-in calls, behind an interface so they can be replaced.
    /// </summary>
    public interface INativeFunctionsWrapper
    {
        LogOnUserResult LogOnUser(string lpszUserName, string lpszDomain, string lpszPassword, int dwLogOnType, int dwLogOnProvider);

        bool CloseHandle(IntPtr handle);

        int LastWin32Error { get; }
    }
}
