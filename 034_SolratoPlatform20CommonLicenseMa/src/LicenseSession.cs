/*
 * Ties a set of licenses to a license source for the session's lifetime. The constructor checks
 * them all out and records a LicenseSessionInfo, and Dispose checks the same set back in.
 * FakeFromConfiguration builds one over a source that grants everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class LicenseSession : ILicenseSession
    {
        public static LicenseSession FakeFromConfiguration(LicenseConfiguration configuration)
        {
            return new LicenseSession(new AlwaysAvailableLicenseSource(configuration.LicenseServer), configuration.Licenses);
        }

        public LicenseSession(ILicenseSource licenseSource, IEnumerable<SolratoLicense> licenses)
        {
            LicenseSource = licenseSource ?? throw new ArgumentNullException(nameof(licenseSource));
            Licenses = licenses?.ToList() ?? throw new ArgumentNullException(nameof(licenses));

            // A checkout exception propagates out of the constructor, so no session exists to
            // dispose.
            LicenseSource.CheckOutLicenses(licenses.ToList());
            SessionInfo = new LicenseSessionInfo(LicenseSource.ServerName, licenses);
        }

        private ILicenseSource LicenseSource { get; }
        
        private IEnumerable<SolratoLicense> Licenses { get; }

        public LicenseSessionInfo SessionInfo { get; }

        public void Dispose()
        {
            LicenseSource.CheckInLicenses(Licenses);
        }
    }
}
