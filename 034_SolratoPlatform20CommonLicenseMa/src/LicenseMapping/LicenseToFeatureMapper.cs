/*
 * Answers which features a license grants and which licenses grant a feature, based on the
 * supplied LicenseDefinitions. Features count as the same when IsEqualValue matches their
 * FeatureValue, and the mapper uses that test to remove duplicates. GetLicenseNamesForFeature
 * turns the reverse lookup into display names.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Common.LicenseManager.LicenseMapping
{
    public class LicenseToFeatureMapper : IFeatureLicenseNameProvider
    {
        private readonly LicenseDefinitions _licenseDefinitions;

        /// <summary>
        /// A null argument is stored as is and fails only on the first lookup.
        /// </summary>
        public LicenseToFeatureMapper(LicenseDefinitions licenseDefinitions)
        {
            _licenseDefinitions = licenseDefinitions;
        }

        public IEnumerable<Feature> FeaturesOfLicenses(IEnumerable<License> licenses)
        {
            var list = new List<Feature>();

            foreach (var license in licenses)
            {
                foreach (var feature in FeaturesOfLicense(license))
                {
                    // The first feature with a given value wins, and later duplicates are skipped.
                    // Licenses A{x,y} and B{y,z} give x, y, z. Each check scans the list so far,
                    // so cost grows with the square of the feature count.
                    if (!list.Any(f=> f.IsEqualValue(feature.FeatureValue)))
                        list.Add(feature);
                }
            }

            return list;
        }

        public IEnumerable<Feature> FeaturesOfLicense(License license)
        {
            var licenseDefinition = _licenseDefinitions.GetLicenseDefinition(license);
            // A license without a definition yields an empty list instead of null, so callers can
            // enumerate the result directly.
            if (licenseDefinition == null)
                return new List<Feature>();
            return licenseDefinition.Features;
        }

        public IEnumerable<License> LicensesOfFeature(Feature feature )
        {
            var result = new List<License>();

            foreach (var licenseDefinition in _licenseDefinitions.AllLicenseDefinitions)
            {
                // A license defined more than once is added only once, in the order its first
                // matching definition appears.
                if (licenseDefinition.Features.Any(f => f.IsEqualValue(feature.FeatureValue)) && 
                    !result.Any(l => l.Equals(licenseDefinition.License)))
                {
                    result.Add(licenseDefinition.License);
                }
            }

            return result;
        }

        public IEnumerable<string> GetLicenseNamesForFeature(Feature feature)
        {
            return LicensesOfFeature(feature).Select(l => l.ToDisplayString());
        }
    }
}
