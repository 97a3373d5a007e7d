/*
 * Keeps a local copy of the instrument's license HTML file in step with the instrument. After
 * connecting it starts a background task that asks the instrument for the license file's CRC. That
 * CRC is compared with the CRC of the local copy, and the file is uploaded only when they differ
 * or the local copy is missing. Disconnect and Abort kill any command running on the shared
 * runner.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal sealed class LicenseHandler : IInstrumentModuleHandler
    {
        private const string InstrumentLicensesFileName = "InstrumentLicenses.html";
        private readonly string _instrumentLicensesFile;
        private IInstrumentRun _runner;
        private InstrumentAddress _address;
        private ILogger _logger;

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public LicenseHandler()
        {
            // Local target path, resolved once under the control-software folder.
            _instrumentLicensesFile = Folders.ControlSoftware(InstrumentLicensesFileName);
            _logger = LogManager.GetLogger(this);
        }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            _address = address;
            _runner = new InstrumentRun(address);
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            IsOnline = true;
            // Not awaited, so connection setup doesn't wait for the license check;
            // CheckAndUploadInstrumentLicenses logs its errors.
            Task.Factory.StartNew(CheckAndUploadInstrumentLicenses, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        private void DoCheckAndUploadInstrumentLicenses()
        {
            // Check isn't done on SC4R instruments.
            if (_runner.ConnectionData.FirmwareType.Equals("E141", StringComparison.OrdinalIgnoreCase) ||            // SC4R
                _runner.ConnectionData.FirmwareType.Equals("Congatec Conga-QMX6", StringComparison.OrdinalIgnoreCase)) // SC4R+
            {
                return;
            }

            var fileNameOnInstrument = @"%flash%license\license.html";
            var commandLine = string.Concat("crc -nf ", fileNameOnInstrument);
            if (!_runner.TryRunCommand(commandLine, 5000, out var exitCode, out var output))
            {
                if (exitCode.LibraryId == 1 && exitCode.ErrorCode == 404)
                {
                    // License file does not exist on this instrument.
                    return;
                }

                // Aborted commands are not logged, so an Abort or Disconnect during the check
                // stays quiet.
                if ((exitCode.IsAborted == false))
                {
                    _logger.Error($"\"{commandLine}\" - {exitCode}");
                }

                return;
            }

            // Example: "0x1A2B3C4D" becomes "1A2B3C4D" and parses to 0x1A2B3C4D.
            // NumberStyles.HexNumber allows surrounding whitespace but not the "0x" prefix, so the
            // prefix is stripped first.
            if (output.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                output = output.Substring(2);
            }

            if (!uint.TryParse(output, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var crcOnInstrument))
            {
                _logger.Error("\"" + commandLine + "\" - failed to parse CRC: \"" + output + "\"");
                return;
            }
            // The upload is skipped only when the local file exists and its CRC equals the
            // instrument's.
            if ((File.Exists(_instrumentLicensesFile)) &&
                (Crc.GetFileCrc(_instrumentLicensesFile) == crcOnInstrument))
            {
                _logger.Debug("License \"" + _instrumentLicensesFile + "\" is up to date");
                return;
            }

            _logger.Debug("License \"" + _instrumentLicensesFile + "\" needs to be uploaded");
            if (!_runner.TryUploadBinaryFileFromInstrument(fileNameOnInstrument, 300000, out exitCode, out var content))
            {
                if (exitCode.IsAborted == false)
                {
                    _logger.Error($"Failed to upload {fileNameOnInstrument} - {exitCode}");
                }

                return;
            }

            // Overwrites any existing local copy with the uploaded bytes.
            File.WriteAllBytes(_instrumentLicensesFile, content);
        }

        /// <summary>
        /// Runs on a task nobody awaits, so every exception is caught and logged here instead of
        /// being lost with the task.
        /// </summary>
        private void CheckAndUploadInstrumentLicenses()
        {
            try
            {
                DoCheckAndUploadInstrumentLicenses();
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to check/upload instrument license: " + ex.Message);
                _logger.Error(ex);
            }
        }

        public void Disconnect()
        {
            IsOnline = false;
            // Killing the running command first interrupts a long upload in the background task;
            // Abort does the same but keeps the runner.
            _runner?.KillCommmand();
            _runner?.Dispose();
            _runner = null;
        }

        public bool Abort()
        {
            _runner?.KillCommmand();
            return true;
        }

        public bool IsOnline { get; private set; }
    }
}
