/*
 * Extends VersionNumber with a fourth, build component. Equality, hashing, ordering and text all
 * defer to the base first and then include Build.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class VersionNumberWithBuild : VersionNumber
    {
        public VersionNumberWithBuild(int major, int minor, int revision, int build) : base(major, minor, revision)
        { Build = build; }

        public int Build { get; }

        protected bool Equals(VersionNumberWithBuild other)
        {
            return base.Equals(other) && Build == other.Build;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Only objects of exactly the same runtime type can be equal, so a plain VersionNumber
            // never equals this type.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((VersionNumberWithBuild) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (base.GetHashCode() * 397) ^ Build;
            }
        }

        public override int CompareTo(VersionNumber other)
        {
            // The cast runs before any comparison, so a plain VersionNumber argument throws
            // InvalidCastException. The build is compared only when the base comparison finds a
            // tie.
            var parsedOther = (VersionNumberWithBuild) other;
            var comparisonResult = base.CompareTo(other);
            if (comparisonResult != 0) return comparisonResult;
            if (Build > parsedOther.Build) return 1;
            return Build < parsedOther.Build ? -1 : 0;
        }

        /// <summary>
        /// Appends a dot and the build number to the base text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + "." + Build;
        }
    }
}
