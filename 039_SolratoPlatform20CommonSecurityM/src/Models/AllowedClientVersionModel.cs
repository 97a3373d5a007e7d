/*
 * Represents one allowed client version as a major.minor.revision VersionNumber with value
 * equality. Two models holding the same numbers compare equal and hash alike, so they match in
 * comparisons and hashed collections.
 */
using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class AllowedClientVersionModel
    {
        public AllowedClientVersionModel(int major, int minor, int revision)
        {
            VersionNumber = new VersionNumber(major, minor, revision);
        }

        public VersionNumber VersionNumber { get; }

        protected bool Equals(AllowedClientVersionModel other)
        {
            return VersionNumber.Equals(other.VersionNumber);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so an instance of a derived class never equals
            // a base instance, even with the same VersionNumber.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AllowedClientVersionModel)obj);
        }

        public override int GetHashCode()
        {
            return VersionNumber.GetHashCode();
        }
    }
}
