/*
 * A feature name and version pair, as read from config attributes and handed to GateKeeper
 * checkout. The parameterless constructor serves object-initializer use.
 */
namespace Solrato.Platform20.Common.LicenseManager {
    public class LicenseManagerFeature {
        public LicenseManagerFeature() { }

        public LicenseManagerFeature(string featureName, string featureVersion) {
            FeatureName = featureName;
            FeatureVersion = featureVersion;
        }

        public string FeatureName { get; set; }

        public string FeatureVersion { get; set; }
    }
}
