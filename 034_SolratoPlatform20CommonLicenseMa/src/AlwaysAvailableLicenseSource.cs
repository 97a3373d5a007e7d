/*
 * Implements a license source that grants every request without contacting a server. Checkouts
 * always succeed, nothing is ever reported as checked out or in use by any user or host, and
 * check-in and disposal do nothing. LicenseSession.FakeFromConfiguration pairs it with a
 * configuration's server name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class AlwaysAvailableLicenseSource :
        ILicenseSource
    {
        public AlwaysAvailableLicenseSource(string serverName)
        {
            ServerName = serverName;
        }

        public string ServerName { get; }

        public IEnumerable<SolratoLicense> CheckedOutLicenses => Enumerable.Empty<SolratoLicense>();
        
        public bool IsAllowedToEditLicenseSettings => true;

        public void CheckInLicenses(IEnumerable<SolratoLicense> claimed)
        {
        }

        public bool CheckOutLicenses(ICollection<SolratoLicense> licenses) => true;

        public bool ConnectedToServer() => true;

        public IEnumerable<string> GetCurrentHostsOfLicense(SolratoLicense license)
        {
            return Enumerable.Empty<string>();
        }

        public IEnumerable<string> GetCurrentUsersOfLicense(SolratoLicense license)
        {
            return Enumerable.Empty<string>();
        }

        public LicenseUsageInfo GetLicenseUsageInfo(SolratoLicense license)
        {
            // Fixed figures, placed in the same argument positions where LicenseServerSource
            // passes the server's total-available and in-use counts.
            return new LicenseUsageInfo(license, 100, 10);
        }

        public void Dispose()
        {
        }
    }
}
