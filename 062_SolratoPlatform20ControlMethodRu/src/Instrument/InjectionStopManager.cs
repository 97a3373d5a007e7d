/*
 * Decides whether the injection running on the instrument may be stopped, paused or resumed, and
 * sends the matching command. The constructor has the monitor report five status keys. Each flag
 * the instrument reports is stored and combined with local state: whether the current injection
 * type is in the stoppable list, and AllowInjectPause. From these the code recomputes StopEnabled,
 * PauseEnabled and ResumeEnabled, and raises a change event only when a value flips. Commands run
 * one at a time on a background task, and a command still in flight disposes the runner if Dispose
 * ran meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
	public sealed class InjectionStopManager : IDisposable
	{
		private const string InjectionStopEnabledKey = "InjectionStopEnabled";
		private const string InjectionFinishEnabledKey = "InjectionFinishEnabled";
		private const string InjectionPauseEnabledKey = "InjectionPauseEnabled";
		private const string InjectionResumeEnabledKey = "InjectionResumeEnabled";
		private const string InjectionPauseTimeoutKey = "InjectionPauseTimeout";

		private IInstrumentRun _runner;
		private IInstrumentKeyValueMonitor? _monitor;
		private int _pauseTimeout = 120;
		private readonly IUnhandledExceptionDispatcher _unhandledExceptionDispatcher;

		private bool _allowInjectPause;
		/// <summary>
		/// Set under the lock before a command task starts and cleared after it ends. A Stop, Pause
		/// or Resume call made while it is set returns without sending anything.
		/// </summary>
		private bool _isRunningCommand;

		private bool _stopEnabled;
		private bool _pauseEnabled;
		private bool _resumeEnabled;

		/// <summary>
		/// True only while the injection passed to InjectionStarted matches the stoppable list, and
		/// it gates all three enabled flags.
		/// </summary>
		private bool _stoppableInjectionInProgress;
		/// <summary>
		/// These hold the last flags the instrument reported. Each is set by a case-insensitive
		/// comparison with "True", so any other text counts as false.
		/// </summary>
		private bool _stopEnabledInInstrument;
		private bool _finishEnabledInInstrument;
		private bool _pauseEnabledInInstrument;
		private bool _resumeEnabledInInstrument;

		public event EventHandler<System.EventArgs>? StopEnabledChanged;
		public event EventHandler<System.EventArgs>? PauseEnabledChanged;
		public event EventHandler<System.EventArgs>? ResumeEnabledChanged;
		public event EventHandler<System.EventArgs>? InjectionChanged;

		internal bool IsRunningCommand => _isRunningCommand;

		public static IEnumerable<string> StoppableImmobilizationInjectionTypes
		{
			get { yield return "Ligand"; }
		}
		public static IEnumerable<string> StoppableMethodBuilderInjectionTypes
		{
			get { yield return "Capture"; yield return "General"; }
		}
		public static IEnumerable<string> StoppableInteractiveRunInjectionTypes
		{
			get
			{
				yield return "Capture";
				yield return "General";
				yield return "Analyte";
				yield return "Enhancement";
				yield return "Regeneration";
			}
		}

		/// <summary>
		/// Assigning a new value recomputes pause and resume availability after the lock is
		/// released. Assigning the current value changes nothing.
		/// </summary>
		public bool AllowInjectPause
		{
			get => _allowInjectPause;
			set
			{
				lock (this)
				{
					if (value == _allowInjectPause)
						return;
					_allowInjectPause = value;
				}
				UpdateResumeEnabled();
				UpdatePauseEnabled();
			}
		}


		/// <summary>
		/// Each of these setters stores the value and raises its event only on a real change, and
		/// the event is raised while the instance lock is held.
		/// </summary>
		public bool StopEnabled
		{
			get => _stopEnabled;
			private set
			{
				lock (this)
				{
					if (value == _stopEnabled)
						return;
					_stopEnabled = value;
					StopEnabledChanged?.Invoke(this, System.EventArgs.Empty);
				}
			}
		}

		public bool PauseEnabled
		{
			get => _pauseEnabled;
			private set
			{
				lock (this)
				{
					if (value == _pauseEnabled)
						return;
					_pauseEnabled = value;
					PauseEnabledChanged?.Invoke(this, System.EventArgs.Empty);
				}
			}
		}

		public bool ResumeEnabled
		{
			get => _resumeEnabled;
			private set
			{
				lock (this)
				{
					if (value == _resumeEnabled)
						return;
					_resumeEnabled = value;
					ResumeEnabledChanged?.Invoke(this, System.EventArgs.Empty);
				}
			}
		}

		public string? InjectionType { get; private set; }

		public string? InjectionName { get; private set; }

		private void UpdateInjection()
		{
			InjectionChanged?.Invoke(this, System.EventArgs.Empty);
		}

		private List<string> _stoppableInjectionTypes = new List<string>();

		public int PauseTimeout { get => _pauseTimeout; private set => _pauseTimeout = value; }

		internal InjectionStopManager(IInstrumentRun runner, IInstrumentKeyValueMonitor monitor, IUnhandledExceptionDispatcher unhandledExceptionDispatcher)
		{
			_runner = runner;
			_monitor = monitor;
			_unhandledExceptionDispatcher = unhandledExceptionDispatcher;

			_monitor.AddKeyHandler(InjectionStopEnabledKey, OnInstrumentStopStatusChanged);
			_monitor.AddKeyHandler(InjectionFinishEnabledKey, OnInstrumentFinishStatusChanged);
			_monitor.AddKeyHandler(InjectionPauseEnabledKey, OnInstrumentPauseStatusChanged);
			_monitor.AddKeyHandler(InjectionResumeEnabledKey, OnInstrumentResumeStatusChanged);
			_monitor.AddKeyHandler(InjectionPauseTimeoutKey, OnInstrumentPauseTimeoutChanged);
			// One status command lists all five keys, so a single monitor feeds every handler
			// registered above once the instrument is online.
			_monitor.StartWhenOnline("status -d1 " + string.Join(" ", new[] { InjectionStopEnabledKey, InjectionFinishEnabledKey, InjectionPauseEnabledKey, InjectionResumeEnabledKey, InjectionPauseTimeoutKey }));
			_monitor.Ready += _monitor_Ready;
		}

		/// <summary>
		/// An aborted monitor ends quietly, as happens after Kill in Dispose. An error is logged
		/// and reported through the dispatcher, not thrown here.
		/// </summary>
		private void _monitor_Ready(object sender, Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs e)
		{
			if (e.ExitCode.IsAborted)
				return;

			if (e.ExitCode.IsError)
			{
				LogManager.GetLogger(this).Error($"Inject status monitoring failed: {e.ExitCode}");
				_unhandledExceptionDispatcher.FireUnhandledException(new InstrumentErrorException("Monitoring stop injection", e.ExitCode));
			}
		}

		private void OnInstrumentStopStatusChanged(string value)
		{
			_stopEnabledInInstrument = value.Equals("True", StringComparison.OrdinalIgnoreCase);
			UpdateStopEnabled();
		}

		private void OnInstrumentFinishStatusChanged(string value)
		{
			_finishEnabledInInstrument = value.Equals("True", StringComparison.OrdinalIgnoreCase);
			UpdateStopEnabled();
		}

		private void OnInstrumentPauseStatusChanged(string value)
		{
			_pauseEnabledInInstrument = value.Equals("True", StringComparison.OrdinalIgnoreCase);
			UpdatePauseEnabled();
		}


		private void OnInstrumentResumeStatusChanged(string value)
		{
			_resumeEnabledInInstrument = value.Equals("True", StringComparison.OrdinalIgnoreCase);
			UpdateResumeEnabled();
		}

		/// <summary>
		/// The value is parsed as an invariant-culture floating number and truncated toward zero,
		/// so "90.7" gives 90. Text that does not parse throws ArgumentOutOfRangeException out of
		/// the handler.
		/// </summary>
		private void OnInstrumentPauseTimeoutChanged(string value)
		{
			if (double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var timeout))
			{
				PauseTimeout = (int)timeout;
				return;
			}
			throw new ArgumentOutOfRangeException("Received an invalid \"InjectionPauseTimeout\" status value \"" + value + "\" from the instrument");
		}

		/// <summary>
		/// Replaces the whole list. Only the next InjectionStarted reads it, so an injection
		/// already in progress keeps its stoppable state.
		/// </summary>
		public void SetStoppableInjectionTypes(IEnumerable<string> injectionTypes)
		{
			lock (this)
			{
				_stoppableInjectionTypes.Clear();
				_stoppableInjectionTypes.AddRange(injectionTypes);
			}
		}

		/// <summary>
		/// The method is async void, so callers cannot await it, and failures go to the dispatcher.
		/// The StopEnabled check is outside the lock. The lock then rejects calls after Dispose or
		/// while another command runs.
		/// </summary>
		public async void StopInjection()
		{

			if (!StopEnabled)
			{
				return;
			}

			string stopCommand;
			lock (this)
			{
				if (IsDisposed || _isRunningCommand)
					return;
				_isRunningCommand = true;
				// When the instrument reports finish as enabled, the finish form of the pause
				// command is sent instead of the stop command, even if stop is enabled too.
				stopCommand = _finishEnabledInInstrument ? "InjPause F" : "InjStop";
			}

			await Task.Factory.StartNew(() =>
			{
				ExitCode exitCode;
				// Waits up to 10000 ms. A failure with an aborted exit code is ignored; any other
				// failure is logged and dispatched.
				if (!_runner.TryRunCommand(stopCommand, 10000, out exitCode) && !exitCode.IsAborted)
				{
					LogManager.GetLogger(this).Error(string.Format(CultureInfo.InvariantCulture, "Failed to stop injection: {0}", exitCode));
					_unhandledExceptionDispatcher.FireUnhandledException(new InstrumentErrorException("Stop injection", exitCode));
				}
			});

			// If Dispose ran while the command was in flight, it skipped the runner, so the runner
			// is disposed here.
			lock (this)
			{
				if (IsDisposed)
					_runner.Dispose();
				_isRunningCommand = false;
			}
		}

		public async void PauseInjection()
		{
			if (!PauseEnabled)
			{
				return;
			}
			lock (this)
			{
				if (IsDisposed || _isRunningCommand)
					return;
				_isRunningCommand = true;
			}

			await Task.Factory.StartNew(() =>
			{
				// Rechecked on the worker thread, because the instrument may withdraw pause
				// between the first check and the start of the task.
				if (!PauseEnabled)
					return;
				ExitCode exitCode;
				if (!_runner.TryRunCommand("InjPause P", 10000, out exitCode) && !exitCode.IsAborted)
				{
					LogManager.GetLogger(this).Error(string.Format(CultureInfo.InvariantCulture, "Failed to pause injection: {0}", exitCode));
					_unhandledExceptionDispatcher.FireUnhandledException(new InstrumentErrorException("Pause injection", exitCode));
				}
			});

			lock (this)
			{
				if (IsDisposed)
					_runner.Dispose();
				_isRunningCommand = false;
			}
		}
		public async void ResumeInjection()
		{
			if (!ResumeEnabled)
			{
				return;
			}
			lock (this)
			{
				if (IsDisposed || _isRunningCommand)
					return;
				_isRunningCommand = true;
			}

			await Task.Factory.StartNew(() =>
			{
				if (!ResumeEnabled)
					return;
				ExitCode exitCode;
				if (!_runner.TryRunCommand("InjPause R", 10000, out exitCode) && !exitCode.IsAborted)
				{
					LogManager.GetLogger(this).Error(string.Format(CultureInfo.InvariantCulture, "Failed to resume injection: {0}", exitCode));
					_unhandledExceptionDispatcher.FireUnhandledException(new InstrumentErrorException("Resume injection", exitCode));
				}
			});
			lock (this)
			{
				if (IsDisposed)
					_runner.Dispose();
				_isRunningCommand = false;
			}
		}

		/// <summary>
		/// Stop is offered when either the stop flag or the finish flag is set, which matches the
		/// choice of command in StopInjection.
		/// </summary>
		private void UpdateStopEnabled()
		{
			StopEnabled = _stoppableInjectionInProgress && (_stopEnabledInInstrument || _finishEnabledInInstrument);
		}

		/// <summary>
		/// Pause and resume also need AllowInjectPause, so clearing it disables both even while the
		/// instrument offers them.
		/// </summary>
		private void UpdatePauseEnabled()
		{
			PauseEnabled = _stoppableInjectionInProgress && _pauseEnabledInInstrument && AllowInjectPause;
		}

		private void UpdateResumeEnabled()
		{
			ResumeEnabled = _stoppableInjectionInProgress && _resumeEnabledInInstrument && AllowInjectPause;
		}

		/// <summary>
		/// Matching ignores case. With the list {"Capture","General"}, the type "capture" counts as
		/// stoppable, and StopEnabled turns true once the instrument reports stop or finish as
		/// enabled.
		/// </summary>
		internal void InjectionStarted(string injectionType)
		{
			lock (this)
			{
				_stoppableInjectionInProgress = _stoppableInjectionTypes.Any(s => s.Equals(injectionType, StringComparison.OrdinalIgnoreCase));
				InjectionType = injectionType;
				UpdateStopEnabled();
				UpdatePauseEnabled();
				UpdateResumeEnabled();
				UpdateInjection();
			}
		}

		internal void InjectionEnded()
		{
			lock (this)
			{
				_stoppableInjectionInProgress = false;
				// The type becomes an empty string, not null, and all three flags drop to false.
				InjectionType = "";
				UpdateStopEnabled();
				UpdatePauseEnabled();
				UpdateResumeEnabled();
				UpdateInjection();
			}
		}

		internal void ShowCommandName(string? name)
		{
			InjectionName = name;
			UpdateInjection();
		}

		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Detaches and kills the monitor so no more status handlers fire. The runner is disposed
		/// here only when no command is running; otherwise the running command disposes it when it
		/// finishes.
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
				if (IsDisposed)
				{
					return;
				}

				IsDisposed = true;
				_monitor.Ready -= _monitor_Ready;
				_monitor.Kill();
				_monitor.Dispose();
				if (!_isRunningCommand)
				{
					_runner.Dispose();
				}
			}
		}
	}
}
