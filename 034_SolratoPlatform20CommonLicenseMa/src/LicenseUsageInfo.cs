namespace Solrato.Platform20.Common.LicenseManager {
    // This structure does not need to relate to the access model of MacroVision:
    // Since the structure is immutable, the access using this class should be threadsafe
    public struct LicenseUsageInfo {
        /// <summary>
        /// Total value that marks a licence without a seat count, so Available is meaningless then.
        /// </summary>
        public const int UncountedTotal = -1;

        public LicenseUsageInfo(License license, int total, int inUse) {
            License = license;
            Total = total;
            InUse = inUse;
        }

        public License License { get; }

        public int Total { get; }

        public int InUse { get; }

        /// <summary>
        /// Example: Total 5 and InUse 2 give 3.
        /// </summary>
        public int Available => Total - InUse;

        public bool IsUncounted => Total == UncountedTotal;

        /// <summary>
        /// Check if two instances of type <see cref="LicenseUsageInfo"/> are considered equal.
        /// </summary>
        /// <param name="obj">Instance to compare to.</param>
        /// <returns>True if instances are considered to be equal.</returns>
        public override bool Equals(object obj) {
            if(!(obj is LicenseUsageInfo)) {
                return false;
            }
            var other = (LicenseUsageInfo)obj;
            return License == other.License
                && Total == other.Total
                && InUse == other.InUse;
        }

        /// <summary>
        /// Get a hashcode for instances of type <see cref="LicenseUsageInfo"/>.
        /// </summary>
        /// <returns>Hashcode.</returns>
        public override int GetHashCode() {
            var hashCode = 861693506;
            // Mixes in the value-type base hash as well as each field.
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + License.GetHashCode();
            hashCode = hashCode * -1521134295 + Total.GetHashCode();
            hashCode = hashCode * -1521134295 + InUse.GetHashCode();

            return hashCode;
        }

        public static bool operator ==(LicenseUsageInfo info1, LicenseUsageInfo info2) => info1.Equals(info2);

        public static bool operator !=(LicenseUsageInfo info1, LicenseUsageInfo info2) => !(info1 == info2);
    }
}
