/*
 * Describes an active license session by its source name and its licenses. The licenses are
 * deduplicated into a hash set for membership tests and also exposed sorted by display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class LicenseSessionInfo
    {
        private readonly HashSet<SolratoLicense> _licenses;

        public LicenseSessionInfo(
            string licenseSource,
            IEnumerable<SolratoLicense> licenses)
        {
            _licenses = licenses?.Distinct().ToHashSet()
                ?? throw new ArgumentNullException(nameof(licenses));
            Licenses = _licenses.OrderBy(lic => lic.DisplayName).ToList();

            LicenseSource = licenseSource ?? throw new ArgumentNullException(nameof(licenseSource));
        }

        public string LicenseSource { get; }

        public IEnumerable<SolratoLicense> Licenses { get; }

        public bool HasLicense(SolratoLicense license)
        {
            // Lookup uses SolratoLicense equality, which compares the feature and ignores
            // DisplayName, so any instance with the same feature matches.
            return _licenses.Contains(license);
        }
    }
}
