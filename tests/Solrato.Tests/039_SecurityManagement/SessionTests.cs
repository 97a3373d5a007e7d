/*
 * Tests how a session starts: licence checkout through LicenseSubsystem and
 * CheckOnlySomeLicenseSystem, the database connection and connection strings through
 * DatabaseSubsystem, and opening an item through Navigator. Licence tests either use the default
 * source or inject RecordingSource, which grants each checkout request and writes what was asked
 * for into a list it shares with the test. The database tests either connect to a port with a
 * one-second timeout or only build connection strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.SecurityManagement
{
    public class SessionTests
    {
        private static LicenseConfiguration Licences(params SolratoLicense[] licenses) => new LicenseConfiguration("localhost", licenses);

        [Fact]
        public void LicenceServerSource_RefusesTheSession()
        {
            // With the default source, the checkout for localhost is expected to fail, and the
            // error renders as a connection failure.
            var result = new LicenseSubsystem().TryConnectAndCheckOutLicenses(Licences(SolratoLicense.DataIntegration));

            Assert.True(result.IsError);
            Assert.Equal("Failed to connect to the specified server.", result.Error.CreateErrorMessage("localhost"));
        }

        [Fact]
        public void CheckOnlySome_ChecksTheListedLicences_AndReportsAllConfigured()
        {
            var requested = new List<SolratoLicense>();
            // The factory receives the server name and returns a source that writes into
            // requested, so the test sees each licence the subsystem asks for.
            var inner = new LicenseSubsystem(server => new RecordingSource(server, requested));

            // Both licences are configured but only DataIntegration is listed. GxP must not be
            // requested, yet it must still appear in the session info.
            var result = new CheckOnlySomeLicenseSystem(new[] { SolratoLicense.DataIntegration }, inner)
                .TryConnectAndCheckOutLicenses(Licences(SolratoLicense.DataIntegration, SolratoLicense.GxP));

            Assert.False(result.IsError);
            Assert.Contains(SolratoLicense.DataIntegration, requested);
            Assert.DoesNotContain(SolratoLicense.GxP, requested);
            Assert.True(result.Result.SessionInfo.HasLicense(SolratoLicense.GxP));
        }

        [Fact]
        public void DatabaseConnection_WithoutSqlServer_EndsInAFailedResult()
        {
            var database = new DatabaseSubsystem(new IdentityCredentialsMap(), new ConstantRolesProvider(new[] { Role.SolratoUserCreate }),
                new NoValidationDatabaseValidator(new VersionNumber(2, 1, 0)));
            var settings = new DatabaseConnectionSettings("Lab", "127.0.0.1,1", "Solrato", DatabaseConnectionSettings.SqlClientProvider,
                "Integrated Security=true;Connect Timeout=1;", DatabaseAuthenticationType.WindowsAuthentication);
            var client = new ClientVersion(new VersionNumberWithBuild(3, 1, 0, 77), new VersionNumber(2, 1, 0), ClientType.Control, false);

            var result = database.TryConnectToDatabase(client, settings, SecurityHandler.CredentialsOfCurrentUser());

            // The failure is returned rather than thrown: the result carries the captured
            // exception and no user.
            Assert.False(result.IsSuccess);
            Assert.NotNull(result.Exception.SourceException);
            Assert.Null(result.User);
        }

        [Theory]
        [InlineData(DatabaseAuthenticationType.SqlAuthentication, "User id='bob';")]
        [InlineData(DatabaseAuthenticationType.WindowsAuthentication, "Data Source=")]
        public void OnlySqlAuthentication_MapsTheSignInCredentials(DatabaseAuthenticationType authentication, string start)
        {
            // The domain-stripping map shortens the user name for SQL authentication. Windows
            // authentication leaves credentials out, so the string starts with Data Source=.
            var database = new DatabaseSubsystem(new StripDomainCredentialsMap(), new ConstantRolesProvider(new string[0]), new NoValidationDatabaseValidator());
            var settings = new DatabaseConnectionSettings("Lab", "127.0.0.1", "Solrato", DatabaseConnectionSettings.SqlClientProvider, authentication);

            var css = database.GetConnectionStringSettings(settings, new UserCredentials("DOM\\bob", Solrato.Platform20.Common.Formatting.SecureStringTranslator.StringToSecureString("secret")));

            Assert.StartsWith(start, css.ConnectionString);
        }

        [Fact]
        public void Navigator_OpensTheItemInThisApplication()
        {
            // Navigator is built with null, and the test uses only its OpenFolderItem event.
            var navigator = new Navigator(null);
            NavigationItemEventArgs opened = null;
            // If the event is not raised, opened stays null and the assertion throws.
            navigator.OpenFolderItem += (sender, e) => opened = (NavigationItemEventArgs)e;
            var id = Guid.NewGuid();

            // 4 is the item version, which must reach the event unchanged.
            navigator.Open(NavigationTarget.Run, id, 4);

            Assert.Equal((NavigationTarget.Run, id, 4), (opened.ItemType, opened.ItemId, opened.ItemVersion));
        }

        // Records which licences a session asks for; every licence has a free seat.
        private sealed class RecordingSource : ILicenseSource
        {
            private readonly List<SolratoLicense> _requested;

            public RecordingSource(string serverName, List<SolratoLicense> requested)
            {
                ServerName = serverName;
                _requested = requested;
            }

            /// <summary>
            /// The shared list also holds licences that were only queried through
            /// GetLicenseUsageInfo.
            /// </summary>
            public IEnumerable<SolratoLicense> CheckedOutLicenses => _requested;
            public string ServerName { get; }
            public bool IsAllowedToEditLicenseSettings => false;
            public bool CheckOutLicenses(ICollection<SolratoLicense> licenses)
            {
                // Every checkout succeeds and is recorded.
                _requested.AddRange(licenses);
                return true;
            }

            public void CheckInLicenses(IEnumerable<SolratoLicense> claimed) { }
            public bool ConnectedToServer() => true;
            public LicenseUsageInfo GetLicenseUsageInfo(SolratoLicense license)
            {
                // Usage queries are recorded too, so the test's DoesNotContain on GxP also rules
                // out a usage lookup for it.
                _requested.Add(license);
                return new LicenseUsageInfo(license, 1, 0);
            }

            public IEnumerable<string> GetCurrentUsersOfLicense(SolratoLicense license) => Enumerable.Empty<string>();
            public IEnumerable<string> GetCurrentHostsOfLicense(SolratoLicense license) => Enumerable.Empty<string>();
            public void Dispose() { }
        }
    }
}
