/*
 * Checks licenses in and out through a GateKeeper client against a named license server. It keeps
 * the list from the last complete checkout so that list can be returned on disposal. The license
 * type derived from the server name decides the mode. Network-locked features are actually checked
 * out and in; for other types, checkout only verifies the feature is listed and check-in does
 * nothing. A checkout is all or nothing: on failure, licenses already claimed are checked in
 * before the error is reported. Query methods swallow errors and return empty or zero results.
 */
using Common.GateKeeper;
using Common.GateKeeper.Enums;
using Common.GateKeeper.Exceptions;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class LicenseServerSource :
        ILicenseSource
    {
        private readonly GateKeeper _gatekeeper;
        
        public string ServerName { get; }

        /// <summary>
        /// Taken from the firstInstance constructor flag; the internal setter lets code in the same
        /// assembly change it later.
        /// </summary>
        public bool IsAllowedToEditLicenseSettings { get; internal set; }

        private ENLicenseType LicenseType { get; }

        /// <summary>
        /// Replaced only after every requested license was claimed, and emptied by
        /// CheckInAllLicenses; a failed checkout leaves the previous value in place.
        /// </summary>
        public IEnumerable<SolratoLicense> CheckedOutLicenses { get; private set; }
            = Enumerable.Empty<SolratoLicense>();

        public LicenseServerSource(
            GateKeeper gatekeeper,
            string serverName,
            bool firstInstance)
        {
            _gatekeeper = gatekeeper;
            ServerName = serverName;
            LicenseType = LicenseManagerFactory.LicenseTypeFromSource(serverName);
            IsAllowedToEditLicenseSettings = firstInstance;
        }

        public bool CheckOutLicenses(ICollection<SolratoLicense> licenses)
        {
            var checkedOutList = new List<SolratoLicense>();
            SolratoLicense lastCheckedLic = null;

            // An empty server name is rejected before any license is touched.
            if (string.IsNullOrEmpty(ServerName))
            {
                throw new LicenseCheckoutException(CheckoutExceptionError.NoServerName, "No server name have been entered, please restart the application.");
            }

            try
            {
                foreach (var license in licenses)
                {
                    // Remembered before the call so the error message can name the license whose
                    // checkout failed.
                    lastCheckedLic = license;
                    CheckOutLicense(license.FeatureId, license.Version);
                    checkedOutList.Add(license);
                }

                CheckedOutLicenses = checkedOutList.ToList();

                return true;
            }
            catch (CheckOutFailedException e)
            {
                // Rolls back the licenses claimed so far, then turns the error code into a
                // user-facing LicenseCheckoutException. The failing license itself is not in
                // checkedOutList.
                CheckInLicenses(checkedOutList);
                throw CreateLicenseCheckOutException(lastCheckedLic, e);
            }
            catch (ApplicationException)
            {
                // Other application errors also roll back, but are reported as false instead of an
                // exception.
                CheckInLicenses(checkedOutList);
                return false;
            }
        }

        public void CheckInLicenses(IEnumerable<SolratoLicense> claimed)
        {
            foreach (var c in claimed)
            {
                CheckInLicense(c.FeatureId);
            }
        }

        public bool ConnectedToServer()
        {
            try
            {
                // Only exceptions are checked here, we really dont care about the data as long as there is no exception return true

                _gatekeeper.GetAllFeatures();
            }
            catch (LicenseSourceUnavailableException)
            {
                // An unreachable server is raised as a LicenseCheckoutException, while other
                // application errors just report false.
                throw new LicenseCheckoutException(CheckoutExceptionError.NoConnectionToServer, "Failed to connect to the specified server.");
            }
            catch (ApplicationException)
            {
                return false;
            }

            return true;
        }

        public void CheckInAllLicenses()
        {
            UnClaim(CheckedOutLicenses);
            CheckedOutLicenses = Enumerable.Empty<SolratoLicense>();
        }

        public IEnumerable<string> GetCurrentUsersOfLicense(SolratoLicense license)
        {
            try
            {
                return _gatekeeper.GetUsers(license.FeatureId);
            }
            catch
            {
                return new List<string>();
            }
        }

        public IEnumerable<string> GetCurrentHostsOfLicense(SolratoLicense license)
        {
            try
            {
                return _gatekeeper.GetHosts(license.FeatureId);
            }
            catch
            {
                return new List<string>();
            }
        }

        public LicenseUsageInfo GetLicenseUsageInfo(SolratoLicense license)
        {
            try
            {
                var featureInfo = _gatekeeper.GetFeatureUsage(license.FeatureId, license.Version);

                return new LicenseUsageInfo(
                    license,
                    featureInfo.Uncounted ? -1 : featureInfo.TotalAvailable,
                    featureInfo.InUse);
            }
            catch
            {
                return new LicenseUsageInfo(license, 0, 0);
            }
        }

        private void CheckOutLicense(string featureName, string featureVersion)
        {
            // Only network-locked licenses claim a seat, one per feature; otherwise the feature
            // merely has to appear in GetAllFeatures.
            if (LicenseType == ENLicenseType.NetworkLock)
            {
                _gatekeeper.CheckOutLicense(featureName, featureVersion, 1);
            }
            else
            {
                var allFeatures = _gatekeeper.GetAllFeatures();
                if (!allFeatures.Contains(featureName))
                {
                    // Uses code -5, which CreateLicenseCheckOutException maps to
                    // LicenseNotAvailable, so a missing feature shows the "There is no license"
                    // message.
                    throw new CheckOutFailedException(-5, "Feature is missing in node-locked file"); //non-existant feature
                }
            }
        }

        private void CheckInLicense(string featureName)
        {
            // Other types claimed nothing from the GateKeeper at checkout, so there is nothing to
            // return.
            if (LicenseType == ENLicenseType.NetworkLock)
            {
                _gatekeeper.CheckInLicense(featureName, true);
            }
        }

        private void UnClaim(IEnumerable<SolratoLicense> claimed)
        {
            foreach (var c in claimed)
            {
                CheckInLicense(c.FeatureId);
            }
        }

        private static LicenseCheckoutException CreateLicenseCheckOutException(
            SolratoLicense license, CheckOutFailedException e)
        {
            var licName = license.DisplayName;

            var errorMessage = "It is not possible to start the software with the selected extensions. "
                + $"The license for {licName} or the license server cannot be accessed.\n\n"
                + "Note: Locally installed license servers need a few minutes to initiate after computer startup.";

            var checkOutError = CheckoutExceptionError.UnknownError;

            // Unlisted codes keep the generic message and UnknownError. For example, code -10
            // while checking out Extended yields LicenseExpired with "The license for Extended
            // Screening has expired…".
            switch (e.ErrorCode)
            {
                case -5:
                case -18:
                    checkOutError = CheckoutExceptionError.LicenseNotAvailable;
                    errorMessage = "It is not possible to start the software with the selected extensions. "
                        + $"There is no license for {licName}.";
                    break;

                case -10:
                    checkOutError = CheckoutExceptionError.LicenseExpired;
                    errorMessage = $"The license for {licName} has expired. The license must be renewed in order to use this feature.";
                    break;

                case -4:
                case -26:
                    checkOutError = CheckoutExceptionError.NoLicensesLeft;
                    errorMessage = "It is not possible to start the software with the selected extensions. "
                        + $"All available licenses for {licName} are currently in use.";
                    break;
            }

            return new LicenseCheckoutException(checkOutError, errorMessage);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Licenses are checked in before the GateKeeper is disposed, because check-in goes
            // through it.
            CheckInAllLicenses();
            _gatekeeper.Dispose();
        }
    }
}
