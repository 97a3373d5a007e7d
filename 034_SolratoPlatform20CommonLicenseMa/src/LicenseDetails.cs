/*
 * An immutable snapshot of one license's seat counts.
 */
namespace Solrato.Platform20.Common.LicenseManager {
    public class LicenseDetails {
        public LicenseDetails(License license, int total, int available) {
            License = license;
            Total = total;
            Available = available;
        }

        public License License { get; }

        public int Total { get; }

        public int Available { get; }

        /// <summary>
        /// A Total of -1 marks an uncounted license, which has no seat limit to compare Available
        /// against.
        /// </summary>
        public bool IsCounted => Total != -1;
    }
}
