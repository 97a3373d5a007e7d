/*
 * Handles the diagnostics side of an instrument connection. Connect builds a background status
 * runner, an upload runner and an InstrumentDiagnostics object around the upload runner.
 * SetupAfterConnect takes the usage handler as its data source and starts the continuous status
 * command, whose output and exit turn into runtime error reports. CollectDiagnosticsFiles merges
 * the uploaded files with usage, history, status and error-log text. Disconnect disposes and
 * clears what Connect and SetupAfterConnect set.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class DiagnosticsHandler : IInstrumentModuleHandler, IInstrumentDiagnostics
    {
        /// <summary>
        /// Disconnect does not clear this, so StartPrefetchingDiagnosticsFiles can later rebuild
        /// Diagnostics for the same address without a new Connect from outside.
        /// </summary>
        private InstrumentAddress _instrumentAddress;
        /// <summary>
        /// Set in SetupAfterConnect and cleared in Disconnect; while it is null,
        /// CollectDiagnosticsFiles returns only the uploaded files.
        /// </summary>
        private IInstrumentData _instrumentData;
        private IInstrumentBackgroundRun _instrumentServiceStatusRunner;
        private IInstrumentRun _uploadRunner;

        public IInstrumentDiagnostics Diagnostics { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }
        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            Diagnostics = null;
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            var instrumentId = _instrumentAddress?.ToString() ?? "";
            // A repeated Connect for the same address, compared as text ignoring case, while
            // Diagnostics still exists keeps the current runners and any prefetched files. Any
            // other address builds new ones.
            if (Diagnostics != null && address.ToString().Equals(instrumentId, StringComparison.OrdinalIgnoreCase))
            {
                // Keep data
                return;
            }

            _instrumentAddress = address;

            _instrumentServiceStatusRunner = new InstrumentBackgroundRun(address);
            _uploadRunner = new InstrumentRun(address);

            var uploader = new InstrumentDiagnosticsUploader(_uploadRunner);
            Diagnostics = new InstrumentDiagnostics(uploader);
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // Must run after Connect, because the next call uses the status runner that Connect
            // creates.
            _instrumentData = handlerManager.GetModuleHandler<UsageHandler>();

            // Check status now and continuously
            _instrumentServiceStatusRunner.Start(Commands.ServiceStatus, ServiceStatusChanged, ServiceStatusExit);

            IsOnline = true;
        }

        private void ServiceStatusChanged(string output)
        {
            // Output is expected as key=value and is split at the first '=' only, so a value that
            // contains '=' stays whole. Lines without '=' or with a value ExitCode cannot parse
            // are ignored.
            var outputParts = output.Split(new[] { '=' }, 2);
            if (outputParts.Length != 2)
            {
                return;
            }
            ExitCode exitCode;
            if (!ExitCode.TryParse(outputParts[1], out exitCode))
            {
                return;
            }
            // Only error codes that are not aborts are reported; success and abort codes are
            // dropped.
            if (exitCode.IsAborted || !exitCode.IsError)
            {
                return;
            }
            RunTimeError.ReportError("Instrument service failure", exitCode);
        }

        /// <summary>
        /// Runs when the status command ends. Aborts, lost connections and the one listed code end
        /// it quietly; any other exit code is reported.
        /// </summary>
        private void ServiceStatusExit(ExitCode exitCode)
        {
            // Ignore when user closed the terminal.
            if (exitCode.IsAborted || exitCode.IsConnectionLost || exitCode.Equals(91, 16))
            {
                return;
            }

            RunTimeError.ReportError("Failed to monitor instrument services", exitCode);
        }

        #region Implementation of IInstrumentModuleHandler

        public void Disconnect()
        {
            // IsOnline is cleared before anything is disposed, and Diagnostics is released before
            // the upload runner its uploader was built on.
            IsOnline = false;

            Diagnostics?.Dispose();
            Diagnostics = null;

            _instrumentServiceStatusRunner?.Dispose();
            _instrumentServiceStatusRunner = null;
            _uploadRunner?.Dispose();
            _uploadRunner = null;

            _instrumentData = null;
        }

        public bool Abort()
        {
            // This always reports success; it only cancels any prefetch and empties the stored
            // files.
            Diagnostics?.CancelCollectionAndClear();
            return true;
        }

        public bool IsOnline { get; private set; }

        #endregion

        public void StartPrefetchingDiagnosticsFiles()
        {
            // The null error list is acceptable because Connect never uses it. SetupAfterConnect
            // is not rerun on this path, so the status command is not restarted and
            // _instrumentData stays as Disconnect left it.
            if (_instrumentAddress != null && Diagnostics == null)
            {
                Connect(_instrumentAddress, null);
            }
            Diagnostics?.StartPrefetchingDiagnosticsFiles();
        }

        private static string FormatInstrumentStatusToPlainText(IEnumerable<StatusDataItem> statusItems)
        {
            var returnValue = new StringBuilder();
            foreach (var item in statusItems)
            {
                // Each item becomes one Key=Value line ending in CRLF. For example, items (A,1)
                // and (B,2) give "A=1\r\nB=2\r\n", and no items give an empty string.
                returnValue.AppendFormat(CultureInfo.InvariantCulture, "{0}={1}\r\n", item.Key, item.Value);
            }
            return returnValue.ToString();
        }

        private static class Commands
        {
            internal const string ServiceStatus = @"Status ExitCode* -d1";
        }

        public IReadOnlyList<InstrumentDiagnosticsFile> CollectDiagnosticsFiles()
        {
            var returnValue = new List<InstrumentDiagnosticsFile>();

            // Without Diagnostics, an empty list is added, so only the usage-based files can
            // follow.
            returnValue.AddRange(Diagnostics?.CollectDiagnosticsFiles() ?? new List<InstrumentDiagnosticsFile>());

            if (_instrumentData != null)
            {
                returnValue.Add(new InstrumentDiagnosticsFile("UsageLog.txt", _instrumentData.GetInstrumentFormattedUsageData()));
                returnValue.Add(new InstrumentDiagnosticsFile("UsageLogHistory.txt", _instrumentData.GetInstrumentFormattedUsageHistory()));
                returnValue.Add(new InstrumentDiagnosticsFile("StatusData.txt", FormatInstrumentStatusToPlainText(_instrumentData.GetStatusData())));

                // The usage error log is added only when no uploaded file name ends with
                // "error.log", ignoring case. For example, an uploaded "Instrument_Error.log"
                // suppresses it.
                if (!returnValue.Any(f=>f.FileName.EndsWith("error.log", StringComparison.OrdinalIgnoreCase)))
                {
                    returnValue.Add(new InstrumentDiagnosticsFile("Error.log", _instrumentData.GetInstrumentErrorLog()));
                }
            }

            return returnValue;
        }

        public void CancelCollectionAndClear()
        {
            Diagnostics?.CancelCollectionAndClear();
        }

        public void Dispose()
        {
            // Releases the same objects as Disconnect but leaves the fields and IsOnline
            // unchanged.
            Diagnostics?.Dispose();
            _instrumentServiceStatusRunner?.Dispose();
            _uploadRunner?.Dispose();
        }
    }
}
