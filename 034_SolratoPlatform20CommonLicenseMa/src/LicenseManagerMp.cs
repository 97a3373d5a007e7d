/*
 * Three license managers built on a GateKeeper. LicenseManagerBase holds the server name, derives
 * the license type from it, keeps the ClaimedFeatures list and maps GateKeeper checkout error
 * codes to LicenseCheckoutException. Server licenses are checked out and in seat by seat; file
 * licenses are only checked for feature presence. LogonLicenseManager claims a chosen set of
 * licenses all-or-nothing and writes the selection to the config file. CheckedOutLicenseManager
 * starts with the features read from the config and checks them out in one pass. Disposing any of
 * them checks in everything claimed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Solrato.Platform20.Common.Logging;
using Common.GateKeeper;
using Common.GateKeeper.Enums;
using Common.GateKeeper.Exceptions;

namespace Solrato.Platform20.Common.LicenseManager {
    /// <summary>
    /// Used at logon, where the user picks licenses, claims them and may save the choice back to
    /// license.config.
    /// </summary>
    public class LogonLicenseManager : LicenseManagerBase, ILogonLicenseManager {
        private static ILogger Logger { get; } = LogManager.GetLogger<LogonLicenseManager>();

        private readonly IFeatureToLicenseConverter _licenseConverter;
        private readonly XmlDocument _config;
        private readonly string _configFilePath;

        public LogonLicenseManager(GateKeeper gatekeeper, string serverName, IFeatureToLicenseConverter licenseConverter, XmlDocument config, string configFilePath, bool firstInstance) : base(gatekeeper, serverName) {
            IsAllowedToEditLicenseSettings = firstInstance;
            _licenseConverter = licenseConverter;
            _config = config;
            _configFilePath = configFilePath;
        }

        /// <summary>
        /// Works on a copy of the claimed features. Features the converter cannot map are left out.
        /// </summary>
        public IEnumerable<License> CheckedOutLicenses() =>
            ClaimedFeaturesAsArray().Select(f => _licenseConverter.Convert(f)).Where(l => l.HasValue).Select(l => l.Value);

        /// <summary>
        /// Licenses the converter cannot map to a feature are dropped before claiming.
        /// </summary>
        public bool CheckOutLicenses(ICollection<License> licenses) =>
            ClaimFeatures(licenses.Select(l => _licenseConverter.Convert(l)).Where(l => l != null).ToArray());

        /// <summary>
        /// Returns copies, so callers cannot change the stored claimed features through the array.
        /// </summary>
        public LicenseManagerFeature[] ClaimedFeaturesAsArray() => CopyFeatureList(ClaimedFeatures).ToArray();

        /// <summary>
        /// All-or-nothing: features are checked out in order, and ClaimedFeatures is replaced only
        /// after all of them succeed. On failure, the features checked out so far are checked back
        /// in. For example, with features A, B and C where B fails, A is checked in, the exception
        /// names B, and ClaimedFeatures keeps its old value. Features claimed by an earlier call
        /// are not checked in here.
        /// </summary>
        public bool ClaimFeatures(LicenseManagerFeature[] features) {
            var claimed = new List<LicenseManagerFeature>();
            // Holds the feature being tried, so the catch block can name the one that failed.
            var tmp = new LicenseManagerFeature();
            try {
                foreach (var feature in features) {
                    tmp = feature;
                    //if the claimed license is  a list license it will be checkedout
                    //if the claimed license is a node locked license it will checked if the feature is availalbe in the license file
                    CheckOutLicense(feature.FeatureName, feature.FeatureVersion);
                    claimed.Add(feature);
                }
                ClaimedFeatures = CopyFeatureList(claimed);
                return true;
            }
            catch (CheckOutFailedException e) {
                UnClaim(claimed);
                throw CreateLicenseCheckOutException(_licenseConverter.Convert(tmp), tmp, e);
            }
            catch (ApplicationException) {
                UnClaim(claimed);
                // An ApplicationException other than a checkout failure reports false instead of
                // throwing.
                return false;
            }
        }

        /// <summary>
        /// For node-locked file licenses, CheckInLicense does nothing, so rollback has no effect
        /// there.
        /// </summary>
        private void UnClaim(IEnumerable<LicenseManagerFeature> claimed) {
            foreach (var feature in claimed) {
                CheckInLicense(feature.FeatureName);
            }
        }

        private static List<LicenseManagerFeature> CopyFeatureList(IEnumerable<LicenseManagerFeature> features) {
            return features.Select(f => new LicenseManagerFeature {
                FeatureName = f.FeatureName,
                FeatureVersion = f.FeatureVersion
            }).ToList();
        }

        /// <summary>
        /// Setting IsEmpty on the root element removes all of its child feature nodes while keeping
        /// the server attribute. The feature list is then rebuilt from the given licenses. The base
        /// package is skipped because GetClaimedFeatures always adds it, and every feature is
        /// written with version 1.0.
        /// </summary>
        public bool SaveConfig(List<License> licenses) {
            
            if(_config.DocumentElement != null)
                _config.DocumentElement.IsEmpty = true;

            foreach (var lic in licenses) {
                
                if (lic == License.BasePackage)
                    continue;
                
                var node = CreateFeatureXmlNode(_config, LicenseExtensions.LicenseToString(lic), "1.0");
                _config.DocumentElement?.AppendChild(node);
            }

            try {
                _config.Save(_configFilePath);
            }
            catch (Exception) {
                Logger.Error("Failed to save license configuration.");
                // By this point the in-memory document has already been rewritten, even though the
                // file was not.
                return false;
            }
            return true;
        }

        /// <summary>
        /// A license with no mapped feature reports zero total and zero in use. Otherwise the base
        /// class result is relabelled with the requested license.
        /// </summary>
        public LicenseUsageInfo GetLicenseUsageInfo(License license) {
            var managerLicense = _licenseConverter.Convert(license);
            if(managerLicense == null) {
                return new LicenseUsageInfo(license, 0, 0);
            }
            var usageInfo = GetLicenseUsageInfo(managerLicense);
            return new LicenseUsageInfo(license, usageInfo.Total, usageInfo.InUse);
        }

        private static XmlNode CreateFeatureXmlNode(XmlDocument document, string featureName, string featureVersion) {
            var node = document.CreateElement("Feature");

            var nameAttribute = document.CreateAttribute("name");
            nameAttribute.Value = string.Format(CultureInfo.InvariantCulture, "{0}", featureName);
            
            var versionAttribute = document.CreateAttribute("version");
            versionAttribute.Value = string.Format(CultureInfo.InvariantCulture, "{0}", featureVersion);
            
            // Name is appended before version, because GetClaimedFeatures reads them back by index
            // 0 and 1.
            node.Attributes.Append(nameAttribute);
            node.Attributes.Append(versionAttribute);
            
            return node;
        }
    }

    /// <summary>
    /// The application-side manager, built from the features saved in license.config. It cannot
    /// change the selection, so the list-based checkout, SaveConfig and usage queries throw
    /// NotSupportedException.
    /// </summary>
    public class CheckedOutLicenseManager : LicenseManagerBase, IApplicationLicenseManager, ILogonLicenseManager {

        private readonly IFeatureToLicenseConverter _licenseConverter;

        public CheckedOutLicenseManager(GateKeeper gatekeeper, string serverName, IFeatureToLicenseConverter licenseConverter, IEnumerable<LicenseManagerFeature> claimedFeatures) : base(gatekeeper, serverName) {
            IsAllowedToEditLicenseSettings = false;
            _licenseConverter = licenseConverter;
            // The given sequence is stored as it is, without a copy.
            ClaimedFeatures = claimedFeatures;
        }

        public IEnumerable<License> CheckedOutLicenses() =>
            ClaimedFeatures.Select(f => _licenseConverter.Convert(f)).Where(l => l.HasValue).Select(l => l.Value);

        public bool CheckOutLicenses(ICollection<License> licenses) => throw new NotSupportedException();

        /// <summary>
        /// Stops at the first failure and throws. Features checked out before it stay checked out
        /// and remain in ClaimedFeatures, so CheckInAllLicenses or Dispose still releases them.
        /// </summary>
        public bool CheckOutLicenses() {
            if (string.IsNullOrEmpty(ServerName)) {
                // A null or empty server name is rejected before any GateKeeper call.
                throw new LicenseCheckoutException(CheckoutExceptionError.NoServerName, "No server name have been entered, please restart the application.");
            }

            foreach (var feature in ClaimedFeatures) {
                try {
                    CheckOutLicense(feature.FeatureName, feature.FeatureVersion);
                }
                catch (CheckOutFailedException e) {
                    throw CreateLicenseCheckOutException(_licenseConverter.Convert(feature), feature, e);
                }
            }
            return true;
        }

        public bool SaveConfig(List<License> licenses) => throw new NotSupportedException();

        public LicenseUsageInfo GetLicenseUsageInfo(License license) => throw new NotSupportedException();
    }

    public abstract class LicenseManagerBase : IDisposable {
        /// <summary>
        /// Error codes compared with CheckOutFailedException.ErrorCode in
        /// CreateLicenseCheckOutException. MissingNodeLockedFeatureError is also thrown locally by
        /// CheckOutLicense.
        /// </summary>
        private const int MissingNodeLockedFeatureError = -5;
        private const int LicenseNotAvailableError = -18;
        private const int ExpiredLicenseError = -10;
        private const int SubLimitReachedError = -26;
        private const int UserLimitReachedError = -4;

        private readonly GateKeeper _gatekeeper;

        public string ServerName { get; }

        public bool IsAllowedToEditLicenseSettings { get; internal set; }

        public ENLicenseType LicenseType { get; }

        /// <summary>
        /// Starts empty. Subclasses replace it on claim, and CheckInAllLicenses resets it.
        /// </summary>
        internal IEnumerable<LicenseManagerFeature> ClaimedFeatures = Enumerable.Empty<LicenseManagerFeature>();

        protected LicenseManagerBase(GateKeeper gatekeeper, string serverName) {
            _gatekeeper = gatekeeper;
            ServerName = serverName;
            // Uses the same file-or-server test as the factory, so the type matches the GateKeeper
            // built there.
            LicenseType = LicenseManagerFactory.LicenseTypeFromSource(serverName);
        }

        /// <summary>
        /// For a server, one seat of the feature is taken. For a license file, nothing is taken;
        /// the method only checks that the feature name is present. A missing name throws with the
        /// code that maps to LicenseNotAvailable.
        /// </summary>
        internal void CheckOutLicense(string featureName, string featureVersion) {
            if (LicenseType == ENLicenseType.License_Server) {
                _gatekeeper.CheckOutLicense(featureName, featureVersion, 1);
            } else {
                if (!_gatekeeper.GetAllFeatures().Contains(featureName)) {
                    // This way of using exceptions is bad but used due to compability with the function CreateLicenseCheckOutException:
                    throw new CheckOutFailedException(MissingNodeLockedFeatureError, "Feature is missing in node-locked file");
                }
            }
        }

        internal void CheckInLicense(string featureName) {
            if (LicenseType == ENLicenseType.License_Server) {
                _gatekeeper.CheckInLicense(featureName, true);
            }
        }

        /// <summary>
        /// Uses GetAllFeatures as a probe. An unavailable license source throws
        /// LicenseCheckoutException with NoConnectionToServer instead of returning false. Any other
        /// ApplicationException returns false.
        /// </summary>
        public bool ConnectedToServer() {
            try {
                _gatekeeper.GetAllFeatures();
            }
            catch (LicenseSourceUnavailableException) {
                throw new LicenseCheckoutException(CheckoutExceptionError.NoConnectionToServer, "Failed to connect to the specified server.");
            }
            catch (ApplicationException) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clearing the list afterward makes a second call, such as from Dispose, a no-op.
        /// </summary>
        public void CheckInAllLicenses() {
            UnClaim(ClaimedFeatures);
            ClaimedFeatures = Enumerable.Empty<LicenseManagerFeature>();
        }

        private void UnClaim(IEnumerable<LicenseManagerFeature> claimed) {
            foreach (var feature in claimed) {
                CheckInLicense(feature.FeatureName);
            }
        }

        /// <summary>
        /// Any GateKeeper failure yields an empty list. The same holds for the host lookup below.
        /// </summary>
        public IEnumerable<string> GetCurrentUsersOfLicense(License license) {
            try {
                return _gatekeeper.GetUsers(LicenseExtensions.LicenseToString(license));
            } catch {
                return new List<string>();
            }
        }

        public IEnumerable<string> GetCurrentHostsOfLicense(License license) {
            try {
                return _gatekeeper.GetHosts(LicenseExtensions.LicenseToString(license));
            } catch {
                return new List<string>();
            }
        }

        /// <summary>
        /// An uncounted feature reports a Total of -1, the value LicenseUsageInfo treats as
        /// uncounted. Any failure reports 0 and 0. The License field is a placeholder that callers
        /// replace.
        /// </summary>
        protected LicenseUsageInfo GetLicenseUsageInfo(LicenseManagerFeature license) {
            try {
                var usage = _gatekeeper.GetFeatureUsage(license.FeatureName, license.FeatureVersion);
                return new LicenseUsageInfo(
                    License.BasePackage, // Not used and does not need to be set.
                    usage.Uncounted ? -1 : usage.TotalAvailable,
                    usage.InUse
                );
            }
            catch {
                return new LicenseUsageInfo(License.BasePackage, 0, 0);
            }
        }

        /// <summary>
        /// The license is named by its display name when the feature maps to a License, otherwise
        /// by the raw feature name. Unlisted error codes keep UnknownError and the generic server
        /// message. For example, code -10 gives LicenseExpired and the renewal message.
        /// </summary>
        internal static LicenseCheckoutException CreateLicenseCheckOutException(License? lic, LicenseManagerFeature license, CheckOutFailedException e) {
            var licName = lic.HasValue ? lic.Value.ToDisplayString() : license.FeatureName;
            var message =
                $"It is not possible to start the software with the selected extensions. The license for {licName} or the license server cannot be accessed.\n\n"
                + "Note: Locally installed license servers need a few minutes to initiate after computer startup.";

            var error = CheckoutExceptionError.UnknownError;

            switch (e.ErrorCode) {
                case LicenseNotAvailableError:
                case MissingNodeLockedFeatureError:
                    error = CheckoutExceptionError.LicenseNotAvailable;
                    message = $"It is not possible to start the software with the selected extensions. There is no license for {licName}.";
                    break;
                case ExpiredLicenseError:
                    error = CheckoutExceptionError.LicenseExpired;
                    message = $"The license for {licName} has expired. The license must be renewed in order to use this feature.";
                    break;
                case SubLimitReachedError:
                case UserLimitReachedError:
                    error = CheckoutExceptionError.NoLicensesLeft;
                    message = $"It is not possible to start the software with the selected extensions. All available licenses for {licName} are currently in use.";
                    break;
            }

            return new LicenseCheckoutException(error, message);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not checked, so licenses are checked in on every path that reaches
        /// this method.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            CheckInAllLicenses();
        }
    }
}
