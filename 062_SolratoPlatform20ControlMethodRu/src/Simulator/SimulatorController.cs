/*
 * Drives the instrument simulator for a method run. Initialize takes a concentration scale factor
 * from the first ConcUnit metadata found on an injection command. LoadAnalyteDataForTray turns the
 * analyte manager's data for a tray into CSV text, downloads it to the instrument and runs the
 * SimSensorgram load command. When there is no text, it clears the rack data instead. Results of
 * simulator commands arrive through OnSimulatorCommandReady, which keeps the first error until
 * TryGetAndClearPendingError reads and resets it. With no analyte manager, or when disabled, the
 * load and chip-info calls do nothing.
 */
using System;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal class SimulatorController : IPendingException, IDisposable
    {
        private readonly IInstrumentBackgroundRun _backgroundRunner;
        private readonly IInstrumentRun _runner;
        private readonly SimulatorAnalyteManager _analyteManager;
        /// <summary>
        /// Keeps the first error that was not an abort, until it is read and cleared.
        /// </summary>
        private ExitCode _pendingError;

        /// <summary>
        /// Null until Initialize runs; in that case LoadAnalyteDataForTray scales by 1.0.
        /// </summary>
        public double? ConcScaleFactor;

        public bool IsEnabled { get; private set; }

        public SimulatorController(IInstrumentBackgroundRun backgroundRunner, IInstrumentRun runner, SimulatorAnalyteManager analyteManager, bool enabled)
        {
            IsEnabled = enabled;
            _backgroundRunner = backgroundRunner;
            _runner = runner;
            _analyteManager = analyteManager;
        }

        public void OnSimulatorCommandReady(ExitCode exitCode)
        {
            // Aborts and successes are ignored. Later errors are dropped while an earlier one is
            // still pending.
            if (exitCode.IsAborted || !exitCode.IsError) return;
            if (_pendingError.IsError) return; //first error is reported
            _pendingError = exitCode;
        }

        public ExitCode LoadAnalyteDataForTray(int trayPositionId, Metadata.RackPositionsData positionsData)
        {
            if (_analyteManager == null || !IsEnabled) return ExitCode.NoError;

            // Position data is initialized once, from the first call's positionsData; later trays
            // reuse it.
            if (!_analyteManager.HasPositionsBeenInitialized)
            {
                _analyteManager.InitializePositionData(positionsData);
            }

            try
            {
                string command = _analyteManager.BuildAnalyteDataDefinitionForSimulator(
                    trayPositionId, ConcScaleFactor ?? 1.0);

                // An empty definition clears the simulator's rack data, so no analyte data stays
                // loaded for this tray.
                if (string.IsNullOrWhiteSpace(command))
                {
                    const int defaultTimeoutMs = 10000;
                    _runner.RunCommand("SimSensorgram ClearRackData", defaultTimeoutMs);
                    return ExitCode.NoError;                    
                }

                const int downloadTimeoutMs = 60000;
                // The file must be in place before the load command that reads the same path.
                _runner.DownloadTextFileToInstrument(command,
                        @"%TEMP%AnalyteData.csv", downloadTimeoutMs);

                const int extendedTimeout = 60000;
                _runner.RunCommand(@"SimSensorgram -l%TEMP%AnalyteData.csv", extendedTimeout);
                return ExitCode.NoError;

            }
            catch (InstrumentErrorException e)
            {
                return e.ExitCode;
            }
        }

        public void PassAnyUpdatedChipInfoToClient(IClientEventDispatcher clientEventDispatcher)
        {
            if (_analyteManager == null || !IsEnabled) return;
            // IsDefined is set by InitializeAnyUninitializedFields, and only when some ligand
            // value was given explicitly.
            if (!_analyteManager.Ligands.IsDefined) return;
            clientEventDispatcher.FireSimulatorUpdateChipInfo(new EventArgs.SimulatorUpdateChipInfoEventArgs(_analyteManager.Ligands));
        }

        /// <summary>
        /// Returns true when an error was pending, and resets the slot to NoError either way.
        /// </summary>
        public bool TryGetAndClearPendingError(out ExitCode returnedExitCode)
        {
            returnedExitCode = _pendingError;
            _pendingError = ExitCode.NoError;
            return returnedExitCode.IsError;
        }

        /// <summary>
        /// Applies only when the injection's metadata item is named ConcUnit. The first letter is
        /// checked case-sensitively: "mM" gives 1e-3, "uM" 1e-6, "nM" 1e-9 and "pM" 1e-12, while
        /// anything else gives 1.0. It still returns true for an unknown unit, which ends the
        /// search.
        /// </summary>
        private bool TryGetConcScaleFactor(RunContext context, InstrumentInjectionDataCommand command, ref double scaleFactor)
        {
            Metadata.MetadataItem item;
            if (!command.TryGetMetaData(context, out item)) return false;
            if (!item.Name.Equals("ConcUnit", StringComparison.OrdinalIgnoreCase)) return false;
            string scaleFactorText = item.TextValue;
            if (scaleFactorText.StartsWith("m", StringComparison.Ordinal))
            {
                scaleFactor = 1e-3;
            }
            else if (scaleFactorText.StartsWith("u", StringComparison.Ordinal))
            {
                scaleFactor = 1e-6;
            }
            else if (scaleFactorText.StartsWith("n", StringComparison.Ordinal))
            {
                scaleFactor = 1e-9;
            }
            else if (scaleFactorText.StartsWith("p", StringComparison.Ordinal))
            {
                scaleFactor = 1e-12;
            }
            else
            {
                scaleFactor = 1.0;
            }
            return true;
        }

        /// <summary>
        /// Scans every command of every AProg and returns the factor of the first injection command
        /// that has ConcUnit metadata. If none has it, the result is 1.0.
        /// </summary>
        private double FindFirstConcentrationScaleFactor(RunContext context)
        {
            double scaleFactor = 1.0;

            foreach (AProg aProg in context.MdlMethod.AProgList.Values)
            {
                foreach (InstrumentCommand command in aProg.CommandList)
                {
                    // 'command' can be an AProgCommand, that will not match, we also ignore non-first match
                    var injectionCommand = command as InstrumentInjectionDataCommand;
                    if (injectionCommand == null) continue;
                    if (!TryGetConcScaleFactor(context, injectionCommand, ref scaleFactor)) continue;
                    return scaleFactor;
                }
            }

            return scaleFactor;
        }

        public void Initialize(RunContext context)
        {
            ConcScaleFactor = FindFirstConcentrationScaleFactor(context);
        }

        public System.Exception GetPendingException(bool clear)
        {
            // Pending load errors come from the analyte manager; null when there is none.
            if (_analyteManager == null) return null;
            return _analyteManager.GetPendingException(clear);
        }
  
        #region IDisposable Members
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The finalizer-style path with disposing false does nothing. The lock and IsDisposed make
        /// repeated calls no-ops. The controller disposes both runners it was given, but not the
        /// analyte manager.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposing) return;
            lock (this)
            {
                if (IsDisposed) return;
                _backgroundRunner.Dispose();
                _runner.Dispose();
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
