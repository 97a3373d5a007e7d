/*
 * A registry of license definitions that holds at most one entry per License. Add rejects a
 * duplicate with ArgumentException. Because duplicates never get in, the SingleOrDefault lookup
 * returns the one match or null when the license was never added. AllLicenseDefinitions is a
 * read-only view that also reflects later additions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager.LicenseMapping {
    public class LicenseDefinitions {
        private readonly List<LicenseDefinition> _licenseDefinitions;

        public LicenseDefinitions() {
            _licenseDefinitions = new List<LicenseDefinition>();
        }

        public void Add(LicenseDefinition licenseDefinition) {
            if (_licenseDefinitions.Any(ld => ld.License.Equals(licenseDefinition.License))) {
                throw new ArgumentException(FormattableString.Invariant($"A license defintion for the license {licenseDefinition.License} has already been added."));
            }
            _licenseDefinitions.Add(licenseDefinition);
        }

        public LicenseDefinition GetLicenseDefinition(License license) =>
            _licenseDefinitions.SingleOrDefault(ld => ld.License.Equals(license));

        public IEnumerable<LicenseDefinition> AllLicenseDefinitions => _licenseDefinitions.AsReadOnly();
    }
}
