/*
 * Bundles the database, license, user and software version details of one connected session, and
 * answers role and license questions from them.
 */
using System;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class SolratoSessionInfo
    {
        public SolratoSessionInfo(DatabaseSessionInfo database, LicenseSessionInfo licenses, SessionUser user, SoftwareVersion softwareVersion)
        {
            // All four parts are required, and a null part throws, so the role and license checks
            // below can rely on them.
            Database = database ?? throw new ArgumentNullException(nameof(database));
            Licenses = licenses ?? throw new ArgumentNullException(nameof(licenses));
            User = user ?? throw new ArgumentNullException(nameof(user));
            SoftwareVersion = softwareVersion ?? throw new ArgumentNullException(nameof(softwareVersion));
        }

        public DatabaseSessionInfo Database { get; }

        public LicenseSessionInfo Licenses { get; }

        public SessionUser User { get; }

        public SoftwareVersion SoftwareVersion { get; }

        /// <summary>
        /// Role checks go to the session user, and license checks go to the license session info.
        /// </summary>
        public bool HasRole(String role)
        {
            return User.HasRole(role);
        }
        public bool HasLicense(SolratoLicense license)
        {
            return Licenses.HasLicense(license);
        }
    }
}
