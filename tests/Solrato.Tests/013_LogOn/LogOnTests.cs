using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using Common.GateKeeper;
using Common.GateKeeper.Enums;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.ApplicationDependent;
using Solrato.Platform20.Common.LogOn.Model;
using Solrato.Platform20.Common.LogOn.ViewModels;
using Xunit;

namespace Solrato.Tests.LogOn
{
    /// <summary>
    /// The sign-in screen: credentials needed before a database connection test, and the licence
    /// selection the sign-in checks out last.
    /// </summary>
    public class LogOnTests
    {
        private sealed class Callback : IDatabaseTestConnectionCallback
        {
            public void ConnectTest() { }
            public void CancelConnectTest() { }
        }

        /// <summary>
        /// SecureString can only be filled one character at a time.
        /// </summary>
        private static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (var c in text) secure.AppendChar(c);
            return secure;
        }

        [Theory]
        [InlineData("LAB\\jdoe", "pw", false, "", "", true)]
        [InlineData("", "pw", false, "", "", false)]
        [InlineData("LAB\\jdoe", "", false, "", "", false)]
        [InlineData("LAB\\jdoe", "pw", true, "sa", "sqlpw", true)]
        [InlineData("LAB\\jdoe", "pw", true, "", "sqlpw", false)]
        [InlineData("LAB\\jdoe", "pw", true, "sa", "", false)]
        public void ConnectionTest_NeedsCompleteCredentials(string user, string password, bool sqlRequired,
            string sqlUser, string sqlPassword, bool canConnect)
        {
            var credentials = new DatabaseTestConnectionCredentialsViewModel(new Callback(), "Enter credentials", sqlRequired, true);

            credentials.UserName = user;
            credentials.Password = Secure(password);
            // When SQL is not required the SQL fields stay unset, and the first row shows they are
            // then not checked.
            if (sqlRequired)
            {
                credentials.SqlUserName = sqlUser;
                credentials.SqlPasswordViewModel.Password = Secure(sqlPassword);
            }

            Assert.Equal(canConnect, credentials.ConnectCommand.CanExecute(null));
        }

        // Log-on managers for a named server, each from the given source.
        private sealed class Factory : ILicenseManagerFactory
        {
            private readonly Func<string, ILogonLicenseManager> _create;

            public Factory(Func<string, ILogonLicenseManager> create) => _create = create;

            public IApplicationLicenseManager CreateApplicationLicenseManager() => throw new NotSupportedException();
            /// <summary>
            /// The parameterless overload means the local server.
            /// </summary>
            public ILogonLicenseManager CreateLogonLicenseManager() => _create("localhost");
            public ILogonLicenseManager CreateLogonLicenseManager(string serverName) => _create(serverName);
            /// <summary>
            /// The configuration selects the extended and GxP packages.
            /// </summary>
            public IEnumerable<License> LicensesSelectedInConfig => new[] { License.ExtendedPackage, License.GxpPackage };
        }

        /// <summary>
        /// Extended and GxP are the optional licences on offer; Base is mandatory.
        /// </summary>
        private static LicenseDetailsModel Model(Func<string, ILogonLicenseManager> create) =>
            new LicenseDetailsModel(new Factory(create), new[] { License.ExtendedPackage, License.GxpPackage },
                new[] { License.BasePackage });

        [Fact]
        public void UnreachableLicenceServer_RefusesCheckout()
        {
            // Random path. The final assertion shows that a refused checkout writes no
            // configuration file.
            var configFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            var model = Model(server =>
            {
                var config = new XmlDocument();
                config.LoadXml("<Licenses server=\"" + server + "\"/>");
                return new LogonLicenseManager(new GateKeeper(ENLicenseType.License_Server, server), server,
                    new ControlFeatureToLicenseConverter(), config, configFile, true);
            });

            // Without a server connection no optional licence is listed or selected, and checkout
            // fails with NoConnectionToServer rather than returning.
            Assert.False(model.IsConnectedToServer);
            Assert.Equal("localhost", model.ServerName());
            Assert.Empty(model.AllNonMandatoryLicenses);
            Assert.Equal(0, model.SelectedLicensesCount);
            var ex = Assert.Throws<LicenseCheckoutException>(() => model.CheckoutSelectedLicenses());
            Assert.Equal(CheckoutExceptionError.NoConnectionToServer, ex.CheckoutError);
            Assert.False(File.Exists(configFile));
        }

        // A server holding all seats of the extended package elsewhere and no GxP licence at all.
        private sealed class BusyServer : ILogonLicenseManager
        {
            public IEnumerable<License> CheckedOutLicenses() => Enumerable.Empty<License>();
            public bool CheckOutLicenses(ICollection<License> licenses) => true;
            public bool SaveConfig(List<License> licenses) => true;
            public bool ConnectedToServer() => true;
            public string ServerName => "localhost";
            public bool IsAllowedToEditLicenseSettings => true;
            public IEnumerable<string> GetCurrentUsersOfLicense(License license) => new[] { "someone" };
            public IEnumerable<string> GetCurrentHostsOfLicense(License license) => new[] { "OTHER-PC" };

            /// <summary>
            /// Extended has 2 seats and 2 in use; Base is uncounted; every other licence, GxP
            /// included, has none.
            /// </summary>
            public LicenseUsageInfo GetLicenseUsageInfo(License license) =>
                license == License.ExtendedPackage ? new LicenseUsageInfo(license, 2, 2)
                : license == License.BasePackage ? new LicenseUsageInfo(license, LicenseUsageInfo.UncountedTotal, 0)
                : new LicenseUsageInfo(license, 0, 0);
        }

        [Fact]
        public void ExtensionsTheServerCannotSupply_AreDroppedOrFlagged()
        {
            // GxP, with no seats, is dropped from the list. Extended, with no free seat, stays
            // selected but is reported unavailable.
            var model = Model(server => new BusyServer());

            Assert.True(model.IsConnectedToServer);
            Assert.Equal(License.BasePackage, Assert.Single(model.AllMandatoryLicenses).License);
            Assert.Equal(License.ExtendedPackage, Assert.Single(model.AllNonMandatoryLicenses).License);
            Assert.Equal(License.ExtendedPackage, Assert.Single(model.SelectedLicenses));
            Assert.Equal(License.ExtendedPackage, Assert.Single(model.UnavailableSelectedLicenses));
        }
    }
}
