using System;

namespace Solrato.Platform20.Common.Versioning
{
    /// <summary>
    /// The product name and version of running software; VersionId is the id of its row in the
    /// database once it has been looked up or inserted there.
    /// </summary>
    public class SoftwareVersion
    {
        public SoftwareVersion(string productName, VersionNumberWithBuild version) : this(productName, version, Guid.Empty) { }

        public SoftwareVersion(string productName, VersionNumberWithBuild version, Guid versionId)
        {
            ProductName = productName;
            Version = version ?? throw new ArgumentNullException(nameof(version));
            VersionId = versionId;
        }

        public string ProductName { get; }

        public VersionNumberWithBuild Version { get; }

        public Guid VersionId { get; }

        public override string ToString() => ProductName + " " + Version;
    }
}
