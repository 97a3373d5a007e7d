using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Authentication;
using Solrato.Insight.Server.ApiPlugin;

namespace Solrato.Insight.Server.HttpPlugin.Authentication
{
    public sealed class WindowsAdCredentialsValidator : ICredentialsValidator
    {
        /// <summary>
        /// Counter shared by concurrent calls. Interlocked.Increment gives each attempt a distinct
        /// id, starting at 1.
        /// </summary>
        long _authenticationIdSource;

        [DllImport("advapi32.dll", SetLastError = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        static extern bool CloseHandle(IntPtr handle);

        public WindowsAdCredentialsValidator(ISolratoSecurity solratoSystem, ILogger logger)
        {
            SolratoSystem = solratoSystem ?? throw new ArgumentNullException(nameof(solratoSystem));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ISolratoSecurity SolratoSystem { get; }
        private ILogger Logger { get; }

        long GetAuthenticationId()
        {
            return Interlocked.Increment(ref _authenticationIdSource);
        }

        private void Log(long id, string message)
        {
            Logger.Log($"Authentication ({id}) - {message}", LogLevel.Debug);
        }
        
        public Task<CredentialValidationResult> AreValidCredentials(Credentials credentials)
        {
            var id = GetAuthenticationId();

            Log(id, "User " + credentials.UserName + " authenticating");
            var userName = GetUserName(credentials.UserName);
            var domain = GetDomain(credentials.UserName);

            // A domain equal to the machine name, compared exactly and case-sensitively, becomes
            // "." so the local account database is used, as it is for a name with no domain.
            if (domain == Environment.MachineName)
            {
                domain = ".";
            }

            // Logon type 3 is tried first and type 2 only if it fails; success with either is
            // enough.
            if (TryLogin(userName, domain, credentials.Password, 3) || TryLogin(userName, domain, credentials.Password, 2))
            {
                Log(id, "User " + credentials.UserName + " successfully authenticated, retrieving claims");
                // Roles are looked up with the original, unsplit user name and the password.
                var claims = MapRolesToClaims(SolratoSystem.GetRoles(credentials.UserName, credentials.Password));

                if (claims.Count <= 0)
                {
                    Log(id, "User " + credentials.UserName + " successfully authenticated but failed to retrieve claims");
                    return Task.FromResult(CredentialValidationResult.ValidationFailed);
                }

                Log(id, "User " + credentials.UserName + " successfully authenticated with claims [" + string.Join(", ", claims) + "]");
                return Task.FromResult(new CredentialValidationResult(true, claims));
            }

            Log(id, "User " + credentials.UserName + " failed authentication");
            return Task.FromResult(CredentialValidationResult.ValidationFailed);
        }

        private static bool TryLogin(string userName, string domain, string password, int loginType)
        {
            IntPtr handle = IntPtr.Zero;
            // The logon token serves only as a yes or no answer, so its handle is closed at once
            // to avoid leaking it.
            if (LogonUser(userName, domain, password, loginType, 0, ref handle))
            {
                CloseHandle(handle);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// SolratoAPIClient grants assay and evaluation read, and SolratoAPIServerAdministrator
        /// grants observability. A user with both roles gets all three values, and any other role
        /// adds nothing. Example: roles [SolratoUsersReadOnly] give an empty list, which fails
        /// validation.
        /// </summary>
        private static List<string> MapRolesToClaims(IEnumerable<string> roles)
        {
            var claims = new List<string>();

            if (roles.Contains(SolratoRoles.SolratoApiClient))
            {
                claims.Add(ApiClaims.AssayManagementRead.Value);
                claims.Add(ApiClaims.EvaluationRead.Value);
            }

            if (roles.Contains(SolratoRoles.SolratoApiServerAdministrator))
            {
                claims.Add(ApiClaims.Observability.Value);
            }

            return claims;
        }

        /// <summary>
        /// Example: "CORP\alice" gives "CORP", and "alice" gives ".". Only the first backslash
        /// splits.
        /// </summary>
        private static string GetDomain(string userName)
        {
            var index = userName.IndexOf('\\');

            if (index < 0)
            {
                return ".";
            }

            return userName.Substring(0, index).Trim();
        }

        /// <summary>
        /// Example: "CORP\alice" and " alice " both give "alice".
        /// </summary>
        private static string GetUserName(string userName)
        {
            var index = userName.IndexOf('\\');

            if (index < 0)
            {
                return userName.Trim();
            }

            return userName.Substring(index + 1).Trim();
        }
    }
}
