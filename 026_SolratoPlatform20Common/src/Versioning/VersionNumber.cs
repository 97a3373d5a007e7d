/*
 * Holds an immutable major.minor.revision triple and gives it ordering, value equality, a hash
 * that agrees with that equality, and invariant-culture text. CompareTo compares the fields in
 * order. The static operators route through Compare so that null operands work: null sorts below
 * any version, and two nulls are equal. Equals requires the exact same runtime type, so a
 * VersionNumber never equals a subclass instance that has the same three numbers.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.Versioning
{
    /// <summary>
    /// A major.minor.revision version; ordered by major, then minor, then revision.
    /// </summary>
    public class VersionNumber : IComparable<VersionNumber>
    {
        public VersionNumber(int major, int minor, int revision)
        {
            Major = major;
            Minor = minor;
            Revision = revision;
        }

        public int Major { get; }

        public int Minor { get; }

        public int Revision { get; }

        public virtual int CompareTo(VersionNumber other)
        {
            if (other is null)
            {
                // A non-null version sorts after null, which matches Compare, where a null left
                // operand sorts first.
                return 1;
            }

            if (Major != other.Major)
            {
                return Major.CompareTo(other.Major);
            }

            // For example, comparing 2.3.1 with 2.4.0 ties on major, then minor 3 < 4 gives -1
            // whatever the revisions are.
            return Minor != other.Minor ? Minor.CompareTo(other.Minor) : Revision.CompareTo(other.Revision);
        }

        protected bool Equals(VersionNumber other)
        {
            return Major == other.Major && Minor == other.Minor && Revision == other.Revision;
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

            return obj.GetType() == GetType() && Equals((VersionNumber)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, 1.2.3 gives (397 ^ 2) = 399, then 399 * 397 = 158403, then 158403 ^
                // 3 = 158400.
                return (((Major * 397) ^ Minor) * 397) ^ Revision;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Revision);
        }

        public static bool operator >(VersionNumber left, VersionNumber right) => Compare(left, right) > 0;

        public static bool operator <(VersionNumber left, VersionNumber right) => Compare(left, right) < 0;

        public static bool operator >=(VersionNumber left, VersionNumber right) => Compare(left, right) >= 0;

        public static bool operator <=(VersionNumber left, VersionNumber right) => Compare(left, right) <= 0;

        private static int Compare(VersionNumber left, VersionNumber right)
        {
            if (left is null)
            {
                return right is null ? 0 : -1;
            }

            return left.CompareTo(right);
        }
    }
}
