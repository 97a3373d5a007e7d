/*
 * Tests role flags and permissions, the match between GxP roles and licences, credential handling,
 * connection-string building, the stored connection list, and registration of the running software
 * version. Role tests build a SessionUser or SecurityHandler from role names and read its flags.
 * Credential tests turn plain strings into SecureString-backed UserCredentials and check how they
 * reach connection strings and logons. The connections-file test writes a temporary file and
 * reloads it to see what persisted. The version test counts rows in FakeSecurityManagementService.
 */
using System;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Obfuscation;
using Solrato.Platform20.Common.Versioning;
using Xunit;

namespace Solrato.Tests.SecurityManagement
{
    public class RoleTests
    {
        /// <summary>
        /// Read-only alone is read-only, but adding a create role is not. A single GxP user role is
        /// GxP-only, while administrator plus developer is not. HasGxPRole is expected whenever any
        /// role name contains GxP.
        /// </summary>
        [Theory]
        [InlineData("SolratoUsersReadOnly", true, false)]
        [InlineData("SolratoUsersReadOnly,SolratoUsersCreate", false, false)]
        [InlineData("SolratoGxPuser", false, true)]
        [InlineData("SolratoGxPadministrator,SolratoGxPdeveloper", false, false)]
        public void SessionUser_RoleRules(string roles, bool readOnly, bool gxpUserOrAdministratorOnly)
        {
            var user = new SessionUser("DOM\\bob", "Bob", roles.Split(','));

            Assert.Equal(readOnly, user.IsReadOnlyUser);
            Assert.Equal(gxpUserOrAdministratorOnly, user.IsGxpUserOrAdministratorOnly);
            Assert.Equal(roles.Contains("GxP"), user.HasGxPRole);
        }

        /// <summary>
        /// Each role grants its own right and those below it: delete gives all three,
        /// move-and-rename two, create one, and a GxP user role none.
        /// </summary>
        [Theory]
        [InlineData("SolratoUsersCreateMoveRenameDelete", true, true, true)]
        [InlineData("SolratoUsersCreateMoveRename", true, true, false)]
        [InlineData("SolratoUsersCreate", true, false, false)]
        [InlineData("SolratoGxPuser", false, false, false)]
        public void Permissions_FollowTheRoleHierarchy(string role, bool create, bool moveAndRename, bool delete)
        {
            // Only the roles argument is given, and the permissions are expected to follow from
            // it.
            var handler = new SecurityHandler(null, null, null, null, null, new[] { role }, null);

            var permissions = new SecurityHandlerUserPermissions(handler);

            Assert.Equal((create, moveAndRename, delete), (permissions.CanCreateItems, permissions.CanMoveAndRenameItems, permissions.CanDeleteItems));
        }

        /// <summary>
        /// A null error means no exception is expected. The two message rows are the mismatches: a
        /// GxP role without the GxP licence, and the GxP licence without a GxP role.
        /// </summary>
        [Theory]
        [InlineData("SolratoGxPuser", true, null)]
        [InlineData("SolratoUsersCreate", false, null)]
        [InlineData("SolratoGxPuser", false, "The user must have a GxP license in order to start the software.")]
        [InlineData("SolratoUsersCreate", true, "The user must have a GxP role in order to start the software with a GxP extension.")]
        public void GxpRolesAndGxpLicence_MustMatch(string role, bool gxpLicence, string error)
        {
            var user = new SessionUser("DOM\\bob", "Bob", new[] { role });
            var licences = new LicenseSessionInfo("localhost", gxpLicence ? new[] { SolratoLicense.Base, SolratoLicense.GxP } : new[] { SolratoLicense.Base });

            var ex = Record.Exception(() => SecurityHandler.AssertLicensesAndRolesMatch(user, licences));

            // Casting to the GxP exception type yields null when nothing is thrown, which matches
            // the null rows.
            Assert.Equal(error, (ex as SecurityManagementGxpClaimsAndLicenseException)?.Message);
        }
    }

    public class CredentialTests
    {
        private static UserCredentials Credentials(string user, string password) =>
            new UserCredentials(user, SecureStringTranslator.StringToSecureString(password));

        [Fact]
        public void SqlAuthentication_PutsTheCredentialsIntoTheConnectionString()
        {
            var settings = new DatabaseConnectionSettings("Lab", "127.0.0.1", "Solrato", DatabaseConnectionSettings.SqlClientProvider, DatabaseAuthenticationType.SqlAuthentication);

            // A quote inside a value is doubled within the quoted value, so pa'ss becomes 'pa''ss'
            // and cannot end the value early.
            var css = settings.BuildConnectionStringSettingsWithCredentials(Credentials("o'neil", "pa'ss"));

            Assert.StartsWith("User id='o''neil';Password='pa''ss';Data Source=127.0.0.1;Initial Catalog=Solrato;Integrated Security=false;", css.ConnectionString);
            Assert.Equal("Lab", css.Name);
            // Under SQL authentication, InvalidCredentials are refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => settings.BuildConnectionStringSettingsWithCredentials(UserCredentials.InvalidCredentials));
        }

        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData("127.0.0.1;Integrated Security=false", false)]
        public void WindowsAuthentication_IgnoresCredentials_AndRefusesInjectedSettings(string server, bool valid)
        {
            var settings = new DatabaseConnectionSettings("Lab", server, "Solrato", DatabaseConnectionSettings.SqlClientProvider, DatabaseAuthenticationType.WindowsAuthentication);

            if (valid)
            {
                // With Windows authentication the credentials are not used, so the result equals
                // the stored connection string.
                Assert.Equal(settings.ConnectionString, settings.BuildConnectionStringSettingsWithCredentials(Credentials("bob", "secret")).ConnectionString);
            }
            else
            {
                // A server value that carries its own setting after a semicolon is expected to be
                // refused.
                Assert.Throws<InvalidOperationException>(() => settings.BuildConnectionStringSettingsWithCredentials(Credentials("bob", "secret")));
            }
        }

