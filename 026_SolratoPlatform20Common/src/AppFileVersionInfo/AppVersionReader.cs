/*
 * Lazily reads the file version info of the entry assembly and caches it in a static field. It
 * falls back to the executing assembly when there is no entry assembly or its location is empty.
 */
using System.Reflection;
using System.Diagnostics;

namespace Solrato.Platform20.Common.AppFileVersionInfo
{
    /// <summary>
    /// Application Version Reader - gets application version info from 
    /// Assembly.GetEntryAssembly()
    /// </summary>
    public static class AppVersionReader
    {
        private static FileVersionInfo _fileVersionInfo = null;
        public static FileVersionInfo FileVersionInfo
        {
            get
            {
                if (_fileVersionInfo == null)
                {
                    string path = Assembly.GetEntryAssembly()?.Location;

                    if (string.IsNullOrEmpty(path))
                    {
                        path = Assembly.GetExecutingAssembly().Location;
                    }

                    // With no usable path the cache stays null, so every later read tries again
                    // and returns null.
                    _fileVersionInfo = !string.IsNullOrEmpty(path) ? FileVersionInfo.GetVersionInfo(path) : null;
                }

                return _fileVersionInfo;
            }
        }
    }
}
