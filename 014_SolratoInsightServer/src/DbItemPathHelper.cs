using System;

namespace Solrato.Insight.Server
{
    /// <summary>
    /// Splits database item paths on '\\' only. A null path is treated as empty, so neither public
    /// method returns null.
    /// </summary>
    public static class DbItemPathHelper
    {
        /// <summary>
        /// Returns the directory of an item, eg. what <see cref="System.IO.Path.GetDirectoryName(string)"/> would do for an item in a file system, for a Solrato path.
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            var (directory, _) = GetDirectoryNameAndFileName(path ?? string.Empty);
            return directory;
        }

        /// <summary>
        /// Returns the filename of an item, eg. what <see cref="System.IO.Path.GetFileName(string)"/> would do for an item in a file system, for a Solrato path.
        /// </summary>
        public static string GetFileName(string path)
        {
            var (_, filename) = GetDirectoryNameAndFileName(path ?? string.Empty);
            return filename;
        }

        private static (string directory, string fileName) GetDirectoryNameAndFileName(string path)
        {
            const char sep = '\\';

            var lastSepIndex = path.LastIndexOf(sep);

            // Also hit by an empty path, since -1 == Length - 1: "" gives ("", ""). A trailing
            // separator is kept: "A\\B\\" gives ("A\\B\\", "").
            if (lastSepIndex == path.Length - 1)
            {
                // The path ends with a '\', treat it as a folder.
                return (path, string.Empty);
            }
            
            if (lastSepIndex == -1)
            {
                // If there are no '\'s, the path only contains a filename.
#pragma warning disable S2178 // This is not short-circuit semantics.
                return (string.Empty, path);
#pragma warning restore S2178
            }

            // A single leading separator gives no directory: "\\x" gives ("", "x").
            if (lastSepIndex == 0)
            {
                return (string.Empty, path.Substring(1));
            }

            // "A\\B\\c.txt" gives ("A\\B", "c.txt"); the separator belongs to neither part.
            var directory = path.Substring(0, lastSepIndex);
            var filename = path.Substring(lastSepIndex + 1);
            return (directory, filename);
        }
    }
}
