using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Windows.Input;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// Provides wrapped Windows impersonation functions.
    /// </summary>
    /// <remarks>
    /// Logs a user in to a computer by using impersonation and a local computer account.
    /// </remarks>
    public static class WindowsImpersonation
    {
        /// <summary>
        /// Holds the token from the last successful logon.
        /// </summary>
        private static SafeTokenHandle _handle;

        /// <summary>
        /// Runs an action in a context with specific user credentials.
        /// </summary>
        /// <typeparam name="T">The action return type.</typeparam>
        /// <param name="action">The action that will be executed with specific user credentials.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="nativeFunctionsWrapper">Required for thread safety.</param>
        /// <returns>The return type of the action.</returns>
        public static T RunImpersonated<T>(Func<T> action, UserCredentials userCredentials, INativeFunctionsWrapper nativeFunctionsWrapper)
        {
            return RunImpersonated(action, userCredentials, nativeFunctionsWrapper, null);
        }

        /// <summary>
        /// Runs an action in a context with specific user credentials.
        /// </summary>
        /// <typeparam name="T">The action return type.</typeparam>
        /// <param name="action">The action that will be executed with specific user credentials.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="nativeFunctionsWrapper">Required for thread safety.</param>
        /// <param name="dialogService">Used for showing error messages to a user.</param>
        /// <returns>The return type of the action.</returns>
        public static T RunImpersonated<T>(Func<T> action, UserCredentials userCredentials, INativeFunctionsWrapper nativeFunctionsWrapper, IDialogService dialogService)
        {
            var indexOfBackSlash = userCredentials.UserName.IndexOf('\\');
            var domainName = indexOfBackSlash < 0 ? "." : userCredentials.UserName.Substring(0, indexOfBackSlash);
            var userName = indexOfBackSlash < 0 ? userCredentials.UserName : userCredentials.UserName.Substring(indexOfBackSlash + 1);
            return RunImpersonated(action, domainName, userName, userCredentials.Password, nativeFunctionsWrapper, dialogService);
        }

        /// <summary>
        /// Runs an action in a context with specific user credentials.
        /// </summary>
        /// <typeparam name="T">The action return type.</typeparam>
        /// <param name="action">The action that will be executed with specific user credantials.</param>
        /// <param name="domainName">The user domain name</param>
        /// <param name="userName">The userName (not fully qualified).</param>
        /// <param name="password">The user's password.</param>
        /// <param name="nativeFunctionsWrapper">Required for thread safety.</param>
        /// <param name="dialogService">Used for showing error messages to a user.</param>
        /// <returns>The result from running the action.</returns>
        public static T RunImpersonated<T>(Func<T> action, string domainName, string userName, SecureString password, INativeFunctionsWrapper nativeFunctionsWrapper, IDialogService dialogService)
        {
            return RunImpersonated(_ => action(), domainName, userName, password, nativeFunctionsWrapper, dialogService);
        }

        /// <summary>
        /// Runs an action in a context with specific user credentials.
        /// </summary>
        /// <typeparam name="T">The action return type.</typeparam>
        /// <param name="action">The action that will be executed with specific user credantials.</param>
        /// <param name="domainName">The user domain name</param>
        /// <param name="userName">The userName (not fully qualified).</param>
        /// <param name="password">The user's password.</param>
        /// <param name="nativeFunctionsWrapper">Will be used for thred safety locking.</param>
        /// <param name="dialogService">For displaying a error messages</param>
        /// <returns>The result from running the action, or the default value if the Windows logon fails.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.SafeHandle.DangerousGetHandle",
            Justification = "Added safe refence handling with DangerousAddRef and DangerousRelease")]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static T RunImpersonated<T>(Func<WindowsIdentity, T> action, string domainName, string userName, SecureString password, INativeFunctionsWrapper nativeFunctionsWrapper, IDialogService dialogService)
        {
            // Both checks reject empty strings as well as null, yet report an
            // ArgumentNullException in either case.
            if (string.IsNullOrEmpty(domainName))
            {
                throw new ArgumentNullException("domainName");
            }

            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }

            // Makes Thread.CurrentPrincipal a WindowsPrincipal, so code inside the action sees the
            // impersonated Windows identity.
            AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

            try
            {
                // Disposing the token closes it only after the impersonation context and
                // DangerousRelease have finished, because the using block encloses both.
                using (SafeTokenHandle safeTokenHandle = Logon(domainName, userName, password, false, nativeFunctionsWrapper))
                {
                    bool success = false;
                    try
                    {
                        // Need safe reference handling to avoid a race condition in WindowsIdentity
                        safeTokenHandle.DangerousAddRef(ref success);
                        // DangerousAddRef can leave success false without throwing; the raw handle
                        // must not be used then.
                        if (!success)
                        {
                            throw new InvalidOperationException();
                        }

                        WindowsIdentity windowsIdentity = new WindowsIdentity(safeTokenHandle.DangerousGetHandle());
                        // Disposing the impersonation context reverts the thread to its own
                        // identity even when the action throws.
                        using (windowsIdentity.Impersonate())
                        {
                            return action(windowsIdentity);
                        }
                    }
                    finally
                    {
                        // Runs only after the action and the revert have completed, so the handle
                        // stays valid for the whole time WindowsIdentity uses it.
                        safeTokenHandle.DangerousRelease();
                    }
                }
            }
            catch (SecurityManagementWindowsAuthenticationException e)
            {
                DisplayErrorDialog(dialogService, e);
            }

            // Reached only after a failed logon; for bool callers this means false, for reference
            // types null.
            return default(T);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.SafeHandle.DangerousGetHandle",
            Justification = "Added safe refence handling with DangerousAddRef and DangerousRelease")]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static bool AuthenticateUser(string domainName, string userName, SecureString password, INativeFunctionsWrapper nativeFunctionsWrapper)
        {
            return AuthenticateUser(domainName, userName, password, nativeFunctionsWrapper, null);
        }

        /// <summary>
        /// Verifies a user can be logged in to the user's computer by using impersonation and a local computer account.
        /// The user may still not be authenticated even if they can login.
        /// </summary>
        /// <param name="domainName">The user domain name</param>
        /// <param name="userName">The userName (not fully qualified).</param>
        /// <param name="password">The user's password.</param>
        /// <returns><value>True</value> if the user was successfully logged in, else <value>false</value>.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Runtime.InteropServices.SafeHandle.DangerousGetHandle",
            Justification = "Added safe refence handling with DangerousAddRef and DangerousRelease")]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static bool AuthenticateUser(string domainName, string userName, SecureString password, INativeFunctionsWrapper nativeFunctionsWrapper, IDialogService dialogService)
        {
            // The action always returns true, so the result only tells whether LogonUser
            // succeeded.
            return RunImpersonated(AttemptToGetWindowsUserDetails, domainName, userName, password, nativeFunctionsWrapper, dialogService);
        }

        public static bool AuthenticateCurrentUser(SecureString password, INativeFunctionsWrapper nativeFunctionsWrapper, IDialogService dialogService)
        {
            var domainName = Environment.UserDomainName;
            var userName = Environment.UserName;
            AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

            try
            {
                // The user name comes from the running session, so a logon failure can be reported
                // as a bad password rather than an unknown user.
                const bool knownUsername = true;
                using (Logon(domainName, userName, password, knownUsername, nativeFunctionsWrapper))
                {
                    // Logon throws on every failure path it knows, so reaching this line means the
                    // password was accepted; the token is closed at once.
                    return true; // We could not logon if unsuccessful
                }
            }
            catch (SecurityManagementWindowsAuthenticationException e)
            {
                DisplayErrorDialog(dialogService, e);
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "All exceptions that occur are considered as a failure.")]
        public static string GetFullNameFromWindowsAccount(string domainAndUserName)
        {
            const string oneBackSlashAsAString = @"\";

            // With no backslash, domain stays null and the lookup falls through to
            // ContextType.Domain.
            var domainNameOrMachineName = domainAndUserName.IndexOf(oneBackSlashAsAString, StringComparison.OrdinalIgnoreCase);
            var domain = domainNameOrMachineName < 0 ? null : domainAndUserName.Substring(0, domainNameOrMachineName);

            try
            {
                // A prefix that matches this computer's name is looked up in the local account
                // store; any other prefix, or none, goes to the domain.
                var contextType = domain?.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase) == true
                    ? ContextType.Machine
                    : ContextType.Domain;
                var context = new PrincipalContext(contextType);

                var samAccountName = domainNameOrMachineName < 0 ? domainAndUserName : domainAndUserName.Substring(domainNameOrMachineName + 1);

                var prinipal = new UserPrincipal(context)
                {
                    SamAccountName = samAccountName,
                };

                var searcher = new PrincipalSearcher(prinipal);

                var result = searcher.FindOne() as UserPrincipal;

                if (result == null)
                {
                    return null;
                }

                return GetFullNameFromUserPrincipal(result);
            }
            catch
            {
                return null;
            }
        }

        private static void DisplayErrorDialog(IDialogService dialogService, SecurityManagementWindowsAuthenticationException exception)
        {
            // Resets a wait cursor so the user can deal with the error dialog.
            Mouse.OverrideCursor = Cursors.Arrow;

            ExceptionManager.Instance.LogException(exception);

            // Without a dialog service the error is only logged.
            if (dialogService != null)
            {
                dialogService.ShowMessageBoxError(exception.Message);
            }
        }

        private static bool AttemptToGetWindowsUserDetails(WindowsIdentity winIdentity)
        {
            return true;
        }

        private static string GetFullNameFromUserPrincipal(UserPrincipal userPrincipal)
        {
            StringBuilder builder = new StringBuilder();

            // Only parts that are present are joined, with single spaces and no leading space; for
            // "Ann" and "Lee" with no middle name this gives "Ann Lee".
            if (userPrincipal.GivenName != null)
            {
                builder.Append(userPrincipal.GivenName);
            }

            if (userPrincipal.MiddleName != null)
            {
                if (builder.Length > 0)
                {
                    builder.Append(" ");
                }

                builder.Append(userPrincipal.MiddleName);
            }

            if (userPrincipal.Surname != null)
            {
                if (builder.Length > 0)
                {
                    builder.Append(" ");
                }

                builder.Append(userPrincipal.Surname);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Executes <see cref="INativeFunctionsWrapper"/>.<see cref="INativeFunctionsWrapper.LogOnUser"/>
        /// with the given <paramref name="username"/> and <paramref name="password"/>.
        /// </summary>
        /// <param name="domain">Windows domain to use.</param>
        /// <param name="username">Windows username to use.</param>
        /// <param name="password">Password to use.</param>
        /// <param name="knownUsername">True if the username is known to be correct - used to print better error messages,
        /// eg distguinshing wrong username and wrong password.</param>
        /// <param name="nativeFunctionsWrapper">Required for thread safety.</param>
        /// <returns>The <see cref="SafeTokenHandle"/> from <see cref="LogOnUserResult"/>.</returns>
        private static SafeTokenHandle Logon(string domain, string username, SecureString password, bool knownUsername, INativeFunctionsWrapper nativeFunctionsWrapper)
        {
            // The SecureString is turned into a plain managed string here to pass to the native
            // logon.
            var logOnUserResult = nativeFunctionsWrapper.LogOnUser(username, domain, SecureStringTranslator.SecureStringToString(password),
                NativeFunctions.LogonType.LOGON32_LOGON_INTERACTIVE, NativeFunctions.LogonProvider.LOGON32_PROVIDER_DEFAULT);
            if (logOnUserResult.IsOk)
            {
                _handle = logOnUserResult.PhToken;
                return _handle;
            }

            int lastWin32Error = nativeFunctionsWrapper.LastWin32Error;

            switch (lastWin32Error)
            {
                // LogonUser failed but reported no error; this is treated as a failed logon.
                case NativeFunctions.Win32Error.ERROR_SUCCESS:
                    throw SecurityManagementWindowsAuthenticationException.CreateUnhandledLogOnErrorCodeException(username, lastWin32Error);

                case NativeFunctions.Win32Error.ERROR_LOGON_FAILURE:
                    // ERROR_LOGON_FAILURE does not tell a wrong name from a wrong password, so the
                    // message depends on whether the name is known to be right.
                    if (knownUsername)
                        throw SecurityManagementWindowsAuthenticationException.CreateBadPasswordException(username);
                    else
                        throw SecurityManagementWindowsAuthenticationException.CreateUnknownUserNameOrBadPasswordException(username);

                case NativeFunctions.Win32Error.ERROR_ACCOUNT_DISABLED:
                    throw SecurityManagementWindowsAuthenticationException.CreateAccountDisabledException(username);

                case NativeFunctions.Win32Error.ERROR_ACCOUNT_LOCKED_OUT:
                    throw SecurityManagementWindowsAuthenticationException.CreateAccountLockedException(username);

                case NativeFunctions.Win32Error.ERROR_PASSWORD_EXPIRED:
                    throw SecurityManagementWindowsAuthenticationException.CreatePasswordHasExpiredException(username);

                case NativeFunctions.Win32Error.ERROR_NO_LOGON_SERVERS:
                    throw SecurityManagementWindowsAuthenticationException.CreateNetworkErrorException(username);

                default:
                    // This can happen if the NativeFucntions.Logon() undocummented behavior changes between OS versions.
                    throw SecurityManagementWindowsAuthenticationException.CreateUnhandledLogOnErrorCodeException(username, lastWin32Error);
            }
        }
    }
}
