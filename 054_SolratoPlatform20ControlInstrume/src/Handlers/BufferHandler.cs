/*
 * Mirrors the instrument's buffer selector option and buffer position into an InstrumentBuffer and
 * starts buffer position changes. Connect stores the address and runners, adds key handlers to a
 * key-value monitor and starts a status command naming both keys. Each received value passes
 * through a validating setter into the InstrumentBuffer. Buffer events stay off until the monitor
 * sends Go or stops for a reason other than abort. Connect must run before ConfirmBufferPosition
 * or ChangeBufferPosition can reach the instrument, and Disconnect or Dispose releases the runners
 * and the monitor.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;
using IInstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentKeyValueMonitor;
using InstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentBackgroundRun;
using InstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentKeyValueMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class BufferHandler : IInstrumentModuleHandler, IBufferName, IDisposable
    {
        #region Private fields

        private readonly UsageHandler _usageHandler;
        private readonly InstrumentBuffer _instrumentBuffer;

        /// <summary>
        /// These key names serve both as monitor keys and, with KeyConfirmedSuffix appended, as the
        /// keys written by ConfirmBufferPosition.
        /// </summary>
        public const string KeyBufferSelectorOptions = "BufferSelectorOptions";
        public const string KeyBufferPosition = "BufferPosition";
        public const string KeyConfirmedSuffix = "Confirmed";

        /// <summary>
        /// Inclusive range for the selector option; the setter ignores values outside 0..4.
        /// </summary>
        private const int MinBufferOptionValue = 0;
        private const int MaxBufferOptionValue = 4;

        private ILogger _logger;
        private readonly IExceptionHandler _exceptionHandler;
        private InstrumentAddress _address;
        private IInstrumentKeyValueMonitor _monitor;
        private IInstrumentRun _runner;
        private IInstrumentBackgroundRun _confirmationRunner;

        /// <summary>
        /// Starts empty, so the getter does not return null before the first position update.
        /// </summary>
        private string _bufferPosition = "";

        #endregion

        internal BufferHandler(UsageHandler usageHandler, InstrumentBuffer instrumentBuffer, IExceptionHandler exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
            _usageHandler = usageHandler;
            _instrumentBuffer = instrumentBuffer;
        }

        #region IInstrumentModuleHandler

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        #endregion

        #region Private functions

        public int BufferSelectorOption
        {
            get { return _bufferSelectorOption; }
            private set
            {
                // An out-of-range value such as 5 or -1 is dropped silently, and both the field
                // and the buffer keep the previous option.
                if (value < MinBufferOptionValue || value > MaxBufferOptionValue)
                    return;
                _bufferSelectorOption = value;
                _instrumentBuffer.SelectorOption = (BufferSelectorOption)value;
            }
        }

        private int _bufferSelectorOption;

        public string BufferPosition
        {
            get { return _bufferPosition; }
            private set
            {
                // Null or whitespace such as "  " becomes "" before conversion, so the stored text
                // and the converter input always agree.
                if (string.IsNullOrWhiteSpace(value))
                    value = "";
                _bufferPosition = value;
                _instrumentBuffer.Position = BufferPositionConverter.FromString(value);
            }
        }

        public string RunningBufferName
        {
            get { return _instrumentBuffer.RunningBufferName; }
            set { _instrumentBuffer.RunningBufferName = value; }
        }

        public bool IsRunningBufferDefinedInThisRun
        {
            get { return _instrumentBuffer.IsRunningBufferDefinedInThisRun; }
            set { _instrumentBuffer.IsRunningBufferDefinedInThisRun = value; }
        }

        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        private void AssignBufferSelectorOptions(string value)
        {
            int newValue;
            // Text that is not an invariant-culture integer, such as "2.5" or "", fails the parse
            // and leaves the option unchanged; integers still go through the range check in the
            // setter.
            if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out newValue))
            {
                BufferSelectorOption = newValue;
            }
        }

        private void AssignBufferPosition(string value)
        {
            BufferPosition = value;
        }

        public void Connect(InstrumentAddress address, IInstrumentRun runner, IInstrumentKeyValueMonitor monitor, IInstrumentBackgroundRun confirmationRunner)
        {
            // The logger is created here, so _monitor_Ready depends on Connect having run first.
            _logger = LogManager.GetLogger<BufferHandler>(this);
            _address = address;
            _runner = runner;
            _monitor = monitor;
            _confirmationRunner = confirmationRunner;

            // Events stay off while the first values arrive, until GoReceived or a non-aborted
            // Ready turns them on.
            _instrumentBuffer.EnableEvents = false;

            // The handlers are added before the monitor starts, so the first reported values reach
            // them.
            _monitor.AddKeyHandler(KeyBufferSelectorOptions, AssignBufferSelectorOptions);
            _monitor.AddKeyHandler(KeyBufferPosition, AssignBufferPosition);
            _monitor.GoReceived += (sender, args) =>
                {
                    IsOnline = true;
                    _instrumentBuffer.EnableEvents = true;
                };
            _monitor.Ready += _monitor_Ready;
            _monitor.StartWhenOnline(FormattableString.Invariant($"Status -g -d1 {KeyBufferSelectorOptions} {KeyBufferPosition}"));
        }

        private void _monitor_Ready(object sender, ReadyEventArgs e)
        {
            // An aborted exit comes from stopping the monitor; any other exit is logged and
            // reported, and the handler still goes online with events on, keeping whatever values
            // it has received.
            if (!e.ExitCode.IsAborted)
            {
                _logger.Error(new InstrumentException(InstrumentExceptionType.MonitorBufferState, e.ExitCode));
                RunTimeError.ReportError("Buffer state monitor", e.ExitCode);

                _instrumentBuffer.EnableEvents = true;
                IsOnline = true;
            }
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            Connect(address, new InstrumentRun(address), new InstrumentKeyValueMonitor(address), new InstrumentBackgroundRun(address));
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        public void Disconnect()
        {
            // The handler goes offline and events are turned off before the runners are released;
            // the null-conditional calls let this run without a prior Connect, or a second time
            // through Dispose.
            IsOnline = false;

            _instrumentBuffer.EnableEvents = false;

            _runner?.Dispose();
            _runner = null;
            _monitor?.Dispose();
            _monitor = null;
            _confirmationRunner?.Dispose();
            _confirmationRunner = null;
        }

        /// <summary>
        /// There is nothing running to stop, so the abort always reports success.
        /// </summary>
        public bool Abort()
        {
            return true;
        }

        public void Dispose()
        {
            Disconnect();
        }

        #endregion

        public void ConfirmBufferPosition(string bufferPosition, int bufferSelectorOption)
        {
            // For position " A " and option 2, this sends "Status BufferPositionConfirmed=A" and
            // "status -vi BufferSelectorOptionsConfirmed=2" as two lines; nothing is sent when not
            // connected.
            _confirmationRunner?.Start(FormattableString.Invariant($"Status {KeyBufferPosition}{KeyConfirmedSuffix}={bufferPosition.Trim()}\nstatus -vi {KeyBufferSelectorOptions}{KeyConfirmedSuffix}={bufferSelectorOption}"), ConfirmationReady);
        }

        private void ConfirmationReady(ExitCode exitCode, string output)
        {
            // Aborted confirmations are not reported; any other error is reported.
            if (exitCode.IsError && !exitCode.IsAborted)
            {
                RunTimeError.ReportError("Confirm buffer position failure", exitCode);
            }
        }

        public IInstrumentActivityInternals ChangeBufferPosition(BufferPosition usePosition)
        {
            // The activity shares this handler's address and runner, so Connect must have run
            // first.
            return new ChangeBufferPositionActivity(_address, _runner, _usageHandler, usePosition, _exceptionHandler);
        }
    }

    internal class ChangeBufferPositionActivity : InstrumentCommandActivity
    {
        private readonly string _usePosition;

        public ChangeBufferPositionActivity(InstrumentAddress address, IInstrumentRun runner, UsageHandler usageHandler, BufferPosition usePosition, IExceptionHandler exceptionHandler)
            : base(InstrumentActivityType.ChangeBufferPosition, ActivityRequirements.Online, address, "Change buffer position", runner, exceptionHandler)

        {
            // The position is converted to command text once, when the activity is built.
            _usePosition = BufferPositionConverter.ToString(usePosition, "A");
            Name = "Control.Buffer.ChangePosition";
            // The estimate comes from the recorded usage time for this Name, with the configured
            // default change time as the fallback.
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, usageHandler.DefaultTimes.ChangeBufferPositionTime));
        }

        public override InstrumentActivityState MainProcedure()
        {
            // The command is "BufferSelector " followed by the text from the constructor, run with
            // a timeout argument of 1200000.
            return RunInstrumentCommand("BufferSelector " + _usePosition, 1200000);
        }
    }
}
