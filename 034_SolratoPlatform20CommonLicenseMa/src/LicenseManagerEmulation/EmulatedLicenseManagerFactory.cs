/*
 * Hands out a LicenseManagerEmulator for every create request, so each call first creates the
 * emulator's config file or adds missing keys to it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Common.ProgramData;

namespace Solrato.Platform20.Common.LicenseManager.LicenseManagerEmulation
{
    public class EmulatedLicenseManagerFactory : ILicenseManagerFactory
    {
        public IApplicationLicenseManager CreateApplicationLicenseManager()
        {
            return LicenseManagerEmulator.CreateLicenseManagerMock();
        }

        public ILogonLicenseManager CreateLogonLicenseManager()
        {
            return LicenseManagerEmulator.CreateLicenseManagerMock();
        }

        public ILogonLicenseManager CreateLogonLicenseManager(string serverName)
        {
            // Null or empty throws FailedToConnectException; any other server name is accepted and
            // then ignored.
            if (String.IsNullOrEmpty(serverName))
                throw new FailedToConnectException();
            return LicenseManagerEmulator.CreateLicenseManagerMock();
        }

        /// <summary>
        /// This is always null, not an empty sequence, so callers must test for null before
        /// enumerating.
        /// </summary>
        public IEnumerable<License> LicensesSelectedInConfig => null;
    }
}
