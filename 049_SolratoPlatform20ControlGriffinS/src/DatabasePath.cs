using System;
using System.Linq;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// A run's save-as name split into its database folder path and file name. A name without a
    /// folder goes into the default folder; both separators are accepted.
    /// </summary>
    internal class DatabasePath
    {
        private const string RootFolderName = "Root";

        public DatabasePath(string saveAsName, string defaultFolderPath)
        {
            var path = saveAsName.Replace('\\', '/');
            var separator = path.LastIndexOf('/');
            FileName = path.Substring(separator + 1).Trim();
            FolderPath = separator < 0 ? defaultFolderPath : path.Substring(0, separator);
        }

        public string FolderPath { get; }

        public string FileName { get; }

        public bool IsValidRootFolder()
        {
            return FolderPath.Split('/')[0].Trim().Equals(RootFolderName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The file name and every folder name must be non-blank.
        /// </summary>
        public bool IsValid()
        {
            return FolderPath.Split('/').Concat(new[] { FileName }).All(name => !string.IsNullOrWhiteSpace(name));
        }
    }
}
