/*
 * Chooses the exit code list file for an instrument type and version. Candidate paths are gathered
 * in order: the file saved in settings, then files under the executable's folder, then under the
 * Solrato and Northwind Instruments subfolders of both Program Files folders, each searched
 * recursively for two name patterns. Each existing candidate is parsed in turn: a type-and-version
 * match wins; otherwise, with PreferAnyFileInMyDirectory set, the first type match wins. With no
 * type match, the first existing file is used, or an error info if there is none. Creating a new
 * finder cancels the previous finder's search through a static reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Settings = Solrato.InstrumentTerminal.Properties.Settings;

namespace Solrato.InstrumentTerminal
{
    public class InstrumentExitCodeListFinder
    {
        // CONSTANTS ============================
        const string ExitCodeListSearchPattern = "InstrumentExitCodeList*.txt";
        /// <summary>
        /// A file matching both patterns, e.g. "InstrumentExitCodeList.txt", is listed twice and
        /// may be parsed twice.
        /// </summary>
        const string ExitCodeListSearchPattern2 = "*ExitCodeList.txt";
        /// <summary>
        /// With this option we prefer any file found in MyDirectory.
        /// If false, only exit code lists that matches the instrument type and version will be accepted
        /// </summary>
        const bool PreferAnyFileInMyDirectory = true;
        // BACKING FIELDS =======================
        static InstrumentExitCodeListFinder PreviousFinder;

        public string InstrumentType { get; private set; }
        public string Version { get; private set; }

        public ExitCodeListInfo ExitCodeListInfo { get; private set; }
        /// <summary>
        /// Computed once in Initialize for the list that was chosen; fallback results are included.
        /// </summary>
        public bool IsPerfectMatch { get; private set; }

        public CancellationToken CancelToken { get; private set; }
        /// <summary>
        /// The next finder's Initialize cancels this source; the search checks it before each file.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

        public InstrumentExitCodeListFinder(string instrumentType, string version)
        {
            // A null or blank type becomes "", which IsMatch treats as matching every list.
            InstrumentType = string.IsNullOrWhiteSpace(instrumentType)
                ? ""
                : instrumentType;
            Version = version;

            Initialize();
        }

        public InstrumentExitCodeListFinder() : this(null, "99.99.99.99")
        {
        }

        /// <summary>
        /// Queries a connected instrument for its type and version before searching. Initialize
        /// runs in finally, so the search still happens when connecting or the command fails, using
        /// whatever type and version were set by then; an exception still propagates after the
        /// search.
        /// </summary>
        public InstrumentExitCodeListFinder(InstrumentAddress address)
        {
            try
            {
                using (InstrumentLink link = new InstrumentLink())
                {
                    link.ConnectAndWaitUntilOnline(address, 2000);
                    InstrumentType = link.ConnectionData.InstrumentType;
                    // Version used when the command fails or its reply has no VersionProduct line.
                    Version = "1.0.0.0";
                    ExitCode exitCode;
                    string consoleOutput;
                    if (!link.TryRunCommand("Status VersionProduct", 5000, out exitCode, out consoleOutput))
                    {
                        return;
                    }
                    // we have a connection!
                    Match symMatch =
                        Regex.Match(consoleOutput,
                            @"^VersionProduct=(\d+\.\d+\.\d+\.\d+)",
                            RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    if (symMatch.Success)
                    {
                        Version = symMatch.Groups[1].Value;
                    }
                }
            }
            finally
            {
                Initialize();
            }
        }

        private void AddFilesInFolder(string baseDirectory, List<string> listToPopulate)
        {
            // A missing folder contributes nothing instead of throwing.
            if (!Directory.Exists(baseDirectory))
                return;
            
            listToPopulate.AddRange(
                Directory.GetFiles(
                    baseDirectory,
                    ExitCodeListSearchPattern,
                    SearchOption.AllDirectories
                )
            );
            
            listToPopulate.AddRange(
                Directory.GetFiles(
                    baseDirectory,
                    ExitCodeListSearchPattern2,
                    SearchOption.AllDirectories
                )
            );
        }

        private void Initialize()
        {
            // Cancels the previous finder's source before this finder becomes the new previous
            // one; a cancelled search falls back to the first existing file.
            PreviousFinder?.CancellationTokenSource.Cancel();
            PreviousFinder = this;

            CancelToken = CancellationTokenSource.Token;

            List<string> cachedFiles = new List<string>();

            // first add the manually added file if we have any
            string manFile = Settings.Default.ManuallyAddedExitCodeListFile;
            // The file saved by the description dialog comes first, so with
            // PreferAnyFileInMyDirectory it is chosen whenever its type matches.
            if (!string.IsNullOrWhiteSpace(manFile) && File.Exists(manFile))
            {
                cachedFiles.Add(manFile);
            }
            
            AddFilesInFolder(Path.GetDirectoryName(Application.ExecutablePath), cachedFiles);
            AddFilesFromProgramFilesFolder(cachedFiles, "Solrato");
            AddFilesFromProgramFilesFolder(cachedFiles, "Northwind Instruments");

            // lets match the files to find the perfect match
            // if no match is found we'll have to use the best match to our standards
            ExitCodeListInfo info = FindInCachedFiles(cachedFiles, PreferAnyFileInMyDirectory);

            this.ExitCodeListInfo = info;
            // Rechecked for the chosen info, because the first type match or the fallback file may
            // not match the version.
            this.IsPerfectMatch = info.IsPerfectMatch(InstrumentType, Version);
        }

        private void AddFilesFromProgramFilesFolder(List<string> cachedFiles, string subfolderName)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), subfolderName);
            AddFilesInFolder(dir, cachedFiles);
            
            dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), subfolderName);
            AddFilesInFolder(dir, cachedFiles);
        }

        private ExitCodeListInfo GetFallbackFile(IEnumerable<string> cachedFiles)
        {
            // Only the first path that still exists is parsed; its type and version are not
            // checked.
            string file = cachedFiles.FirstOrDefault(File.Exists);

            if (string.IsNullOrWhiteSpace(file))
            {
                return ExitCodeListInfo.CreateErrorMessage(
                    "Cannot find any instrument exit code list (ex. 'InstrumentExitCodeList.txt')"
                );
            }

            return new ExitCodeListInfo(file);
        }

        private ExitCodeListInfo FindInCachedFiles(IEnumerable<string> cachedFiles, bool firstMatchIsBest)
        {
            // Materialized once so the same sequence is walked and can then be handed to the
            // fallback.
            var queue = cachedFiles.ToArray();

            ExitCodeListInfo firstMatch = null;
            foreach (string instrumentExitCodeList in queue)
            {
                if (CancelToken.IsCancellationRequested)
                {
                    // A cancelled search returns the first existing file regardless of its type.
                    return GetFallbackFile(queue); // cancel
                }

                if (!File.Exists(instrumentExitCodeList))
                {
                    continue;
                }

                ExitCodeListInfo info = new ExitCodeListInfo(instrumentExitCodeList);

                // first check for perfect match
                if (info.IsPerfectMatch(InstrumentType, Version))
                {
                    return info;
                }

                // then check for standard match
                if (!info.IsMatch(InstrumentType))
                    continue;

                if (firstMatchIsBest)
                    return info;

                if (firstMatch == null)
                {
                    firstMatch = info;
                }
            }

            if (firstMatch != null)
            {
                return firstMatch;
            }

            // No file matched the type, so the first existing file is used anyway.
            return GetFallbackFile(queue);
        }
    }
}
