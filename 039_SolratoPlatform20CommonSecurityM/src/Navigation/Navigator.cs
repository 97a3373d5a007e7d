/*
 * Launches the Control or Evaluation application as a separate process, or raises an event for
 * navigation inside the running application. The StartAnotherApplication overloads format the
 * target kind, id and optional version as arguments and put a database parameter, built from the
 * connection string settings, in front of them. The executable is looked for first in the
 * installation folder given by Folders and then beside the executing assembly. Open starts
 * nothing; it only forwards the target to OpenFolderItem subscribers.
 */
using Solrato.Platform20.Common.ProgramData;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.SecurityManagement.Navigation
{
    public class Navigator : INavigator
    {
        private readonly ConnectionStringSettings _connectionStringSettings;

        public Navigator(ConnectionStringSettings connectionStringSettings)
        {
            _connectionStringSettings = connectionStringSettings;
        }

        /// <summary>
        /// The arguments become the enum name of itemType followed by the Guid in its default
        /// hyphenated form, formatted with the invariant culture.
        /// </summary>
        public void StartAnotherApplication(SolratoInsightApplicationType applicationType, NavigationTarget itemType, Guid itemId)
        {
            var arguments = FormattableString.Invariant($"{itemType} {itemId}");
            StartAnotherApplication(applicationType, arguments);
        }

        /// <summary>
        /// Same as the overload above, with the version appended as a third argument.
        /// </summary>
        public void StartAnotherApplication(SolratoInsightApplicationType applicationType, NavigationTarget itemType, Guid itemId, int itemVersion)
        {
            var arguments = FormattableString.Invariant($"{itemType} {itemId} {itemVersion}");
            StartAnotherApplication(applicationType, arguments);
        }

        public void StartAnotherApplication(SolratoInsightApplicationType applicationType, string arguments)
        {
            // Null settings give a null name, which falls through to -noalias with an empty quoted
            // string.
            var databaseName = _connectionStringSettings?.Name;
            string databaseParameter;

            // A usable name is passed with -alias. An empty name, or the literal "DB alias
            // missing" in any letter case, passes the whole connection string with -noalias
            // instead.
            if ((databaseName != null) && !string.IsNullOrEmpty(databaseName) && !databaseName.Equals("DB alias missing", StringComparison.OrdinalIgnoreCase))
            {
                databaseParameter = "-alias " + QuoteArgument(databaseName);
            }
            else
            {
                databaseParameter = "-noalias " + QuoteArgument(_connectionStringSettings?.ConnectionString);
            }

            var startFileName = GetPathAndFilename(applicationType);
            // When no executable was found, the working directory falls back to the installation
            // folder for the application type, which is empty for any other type.
            var workingDirectory = string.IsNullOrEmpty(startFileName) ? GetPath(applicationType) : Path.GetDirectoryName(startFileName);
            // The database parameter always comes before the caller's arguments.
            var allArguments = databaseParameter + " " + arguments;
            Process.Start(new ProcessStartInfo { FileName = startFileName, Arguments = allArguments, WorkingDirectory = workingDirectory });
        }

        /// <summary>
        /// Checks the same path StartAnotherApplication would use; the empty path from a failed
        /// search gives false.
        /// </summary>
        public bool IsAnotherApplicationInstalled(SolratoInsightApplicationType applicationType)
        {
            var startFileName = GetPathAndFilename(applicationType);
            return File.Exists(startFileName);
        }

        /// <summary>
        /// Only raises OpenFolderItem, and nothing happens when no handler is attached.
        /// </summary>
        public void Open(NavigationTarget itemType, Guid itemId)
        {
            OpenFolderItem?.Invoke(this, new NavigationItemEventArgs { ItemType = itemType, ItemId = itemId });
        }

        public void Open(NavigationTarget itemType, Guid itemId, int itemVersion)
        {
            OpenFolderItem?.Invoke(this,
                                   new NavigationItemEventArgs { ItemType = itemType, ItemId = itemId, ItemVersion = itemVersion
                                   });
        }

        /// <summary>
        /// Declared as a plain EventHandler, so handlers receive EventArgs and must cast it to
        /// NavigationItemEventArgs.
        /// </summary>
        public event EventHandler OpenFolderItem;

        /// <summary>
        /// Quotes one argument by the Windows command-line rules. Backslashes before a quote are
        /// doubled and the quote is escaped, so a"b becomes "a\"b". Trailing backslashes are
        /// doubled, so C:\dir\ becomes "C:\dir\\" and the closing quote stays unescaped. Null
        /// becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Searches the installation folder for the type first, then the folder of the executing
        /// assembly, for *Control.exe or *Evaluation.exe. It returns the first match found, or an
        /// empty string when neither search finds one or the type is neither Control nor
        /// Evaluation.
        /// </summary>
        private static string GetPathAndFilename(SolratoInsightApplicationType applicationType)
        {
            string fileNameToStart = string.Empty;
            string location = string.Empty;
            if (applicationType == SolratoInsightApplicationType.Control)
            {
                location = Folders.ControlSoftwareInstallationPath();
                fileNameToStart = FilenameToStart(location, "*Control.exe");
            }
            else if (applicationType == SolratoInsightApplicationType.Evaluation)
            {
                location = Folders.EvaluationSoftwareInstallationPath();
                fileNameToStart = FilenameToStart(location, "*Evaluation.exe");
            }

            if (!string.IsNullOrWhiteSpace(fileNameToStart))
            {
                return Path.Combine(location, fileNameToStart);
            }

            // FolderPath was not found for control or evaluation on the computer. Next search is to find control or evaluation in the same location as this application.

            location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (location == null)
            {
                return string.Empty;
            }

            if (applicationType == SolratoInsightApplicationType.Control)
            {
                fileNameToStart = FilenameToStart(location, "*Control.exe");
            }
            else if (applicationType == SolratoInsightApplicationType.Evaluation)
            {
                fileNameToStart = FilenameToStart(location, "*Evaluation.exe");
            }

            if (string.IsNullOrWhiteSpace(fileNameToStart))
            {
                return string.Empty;
            }

            return Path.Combine(location, fileNameToStart);
        }

        /// <summary>
        /// Returns only the installation folder for the type, or an empty string for any other
        /// type.
        /// </summary>
        private static string GetPath(SolratoInsightApplicationType applicationType)
        {
            string location = string.Empty;
            if (applicationType == SolratoInsightApplicationType.Control)
            {
                location = Folders.ControlSoftwareInstallationPath();
                FilenameToStart(location, "*Control.exe");
            }
            else if (applicationType == SolratoInsightApplicationType.Evaluation)
            {
                location = Folders.EvaluationSoftwareInstallationPath();
                FilenameToStart(location, "*Evaluation.exe");
            }

            return location;
        }

        /// <summary>
        /// Returns the first file matching the wildcard, in the order the file system lists them,
        /// or an empty string when the folder is missing or has no match. Directory.GetFiles
        /// returns entries prefixed with location rather than bare file names.
        /// </summary>
        private static string FilenameToStart(string location, string fileName)
        {
            if (!Directory.Exists(location))
            {
                return string.Empty;
            }

            string fileNameToStart = string.Empty;
            var filePaths = Directory.GetFiles(location, fileName);
            if (filePaths.Any())
            {
                fileNameToStart = filePaths.First();
            }

            return fileNameToStart;
        }
    }
}
