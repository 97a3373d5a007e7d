/*
 * Captures the outcome of a license server check as either a connection error or a list of
 * unavailable licenses. Success flags and a user-facing error message are derived from it.
 */
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.LicenseManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class LicenseConnectionTestResult
    {
        public LicenseConnectionTestResult(string connectionError)
            : this(connectionError, null)
        {
        }

        public LicenseConnectionTestResult(IEnumerable<SolratoLicense> unavailableLicenses)
            : this(null, unavailableLicenses)
        {
        }

        private LicenseConnectionTestResult(string connectionError, IEnumerable<SolratoLicense> unavailableLicenses)
        {
            ConnectionError = connectionError;
            // Copies the licenses into a list. A null sequence leaves the collection null, which
            // the availability check treats like an empty one.
            UnavailableLicenses = unavailableLicenses?.ToList();
        }

        public string ConnectionError { get; }

        public IReadOnlyCollection<SolratoLicense> UnavailableLicenses { get; }



        public bool CanConnect => ConnectionError == null;
        public bool AllLicensesAreAvailable => (UnavailableLicenses?.Count ?? 0 ) == 0;
        public bool IsSuccessful => CanConnect && AllLicensesAreAvailable;
        /// <summary>
        /// A connection error takes precedence over missing licenses. For example, unavailable
        /// licenses with display names A and B on server S give "The following licenses are not
        /// available on the license server S: [A,B]". Calling this on a successful result throws.
        /// </summary>
        public string CreateErrorMessage(string licenseServer)
        {
            if (!CanConnect)
            {
                return ConnectionError;
            }
            if (!AllLicensesAreAvailable)
            {
                return "The following licenses are not available on the license server " + licenseServer + ": [" + string.Join(",", UnavailableLicenses.Select((l) => l.DisplayName)) + "]";
            }
            throw new InvalidOperationException("Cannot create an error display string from a non-error.");
        }

        /// <summary>
        /// The string cast selects the connection-error constructor with null, giving no error and
        /// no license list, so IsSuccessful is true.
        /// </summary>
        public static LicenseConnectionTestResult Success { get; } = new LicenseConnectionTestResult((string)null);
    }
}
