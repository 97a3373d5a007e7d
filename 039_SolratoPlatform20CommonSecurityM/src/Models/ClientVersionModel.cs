/*
 * Immutable description of a connecting client: its full four-part version, the database version
 * it expects, and whether it is an exclusive client. ClientVersionVsDbVersionValidator uses these
 * to decide on access.
 */
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class ClientVersionModel
    {
        public ClientVersionModel(int major, int minor, int revision, int build, DbVersionModel expectedDbVersionModel, bool isExclusiveClient) : this(new VersionNumberWithBuild(major, minor, revision, build), expectedDbVersionModel, isExclusiveClient) { }

        public ClientVersionModel(VersionNumberWithBuild version, DbVersionModel expectedDbVersionModel, bool isExclusiveClient)
        {
            VersionNumberWithBuild = version;
            VersionNumber = new VersionNumber(version.Major, version.Minor, version.Revision);
            ExpectedDbVersion = expectedDbVersionModel;
            IsExclusiveClient = isExclusiveClient;
        }

        public VersionNumberWithBuild VersionNumberWithBuild { get; }
        public VersionNumber VersionNumber { get; }
        public DbVersionModel ExpectedDbVersion { get; }

        public bool IsExclusiveClient { get; }
    }
}
