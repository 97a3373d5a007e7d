// Stand-in for the Common.GateKeeper licence client. There is no licence server here, so it always refuses:
// checkouts fail as "cannot connect to license server", a server cannot be queried, and a licence file lists no features.
using System;
using System.Collections.Generic;
using Common.GateKeeper.Enums;
using Common.GateKeeper.Exceptions;

namespace Common.GateKeeper
{
    public class GateKeeper : IDisposable
    {
        // FLEXlm's code for "Cannot connect to license server".
        private const int CannotConnectToServer = -15;

        private readonly ENLicenseType _licenseType;

        public GateKeeper(ENLicenseType licenseType, string licenseHostOrPath)
        {
            _licenseType = licenseType;
        }

        public void CheckOutLicense(string featureName, string featureVersion, int howMany)
        {
            throw new CheckOutFailedException(CannotConnectToServer,
                "Cannot connect to license server (error code " + CannotConnectToServer + ")");
        }

        public void CheckInLicense(string featureName, bool keep)
        {
        }

        /// <summary>
        /// A licence file reads as holding no features; a licence server cannot be reached.
        /// </summary>
        public List<string> GetAllFeatures()
        {
            if (_licenseType == ENLicenseType.License_File)
            {
                return new List<string>();
            }

            throw new LicenseSourceUnavailableException();
        }

        public List<string> GetUsers(string featureName) => throw new LicenseSourceUnavailableException();

        public List<string> GetHosts(string featureName) => throw new LicenseSourceUnavailableException();

        public FeatureUsage GetFeatureUsage(string featureName, string featureVersion) => throw new LicenseSourceUnavailableException();

        public void Dispose()
        {
        }
    }
}
