using System;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains usage configuration
    /// </summary>
    public sealed class UsageConfiguration
    {
        /// <summary>
        /// Constructor of usage configuration
        /// </summary>
        /// <param name="usageFilePath">path of the usage file</param>
        /// <param name="backupDirectory">directory to back up the usage file to</param>
        /// <param name="filter">filter used to reset usage</param>
        public UsageConfiguration(string usageFilePath, string backupDirectory, string filter)
        {
            // All three are required and are not checked as paths. Empty strings pass.
            UsageFilePath = usageFilePath ?? throw new ArgumentNullException(nameof(usageFilePath));
            BackupDirectory = backupDirectory ?? throw new ArgumentNullException(nameof(backupDirectory));
            Filter = filter ?? throw new ArgumentNullException(nameof(filter));
        }

        /// <summary>
        /// The path to that file where usage is stored
        /// </summary>
        public string UsageFilePath { get; }

        /// <summary>
        /// The directory to backup the usage file to
        /// </summary>
        public string BackupDirectory { get; }

        /// <summary>
        /// The filter used to reset usage
        /// </summary>
        public string Filter { get; }
    }
}
