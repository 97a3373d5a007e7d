namespace Solrato.Platform20.Common.Versioning
{
    /// <summary>
    /// A version with a build number after the revision; builds order versions that are otherwise
    /// equal.
    /// </summary>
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
            // Requiring the exact type keeps equality symmetric with the base class's Equals.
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
            var comparisonResult = base.CompareTo(other);
            if (comparisonResult != 0 || !(other is VersionNumberWithBuild parsedOther)) return comparisonResult;
            if (Build > parsedOther.Build) return 1;
            return Build < parsedOther.Build ? -1 : 0;
        }

        public override string ToString()
        {
            return base.ToString() + "." + Build;
        }
    }
}
