/*
 * A manager with no license source, returned by the factory when license.config does not exist. It
 * reports no licenses, zero usage, a working connection and editable settings, and SaveConfig
 * returns false. Checkout with a list throws NoConnectionToServer, while the parameterless
 * checkout is unsupported. ServerName is never set and so stays null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager {
    public class NullLicenseManager : IApplicationLicenseManager, ILogonLicenseManager {
        public IEnumerable<License> CheckedOutLicenses() => Enumerable.Empty<License>();

        public string ServerName { get; }

        public bool IsAllowedToEditLicenseSettings => true;

        public LicenseUsageInfo GetLicenseUsageInfo(License license) => new LicenseUsageInfo(license, 0, 0);

        public IEnumerable<string> GetCurrentUsersOfLicense(License license) => Enumerable.Empty<string>();

        /// <summary>
        /// Always throws, so any attempt to claim licenses at logon reports a connection failure to
        /// the user.
        /// </summary>
        public bool CheckOutLicenses(ICollection<License> licenses) => throw new LicenseCheckoutException(CheckoutExceptionError.NoConnectionToServer,"No connection to license server.");

        public void CheckInAllLicenses() {}

        public bool CheckOutLicenses() => throw new System.NotSupportedException();

        public bool SaveConfig(List<License> licenses) => false;

        public bool ConnectedToServer() => true;

        public IEnumerable<string> GetCurrentHostsOfLicense(License license) => Enumerable.Empty<string>();
    }
}
