/*
 * Builds an error report in the background and saves it as a zip on request. The constructor
 * starts instrument diagnostics prefetching and a LogCollector worker thread. That thread reads
 * log files, instrument logs, each IReportCollector's output and two config files into a Report,
 * then calls ReportGenerationReady on the same thread. Sub-reports added before that callback are
 * queued and merged into the Report when it arrives. SaveError blocks on a manual-reset event
 * until then, adds the error description and system info, and writes the zip. Dispose waits for
 * the worker thread and cancels the diagnostics collection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ProgramData;

namespace Solrato.Platform20.Common.ErrorReport
{
    public class ErrorReporter : IDisposable
    {
        private LogCollector LogCollector { get; set; }

        private Report Report { get; set; }

        /// <summary>
        /// Starts unsignaled and is set once by ReportGenerationReady. Because it is a manual-reset
        /// event it stays set, so every later SaveError call passes WaitOne at once. Dispose sets
        /// the field to null, which makes ReportGenerationReady skip both the Set and the
        /// completion handler.
        /// </summary>
        private ManualResetEvent _reportReadyEvent = new ManualResetEvent(false);

        private IInstrumentDiagnosticsCollector _instrumentDiagnosticsCollector;

        public LogCollectionCompletedHandler CompletedHandler { get; private set; }

        /// <summary>
        /// Holds sub-reports added while Report is still null; ReportGenerationReady moves them
        /// into the Report when collection finishes.
        /// </summary>
        private List<SubReport> IntermediateSubReportQueue = new List<SubReport>();

        /// <summary>
        ///  Create an ErrorReporter
        /// </summary>
        /// <param name="readConfigFile">If the config file should be read</param>
        /// <param name="instrumentLogs">Instrument diagnostic logs</param>
        /// <param name="logFileNames">Logfile names to read</param>
        /// <param name="collectors">Collectors that should run</param>
        /// <param name="instrumentDiagnosticsCollector">Instrument diagnostics collector</param>
        /// <param name="logCollectionCompleted">Action to execute when logcollection is completed</param>

        public ErrorReporter(bool readConfigFile, Dictionary<string, string> instrumentLogs, List<string> logFileNames, IEnumerable<IReportCollector> collectors, IInstrumentDiagnosticsCollector instrumentDiagnosticsCollector, LogCollectionCompletedHandler logCollectionCompleted)
        {
            // Both fields are assigned before StartLogCollection because the worker thread may
            // call ReportGenerationReady, which reads them, as soon as it starts.
            _instrumentDiagnosticsCollector = instrumentDiagnosticsCollector;
            CompletedHandler = logCollectionCompleted;
            // Prefetching starts first so diagnostics files can be fetched while the logs are
            // being read; ReportGenerationReady collects them later.
            _instrumentDiagnosticsCollector?.StartPrefetchingDiagnosticsFiles();
            
            LogCollector = new LogCollector(readConfigFile, logFileNames, instrumentLogs, collectors);
            // Returns at once; the report is built on a background thread named LogCollector and
            // then handed to ReportGenerationReady.
            LogCollector.StartLogCollection(ReportGenerationReady);
        }

        public void AddErrorSubReport(string fileName, string contents)
        {
            var subReport = new SubReport(fileName, contents);

            // Report is assigned only in ReportGenerationReady, so null here means log collection
            // has not finished yet.
            if (Report == null)
            {
                // The Report object may not be created yet so we 
                // adds the subReport to a queue and it will be
                // added later.
                IntermediateSubReportQueue.Add(subReport);
            }
            else
            {
                // Report.Add throws on a duplicate name, so an existing entry is removed first;
                // adding ErrorDescription.txt twice keeps only the second text.
                if (Report.Contains(subReport.FileName))
                {
                    Report.Remove(subReport.FileName);
                }

                Report.Add(subReport);
            }
        }

        public void SaveError(string fileName, string errorDescription)
        {
            // Blocks until ReportGenerationReady has signalled the event, so Report is non-null
            // and already holds every collected sub-report below.
            _reportReadyEvent.WaitOne();

            // Add errorDescription
            AddErrorSubReport("ErrorDescription.txt", errorDescription);

            // Add SystemInfo
            var si = new SystemInfoReader(_instrumentDiagnosticsCollector?.InstrumentType, _instrumentDiagnosticsCollector?.InstrumentId);
            // The reader gets the instrument type and id when a diagnostics collector exists, and
            // nulls otherwise.
            si.CollectData();
            var subReport = new SubReport(si.FileName, si.Data);

            // Added with Report.Add directly, so this throws ArgumentException if a sub-report
            // with the system-info file name is already in the report.
            Report.Add(subReport);

            // Writes every sub-report, including the two just added, into a new zip at fileName,
            // replacing any existing file.
            Report.SaveAsZip(fileName);
        }

        private void ReportGenerationReady(Report value)
        {
            // Runs on the LogCollector worker thread; after Dispose the collected report is
            // dropped and the event is not signalled.
            if (_disposed)
            {
                return;
            }

            Report = value;
            // A queued sub-report replaces any entry with the same name, as AddErrorSubReport
            // does once the Report exists.
            if (IntermediateSubReportQueue.Count > 0)
            {
                // Queued items are merged in the order they were added, so if two queued
                // sub-reports share a name, the later one replaces the earlier.
                foreach (var subReport in IntermediateSubReportQueue)
                {
                    if (Report.Contains(subReport.FileName))
                    {
                        Report.Remove(subReport.FileName);
                    }

                    Report.Add(subReport);
                }
            }

            if (_instrumentDiagnosticsCollector != null)
            {
                // Diagnostics files are gathered here, after prefetching began in the constructor,
                // and each is added under its own name.
                foreach (var file in _instrumentDiagnosticsCollector.CollectDiagnosticsFiles())
                {
                    Report.Add(file);
                }
            }
            // Null only after Dispose. Otherwise the event is set first so waiting SaveError calls
            // resume, then the completion handler runs on this worker thread.
            if (_reportReadyEvent != null)
            {
                _reportReadyEvent.Set();
                CompletedHandler.Invoke();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Free any held resourcces.
        /// </summary>
        /// <param name="disposing">managed/unmanaged resources.</param>
        /// <remarks>This method is called by the public Dispose method and the Finalize method.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Clearing the field also makes ReportGenerationReady skip signalling, since it
                // checks the field for null.
                if (_reportReadyEvent != null)
                {
                    _reportReadyEvent.Dispose();
                    _reportReadyEvent = null;
                }
                
                // LogCollector.Dispose waits for the worker thread, up to about four seconds when
                // it has to abort it.
                if (LogCollector != null)
                {
                    LogCollector.Dispose();
                    LogCollector = null;
                }

                // Stops any diagnostics fetching started by the constructor and drops the
                // reference.
                _instrumentDiagnosticsCollector?.CancelCollectionAndClear();
                _instrumentDiagnosticsCollector = null;
            }

            _disposed = true;
        }

        private bool _disposed;
    }

    /// <summary>
    /// Builds a Report on a background thread and passes it to a finish delegate. The log file list
    /// comes from the app config folders or from the given names, or it is empty.
    /// </summary>
    internal class LogCollector : IDisposable
    {
        public delegate void ReportFinishedHandler(Report report);

        public LogCollector(bool readConfigFile, List<string> logFileNames, Dictionary<string, string> instrumentLogs, IEnumerable<IReportCollector> collectors)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            _instrumentLogs = instrumentLogs;
            Collectors = collectors;
            // Config reading takes precedence over logFileNames; when neither applies, LogFiles is
            // an empty list so the worker's loop reads nothing.
            if (readConfigFile)
            {
                ReadConfigValues();
            }
            else if (logFileNames != null)
            {
                LogFiles = logFileNames;
            }
            else
            {
                LogFiles = new List<string>();
            }
        }

        /// <summary>
        ///     Called by the destructor.
        ///     GC.SuppressFinalize(true) doesn't prevent calling Finalize() for Disposed objects,
        ///     it's just preventing collecting it in the first place, so we explicitly have to
        ///     ignore it, once Dispose(true) has been called.
        /// </summary>
        ~LogCollector()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Free any held resourcces.
        /// </summary>
        /// <param name="disposing">managed/unmanaged resources.</param>
        /// <remarks>This method is called by the public Dispose method and the Finalize method.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Gives the worker two seconds to finish, then aborts it and waits two more
                // seconds; this happens only when disposing, not from the finalizer.
                if (!WorkerThread.Join(2000))
                {
                    WorkerThread.Abort();
                    WorkerThread.Join(2000);
                }
                WorkerThread = null;
            }

            _disposed = true;
        }

        Thread WorkerThread { get; set; }

        private readonly Dictionary<string, string> _instrumentLogs;

        private readonly ILogger _logger;

        private List<string> LogFiles { get; set; }

        public IEnumerable<IReportCollector> Collectors { get; }

        private bool _disposed;

        private void ReadConfigValues()
        {
            // Control, Logon and Eval folders are read in that order. This first call creates
            // LogFiles and the next two append to it. GatherFiles returns an empty array, never
            // null, for a missing setting or folder.
            var directories = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderControl"]);
            if (directories != null)
            {
                LogFiles = new List<string>(directories);
            }

            directories = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderLogon"]);
            if (directories != null)
            {
                var otherDirectories = new List<string>(directories);
                LogFiles.AddRange(otherDirectories);
            }

            directories = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderEval"]);
            if (directories != null)
            {
                var otherDirectories = new List<string>(directories);
                LogFiles.AddRange(otherDirectories);
            }
        }

        private static string[] GatherFiles(string logFilesFolder)
        {
            var files = new List<string>();
            // A missing or empty setting yields no files rather than an error.
            if (string.IsNullOrEmpty(logFilesFolder))
            {
                return new string[0];
            }

            // Environment variables in the setting, such as %ProgramData%, are expanded before the
            // folder check.
            var folder = Environment.ExpandEnvironmentVariables(logFilesFolder);

            if (!Directory.Exists(folder))
            {
                return new string[0];
            }

            var logFiles = Directory.GetFiles(folder, "*.log");
            foreach (var logFile in logFiles)
            {
                // Each *.log file name becomes the pattern name + ".*", so for app.log, files such
                // as app.log.1 and app.log.2 in the same folder are gathered.
                files.AddRange(Directory.GetFiles(folder, Path.GetFileName(logFile) + ".*"));
            }

            return files.ToArray();
        }

        /// <summary>
        /// Start collecting log files that are given in the logFiles-parameter in the constructor
        /// </summary>
        /// <param name="finishedHandler"></param>
        public void StartLogCollection(ReportFinishedHandler finishedHandler)
        {
            if (finishedHandler == null)
            {
                _logger.Error("LogCollector.StartLogCollection: Failed to start log collection since the finish delegate was null.");
                throw new ArgumentNullException(nameof(finishedHandler));
            }
            // A background thread does not keep the process alive; finishedHandler is called on
            // this thread.
            WorkerThread = new Thread(() => InternalStartLogCollection(finishedHandler))
            {
                Name = "LogCollector",
                IsBackground = true
            };
            WorkerThread.Start();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "A problem in reading any one of the files should not stop the whole process. Logging will inform enough for future investigations")]
        private void InternalStartLogCollection(ReportFinishedHandler finishedHandler)
        {
            // A fresh Report is built on each run and handed over only through finishedHandler at
            // the end.
            var report = new Report();

            foreach (var logFile in LogFiles)
            {
                var intrareportName = Path.GetFileName(logFile);
                // Entries are named after their folder, and a folder called log is skipped in
                // favour of its parent. For example, C:\Data\My App\log\app.log becomes
                // MyApp/app.log once spaces are removed.
                var parentDir = GetParentDirectoryName(logFile, IgnoredParentDirectoryNames);
                if (parentDir != null)
                {
                    intrareportName = parentDir.Replace(" ", "") + "/" + intrareportName;
                }
                try
                {
                    string content;
                    // A missing file gives empty content rather than an exception, so
                    // FileNotFoundException arises only if the file disappears between the
                    // existence check and opening it.
                    ReadTextFile(logFile, out content);
                    var subReport = new SubReport(intrareportName, content);
                    report.Add(subReport);
                }
                catch (FileNotFoundException)
                {
                    _logger.Error(string.Format(CultureInfo.CurrentCulture, "LogCollector.InternalStartLogCollection: Failed to read the file {0} and create a sub report out of it.", logFile));
                }
                catch (Exception ex)
                {
                    // Any other failure, including a duplicate sub-report name from Report.Add, is
                    // logged and that file is skipped, so the remaining files are still read.
                    _logger.Error(ex);
                }
            }

            // Add instrument logs
            if (_instrumentLogs != null)
            {
                foreach (var keyValue in _instrumentLogs)
                {
                    // Entries with a null key, or with an empty value or a value equal to Not
                    // Connected in any letter case, are left out.
                    if (keyValue.Key != null && keyValue.Value != null && !string.IsNullOrEmpty(keyValue.Value) && !keyValue.Value.Equals("Not Connected", StringComparison.OrdinalIgnoreCase))
                    {
                        var subReport = new SubReport(keyValue.Key, keyValue.Value);
                        report.Add(subReport);
                    }
                }
            }

            // Each collector runs in its own try, so one failing collector does not stop the
            // others or the report.
            foreach (var collector in Collectors)
            {
                try
                {
                    collector.Collect(report);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            }

            // Both config files are always added; a missing one is added with empty content.
            var filePath = Folders.Solrato("connections.config");
            AddFileToReport(report, filePath, "connections.config");

            var filePath2 = Folders.Solrato("license.config");
            AddFileToReport(report, filePath2, "license.config");

            // Hands the finished report to the caller's delegate, which for ErrorReporter is
            // ReportGenerationReady.
            finishedHandler.Invoke(report);
        }

        /// <summary>
        /// Matched with default string equality, so the match is case-sensitive and a folder named
        /// Log is not skipped.
        /// </summary>
        private static readonly IEnumerable<string> IgnoredParentDirectoryNames = new List<string>() { "log" };

        private static string GetParentDirectoryName(string s, IEnumerable<string> ignoredParentDirectoryNames)
        {
            string parentDirName = Path.GetFileName(Path.GetDirectoryName(s));

            // When the direct parent is ignored, the grandparent's name is used instead.
            if (ignoredParentDirectoryNames.Contains(parentDirName))
            {
                parentDirName = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(s)));
            }

            return parentDirName;
        }

        /// <summary>
        /// Create a SubReport out of a file and adds to the report.
        /// </summary>
        /// <param name="report">Report to add the subreport to</param>
        /// <param name="fileName">Name of the file to add</param>
        /// <param name="reportPath">The path of the file in the report</param>
        private static void AddFileToReport(Report report, string fileName, string reportPath)
        {
            ReadTextFile(fileName, out var content);
            var subReport = new SubReport(reportPath, content);
            report.Add(subReport);
        }

        /// <summary>
        /// Read a file
        /// </summary>
        /// <param name="fullFileName">File name</param>
        /// <param name="fileContent">Content of the file</param>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Disposing multiple times a stream writer doesn't have any side effects and this is a temporary solution until this design is changed to something better in the future.")]
        private static void ReadTextFile(string fullFileName, out string fileContent)
        {
            // Missing files give an empty string instead of throwing.
            if (!File.Exists(fullFileName))
            {
                fileContent = string.Empty;
                return;
            }
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var fileStream = File.Open(fullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var sr = new StreamReader(fileStream))
                {
                    fileContent = sr.ReadToEnd();
                }
            }
        }
    }
}
