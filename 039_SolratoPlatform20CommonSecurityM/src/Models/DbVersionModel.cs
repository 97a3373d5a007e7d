using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    /// <summary>
    /// A database schema version; two instances are equal when their major, minor and revision
    /// numbers match.
    /// </summary>
    public class DbVersionModel
    {
        public DbVersionModel(int major, int minor, int revision)
        {
            VersionNumber = new VersionNumber(major, minor, revision);
        }

        public VersionNumber VersionNumber { get; }

        public override bool Equals(object obj)
        {
            return obj is DbVersionModel other && VersionNumber.Equals(other.VersionNumber);
        }

        public override int GetHashCode()
        {
            return VersionNumber.GetHashCode();
        }

        public override string ToString()
        {
            return VersionNumber.ToString();
        }
    }
}
