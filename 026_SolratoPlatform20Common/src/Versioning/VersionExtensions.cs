using System.Diagnostics;
using System.Reflection;

namespace Solrato.Platform20.Common.Versioning
{
    public static class VersionExtensions
    {
        /// <summary>
        /// The file version major.minor.build.private read as major.minor.revision.build.
        /// </summary>
        public static VersionNumberWithBuild GetFileVersionNumber(this FileVersionInfo fileVersionInfo)
        {
            return new VersionNumberWithBuild(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
        }

        /// <summary>
        /// The file version of the assembly, or defaultVersion when the assembly has no file on
        /// disk to read it from.
        /// </summary>
        public static VersionNumberWithBuild GetFileVersion(this Assembly assembly, VersionNumberWithBuild defaultVersion)
        {
            var location = assembly?.Location;
            if (string.IsNullOrEmpty(location))
            {
                return defaultVersion;
            }

            return FileVersionInfo.GetVersionInfo(location).GetFileVersionNumber();
        }
    }
}
