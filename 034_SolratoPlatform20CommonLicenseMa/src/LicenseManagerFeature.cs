namespace Solrato.Platform20.Common.LicenseManager {
    /// <summary>
    /// Plain name and version pair as used by the licence source; both may be null when read from a
    /// config node lacking attributes.
    /// </summary>
    public class LicenseManagerFeature {
        public string FeatureName { get; set; }

        public string FeatureVersion { get; set; }
    }
}
