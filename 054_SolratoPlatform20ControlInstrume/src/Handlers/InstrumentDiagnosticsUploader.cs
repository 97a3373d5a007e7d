/*
 * Gathers diagnostic files from an instrument through an IInstrumentRun and returns them as a list
 * of InstrumentDiagnosticsFile entries. UploadAll runs a fixed sequence: it asks two spy processes
 * to flush, capturing command output instead when a flush fails. It then lists instrument folders
 * with DIR commands and uploads each listed file, captures the config output, and finally walks
 * the dump-file subfolders. Every step checks the shared cancellation token, so a cancelled run
 * returns a partial list rather than throwing. Failures other than a lost connection become
 * entries that carry failure text in place of file content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class InstrumentDiagnosticsUploader : IDisposable
    {
        public const string FlashDiskFolder = "%Flash%";
        public const string DumpFilesFolder = "%Flash%DumpFiles";
        public const string LogFolder = "%Log%";

        /// <summary>
        /// Accepts only listing lines that start with whitespace and captures the rest as the file
        /// name; other lines, such as the "&lt;Dir&gt;" lines CollectDumpFiles looks for, are
        /// skipped.
        /// </summary>
        private static readonly Regex _fileRegex = new Regex(@"\A\s+(.*)",
            RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Owned by this instance, because Dispose disposes it. The constructor does not check it
        /// for null.
        /// </summary>
        private readonly IInstrumentRun _runner;

        public InstrumentDiagnosticsUploader(IInstrumentRun runner)
        {
            _runner = runner;
        }

        /// <summary>
        /// Always returns an entry. On a failed upload the entry keeps the requested name but holds
        /// a message with the exit code instead of the bytes, so one unreadable file doesn't stop
        /// the rest of a directory.
        /// </summary>
        private InstrumentDiagnosticsFile UploadBinaryFile(string fullFileName)
        {
            if (_runner.TryUploadBinaryFileFromInstrument(fullFileName, 120000, out var exitCode,
                out var content))
            {
                return new InstrumentDiagnosticsFile(fullFileName, content);
            }

            return new InstrumentDiagnosticsFile(fullFileName,
                string.Format(CultureInfo.InvariantCulture, "Failed to upload file: {0}", exitCode));
        }

        /// <summary>
        /// Same contract as UploadBinaryFile but for text content; the failure message also repeats
        /// the file name.
        /// </summary>
        private InstrumentDiagnosticsFile UploadTextFile(string fullFileName)
        {
            if (_runner.TryUploadTextFileFromInstrument(fullFileName, 120000, out var exitCode, out var content))
            {
                return new InstrumentDiagnosticsFile(fullFileName, content);
            }

            return new InstrumentDiagnosticsFile(fullFileName,
                string.Format(CultureInfo.InvariantCulture, @"Failed to upload file '{0}': {1}", fullFileName, exitCode));
        }

        /// <summary>
        /// Lists one instrument directory and passes each listed name to uploadFileFunction, so the
        /// caller chooses text or binary handling. Cancellation, a lost connection and the one exit
        /// code checked below all give an empty list. Any other listing failure gives a single
        /// "Dir-ExitCode.txt" entry, so several failing directories can each add an entry with that
        /// same name.
        /// </summary>
        private IEnumerable<InstrumentDiagnosticsFile> UploadDirectoryContent(string instrumentDirectoryAlias,
            Func<string, InstrumentDiagnosticsFile> uploadFileFunction, CancellationToken cancellationToken,
            string matchPattern = "")
        {
            var results = new List<InstrumentDiagnosticsFile>();

            if (string.IsNullOrWhiteSpace(matchPattern))
            {
                matchPattern = "";
            }
            else
            {
                // Example: FlashDiskFolder with "*.log" builds "DIR %Flash%\*.log -c2,4 -f -q
                // -$NOLOG"; an empty or whitespace pattern leaves the alias alone.
                matchPattern = @"\" + matchPattern;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return results;
            }

            var commandLine = FormattableString.Invariant($"DIR {instrumentDirectoryAlias}{matchPattern} -c2,4 -f -q -$NOLOG");
            if (!_runner.TryRunCommand(commandLine, 10000, out var exitCode, out var output))
            {
                if (exitCode.IsConnectionLost)
                {
                    return results;
                }

                if (exitCode.Equals(1002, 100, 2))
                {
                    return results;
                }

                results.Add(new InstrumentDiagnosticsFile("Dir-ExitCode.txt",
                    FormattableString.Invariant($"CommandLine: {commandLine}\r\nExitCode: {exitCode}")));
                return results;
            }

            var fileNames = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var listEntry in fileNames)
            {
                // Checked before each file, so files uploaded before cancellation are kept.
                if (cancellationToken.IsCancellationRequested)
                {
                    return results;
                }

                var match = _fileRegex.Match(listEntry);
                if (!match.Success)
                {
                    continue;
                }

                var fileName = match.Groups[1].Value;
                results.Add(uploadFileFunction(fileName));
            }

            return results;
        }

        /// <summary>
        /// Lists the DumpFiles folder and uploads, as binary, the contents of each subfolder it
        /// reports. Unlike UploadDirectoryContent, no exit code is treated as an empty listing
        /// here.
        /// </summary>
        private IEnumerable<InstrumentDiagnosticsFile> CollectDumpFiles(CancellationToken cancellationToken)
        {
            var results = new List<InstrumentDiagnosticsFile>();

            if (cancellationToken.IsCancellationRequested)
            {
                return results;
            }

            var commandLine = FormattableString.Invariant($"DIR {DumpFilesFolder} -c2,4 -f -q -$NOLOG");
            if (!_runner.TryRunCommand(commandLine, 10000, out var exitCode, out var output))
            {
                if (exitCode.IsConnectionLost)
                {
                    return results;
                }

                results.Add(new InstrumentDiagnosticsFile("Dir-ExitCode.txt",
                    FormattableString.Invariant($"CommandLine: {commandLine}\r\nExitCode: {exitCode}")));
                return results;
            }

            var directoryNames = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The captured remainder of a "<Dir>" line is passed unchanged as the directory alias,
            // with no file pattern.
            var directoryMatchRegex = new Regex(@"\A<Dir>\s+(.*)",
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (var listEntry in directoryNames)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return results;
                }

                var match = directoryMatchRegex.Match(listEntry);
                if (match.Success)
                {
                    var instrumentDirectory = match.Groups[1].Value;
                    results.AddRange(UploadDirectoryContent(instrumentDirectory, UploadBinaryFile, cancellationToken));
                }
            }

            return results;
        }

        /// <summary>
        /// Returns false only on cancellation or a lost connection. Any other command failure still
        /// returns true, with a file holding the command line and exit code. On success each
        /// newline is converted to Environment.NewLine.
        /// </summary>
        private bool TryCollectCommandOutput(string commandLine, string fileName, CancellationToken cancellationToken,
            out InstrumentDiagnosticsFile diagnosticsFile)
        {
            diagnosticsFile = null;
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            if (!_runner.TryRunCommand(commandLine, 20000, out var exitCode, out var content))
            {
                if (exitCode.IsConnectionLost)
                {
                    return false;
                }

                content = FormattableString.Invariant($"CommandLine: {commandLine}\r\nExitCode: {exitCode}");
            }
            else
            {
                content = content.Replace("\n", Environment.NewLine);
            }

            diagnosticsFile = new InstrumentDiagnosticsFile(fileName, content);
            return true;
        }

        /// <summary>
        /// Invokes fallback only when the flush command fails for a reason other than a lost
        /// connection; a successful flush collects nothing here. The fallback may be null.
        /// </summary>
        public void FlushSpyProcess(string command, List<InstrumentDiagnosticsFile> diagnosticsFiles, CancellationToken cancellationToken,
            Action fallback)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (!_runner.TryRunCommand(FormattableString.Invariant($"{command} flush -w20 -$NOLOG"), 25000, out var exitCode, out var output))
            {
                if (exitCode.IsConnectionLost)
                {
                    return;
                }

                fallback?.Invoke();
            }
        }

        /// <summary>
        /// The result order follows the call order: spy fallbacks, flash text files (os*.txt,
        /// *.log, *.bak), every file in the log folder, StatusFile.ini, Config.txt, then dump
        /// files. The fallback lambdas add to diagnosticsFiles when FlushSpyProcess invokes them.
        /// </summary>
        public IReadOnlyList<InstrumentDiagnosticsFile> UploadAll(CancellationToken cancellationToken)
        {
            var diagnosticsFiles = new List<InstrumentDiagnosticsFile>();
            FlushSpyProcess("UsageLogSpy", diagnosticsFiles, cancellationToken, () =>
            {
                if (TryCollectCommandOutput("list -$DOS %flash%UsageLog.ini", "UsageLog.txt", cancellationToken, out var usageLogDiagnostics))
                {
                    diagnosticsFiles.Add(usageLogDiagnostics);
                }

                if (TryCollectCommandOutput("list -$DOS -$NOLOG %flash%UsageLogHistory.ini", "UsageLogHistory.txt", cancellationToken, out var usageLogHistoryDiagnostics))
                {
                    diagnosticsFiles.Add(usageLogHistoryDiagnostics);
                }
            });

            FlushSpyProcess("StatusSpy", diagnosticsFiles, cancellationToken, () =>
            {
                if (TryCollectCommandOutput("status -$DOS -f=", "StatusData.txt", cancellationToken, out var statusDiagnostics))
                {
                    diagnosticsFiles.Add(statusDiagnostics);
                }
            });

            // Instrument
            diagnosticsFiles.AddRange(UploadDirectoryContent(FlashDiskFolder, UploadTextFile, cancellationToken, "os*.txt"));
            diagnosticsFiles.AddRange(UploadDirectoryContent(FlashDiskFolder, UploadTextFile, cancellationToken, "*.log"));
            diagnosticsFiles.AddRange(UploadDirectoryContent(FlashDiskFolder, UploadTextFile, cancellationToken, "*.bak"));

            // Log
            diagnosticsFiles.AddRange(UploadDirectoryContent(LogFolder, UploadTextFile, cancellationToken, "*.*"));

            // StatusFile.ini
            diagnosticsFiles.AddRange(UploadDirectoryContent(FlashDiskFolder, UploadTextFile, cancellationToken, "StatusFile.ini"));

            // Command outputs
            if (TryCollectCommandOutput("config -p", "Config.txt", cancellationToken, out var configDiagnostics))
            {
                diagnosticsFiles.Add(configDiagnostics);
            }

            // DumpFiles
            diagnosticsFiles.AddRange(CollectDumpFiles(cancellationToken));

            return diagnosticsFiles;
        }

        public void Dispose()
        {
            // The null check lets Dispose run with a null runner.
            _runner?.Dispose();
        }
    }
}
