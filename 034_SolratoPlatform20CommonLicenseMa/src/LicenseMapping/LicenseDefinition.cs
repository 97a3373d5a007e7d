/*
 * Pairs one License with the set of features it enables. ToList copies the given sequence, so
 * later changes to the caller's collection do not affect the definition.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Common.LicenseManager.LicenseMapping {
    public class LicenseDefinition {
        public LicenseDefinition(License license, IEnumerable<Feature> features) {
            License = license;
            Features = features.ToList();
        }

        public License License { get; }
        public IEnumerable<Feature> Features { get; }
    }
}
