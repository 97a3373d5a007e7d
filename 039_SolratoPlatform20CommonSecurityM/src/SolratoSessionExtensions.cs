/*
 * Adds role and license queries to sessions and their info. Single checks go to the session info,
 * and checks over several values are combined with LINQ.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.LicenseManager;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public static class SolratoSessionExtensions
    {
        public static bool HasAnyRole(this SolratoSessionInfo session, IEnumerable<string> roles)
        {
            // An empty role list gives false here but true in HasAllRoles, following Any and All;
            // a null list throws.
            return roles.Any(role => session.HasRole(role));
        }

        public static bool HasAllRoles(this SolratoSessionInfo session, IEnumerable<string> roles)
        {
            return roles.All(role => session.HasRole(role));
        }

        public static bool HasRole(this ISolratoSession session, string role)
        {
            return session.SessionInfo.HasRole(role);
        }

        public static bool HasAnyRole(this ISolratoSession session, IEnumerable<string> roles)
        {
            return HasAnyRole(session.SessionInfo, roles);
        }

        public static bool HasAllRoles(this ISolratoSession session, IEnumerable<string> roles)
        {
            return HasAllRoles(session.SessionInfo, roles);
        }

        public static bool HasLicense(this ISolratoSession session, SolratoLicense license)
        {
            return session.SessionInfo.HasLicense(license);
        }

        public static bool HasAllLicenses(this ISolratoSession session, IEnumerable<SolratoLicense> licenses)
        {
            // An empty license list counts as having all licenses.
            return licenses.All((license) => session.HasLicense(license));
        }

        public static ISolratoSession WithDifferentSessionInfo(this ISolratoSession session, SolratoSessionInfo info)
        {
            // The new session keeps the original as its cleanup object, so disposing the wrapper
            // also disposes the original. Only the wrapper carries the replacement info.
            return new SolratoSession(info, session);
        }
    }
}