        [Theory]
        [InlineData("bob", "", false)]
        [InlineData("", "secret", false)]
        [InlineData("bob", "secret", true)]
        public void Credentials_NeedUserNameAndPassword(string user, string password, bool possiblyValid)
        {
            // An empty user name or an empty password is enough to make the credentials not
            // possibly valid.
            Assert.Equal(possiblyValid, Credentials(user, password).IsPossiblyValid);
        }

        [Fact]
        public void Credentials_WithTheSameNameAndPassword_AreEqual()
        {
            // Each call creates separate SecureString instances, so equality and the hash code
            // must come from content.
            Assert.True(Credentials("bob", "secret") == Credentials("bob", "secret"));
            Assert.Equal(Credentials("bob", "secret").GetHashCode(), Credentials("bob", "secret").GetHashCode());
            Assert.True(Credentials("", "") == UserCredentials.InvalidCredentials);
            Assert.False(Credentials("bob", "secret") == Credentials("bob", "other"));
        }

        /// <summary>
        /// The logon fails without a handle and reports LastWin32Error 0, so the failure carries no
        /// error code.
        /// </summary>
        private sealed class FailingLogOnWithoutError : INativeFunctionsWrapper
        {
            public LogOnUserResult LogOnUser(string lpszUserName, string lpszDomain, string lpszPassword, int dwLogOnType, int dwLogOnProvider) => new LogOnUserResult(false, null);
            public bool CloseHandle(IntPtr handle) => true;
            public int LastWin32Error => 0;
        }

        [Fact]
        public void FailedLogOn_ThatReportsNoError_IsNotAccepted()
        {
            var accepted = false;
            // The refusal is reported through a WPF cursor reset, which a host without WPF cannot
            // load; only whether the logon is accepted matters here.
            Record.Exception(() => accepted = WindowsImpersonation.AuthenticateCurrentUser(SecureStringTranslator.StringToSecureString("wrong"), new FailingLogOnWithoutError(), null));

            // accepted stays false if the call throws before returning, so only a returned true
            // fails the test.
            Assert.False(accepted);
        }

        [Fact]
        public void StripDomainMap_UsesTheNameWithoutDomain()
        {
            // The domain before the backslash is dropped and the password passes through
            // unchanged.
            var mapped = new StripDomainCredentialsMap().GetMapping(Credentials("DOM\\bob", "secret"));

            Assert.Equal("bob", mapped.UserName);
            Assert.Equal("secret", mapped.CleartextPassword);
        }

        [Fact]
        public void Obfuscator_HidesQuotedPasswords()
        {
            // The password contains a semicolon and a doubled quote, so the whole quoted value
            // must be replaced without cutting it at the semicolon, and the following Data Source
            // part must be kept.
            var obfuscated = ConnectionStringObfuscator.ObfuscatePasswordInConnectionString("User id=bob;Password='a;''b';Data Source=127.0.0.1");

            Assert.DoesNotContain("a;", obfuscated);
            Assert.Contains(ConnectionStringObfuscator.PasswordObfuscationString, obfuscated);
            Assert.EndsWith(";Data Source=127.0.0.1", obfuscated);
        }

        [Fact]
        public void ConnectionsFile_KeepsConnectionsByAlias()
        {
            // A unique temporary name keeps runs apart, and the finally block deletes the file
            // even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-connections.config");
            File.WriteAllText(path, "<connectionStrings><add name=\"Old\" connectionString=\"Data Source=127.0.0.1;Initial Catalog=Old;Integrated Security=true;\" /></connectionStrings>");
            try
            {
                var handler = new ConnectionsConfigFileHandler(path);
                var lab = new DatabaseConnectionSettings("Lab", "127.0.0.1", "Solrato", DatabaseConnectionSettings.SqlClientProvider, DatabaseAuthenticationType.SqlAuthentication);
                handler.AddOrUpdate(lab);
                handler.Remove("Old");

                // A second handler reads the file, so the assertions pass only if AddOrUpdate and
                // Remove wrote their changes to it.
                var reloaded = new ConnectionsConfigFileHandler(path);

                Assert.Equal(new[] { "Lab" }, reloaded.AllSettings.Select(s => s.Alias));
                Assert.Equal(DatabaseAuthenticationType.SqlAuthentication, reloaded.GetSetting("Lab").AuthenticationType);
                Assert.Equal(lab.ConnectionString, reloaded.GetSetting("Lab").ConnectionString);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class SoftwareVersionTests
    {
        [Fact]
        public void SoftwareVersion_IsRegisteredOnce()
        {
            var service = new FakeSecurityManagementService(2, 1, 0);
            // The four numbers become Version1 to Version4 of the stored row.
            var running = new SoftwareVersion("Solrato Insight", new VersionNumberWithBuild(3, 1, 2, 77));

            var first = SecurityHandler.GetOrInsertSoftwareVersion(service, running);
            // The second call must find the row from the first call instead of inserting again, so
            // both return the same VersionId.
            var second = SecurityHandler.GetOrInsertSoftwareVersion(service, running);

            var row = Assert.Single(service.Versions);
            Assert.Equal((3, 1, 2, 77), (row.Version1, row.Version2, row.Version3, row.Version4));
            Assert.NotEqual(Guid.Empty, first.VersionId);
            Assert.Equal(first.VersionId, second.VersionId);
        }
    }
}
