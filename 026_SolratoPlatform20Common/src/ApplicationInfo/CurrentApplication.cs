using System.Diagnostics;
using System.Reflection;
using Solrato.Platform20.Common.Versioning;

namespace Solrato.Platform20.Common.ApplicationInfo
{
    /// <summary>
    /// Both fields are filled lazily on first access without locking.
    /// </summary>
    public static class CurrentApplication
    {
        static FileVersionInfo _fileVersionInfo;
        static SoftwareVersion _softwareInfo;

        /// <summary>
        /// Gets the FileVersionInfo of the current assembly.
        /// </summary>
        /// <value>The File version info.</value>
        static FileVersionInfo FileVersionInfo
        {
            get
            {
                if (_fileVersionInfo == null)
                {
                    // GetEntryAssembly returns null when called from unmanaged code or some hosts,
                    // so the executing assembly is used instead.
                    string entryAssemblyLocation = Assembly.GetEntryAssembly()?.Location;
                    if (string.IsNullOrEmpty(entryAssemblyLocation))
                    {
                        //Default to the executing assembly which could be different from the process
                        entryAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                    }
                    // Location may be empty, for example for an assembly loaded from bytes.
                    _fileVersionInfo = string.IsNullOrEmpty(entryAssemblyLocation) ? null : FileVersionInfo.GetVersionInfo(entryAssemblyLocation);
                }
                return _fileVersionInfo;
            }
        }

        public static SoftwareVersion Info
        {
            get
            {
                if (_softwareInfo == null)
                {
                    // A null is not cached, so each call retries reading the file version info.
                    if (FileVersionInfo == null)
                        return null; // We were not able to read the file version info
                    _softwareInfo = new SoftwareVersion(FileVersionInfo.ProductName,
                        FileVersionInfo.GetFileVersionNumber());
                }
                return _softwareInfo;
            }
        }
    }
}
