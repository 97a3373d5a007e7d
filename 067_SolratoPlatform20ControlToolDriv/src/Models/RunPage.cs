using System;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using InstrumentActivityQueue = Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// Page to start MDL method controlling one instrument.
/// </summary>
/// <remarks>
/// Instrument run will only start the first time.
/// If other Experiments are running at the same time, this page will be notified.
/// </remarks>
public class RunPage : PageBase
{
	/// <summary>
	/// Static, so every RunPage shares one start time; a Start from any page resets the duration
	/// measured by all of them.
	/// </summary>
	private static DateTime _experimentStartTime;

	public RunPage() => ToolPageType = "RUN";

	/// <summary>
	/// Update the page when a curve is ready to be shown
	/// </summary>
	public event EventHandler<StartCurveRunEventArgs>? StartCurveRunEvent;

	/// <summary>
	/// Start a MDL method – with a curve that shall be shown in this page.
	/// </summary>
	public void StartCurveRun(string mdlMethod, int trayPosition, StateContext stateContext, Guid requestId, bool allowStartWithoutChip)
	{
		// The handler is copied first so a handler removed on another thread between the check and
		// the call cannot cause a null invocation.
		var handler = StartCurveRunEvent;
		if (handler is not null)
		{
			handler(this, new StartCurveRunEventArgs { MdlCode = mdlMethod, TrayPosition = trayPosition, StateContext = stateContext, ToolRequestId = requestId, AllowStartWithoutChip = allowStartWithoutChip });
		}
	}

	/// <summary>
	/// Update the page when a curve is ready to be shown and there is no curve.
	/// </summary>
	public event EventHandler<StartCurveRunEventArgs>? StartNoCurveRunEvent;

	/// <summary>
	/// Start a mdl method when no curves or chip are used
	/// </summary>
	public void StartNoCurveRun(string mdlMethod, StateContext stateContext, Guid requestId, bool allowStartWithoutChip)
	{
		var handler = StartNoCurveRunEvent;
		if (handler is not null)
		{
			// Tray position is always 0 for runs without curves.
			handler(this, new StartCurveRunEventArgs { MdlCode = mdlMethod, TrayPosition = 0, StateContext = stateContext, ToolRequestId = requestId, AllowStartWithoutChip = allowStartWithoutChip });
		}
	}

	/// <summary>
	/// Should ControlSoftware update those pages that are interested, when something is happening, like Ready, Staring.
	/// </summary>
	public bool ShowCurves { get; set; }

	public bool AllowStartWithoutChip { get; set; }

	public bool AddCheckBoxTitlesToRunDescription { get; set; }

	/// <summary>
	/// Notification about method executed by another Experiment/Instrument.
	/// </summary>
#pragma warning disable CA1062
	public void MethodNotified(IControlSoftware controlSoftware, ILogHandler logHandler, MethodNotifiedEventArgs args)
	{
		if (controlSoftware is null)
		{
			throw new ArgumentNullException(nameof(controlSoftware));
		}

		if (logHandler is null)
		{
			throw new ArgumentNullException(nameof(logHandler));
		}

		if (args is null)
		{
			throw new ArgumentNullException(nameof(args));
		}

		// Called before the null checks on args.Run, so a missing Run fails here.
		var runType = AddToolTypeToRunType(args);

		// Messages other than those starting with "Experiment" are ignored.
		if (args.Message.StartsWith("Experiment", StringComparison.OrdinalIgnoreCase))
		{
			// The message is split at its last dot, e.g. "Experiment.Foo.Start" gives script
			// "Experiment.Foo" and event "Start"; a message with no dot throws.
			var lastDotIndex = args.Message.LastIndexOf(".", StringComparison.Ordinal);
			var scriptName = args.Message.Substring(0, lastDotIndex);
			var messageEvent = args.Message.Substring(lastDotIndex + 1);
			if (messageEvent.Equals("Start", StringComparison.OrdinalIgnoreCase))
			{
				_experimentStartTime = DateTime.Now;
				controlSoftware.LogUsageStart(runType + "." + scriptName);
			}

			// Only "Ready" goes on to record the outcome and duration; a "Start" returns here
			// after logging.
			if (!messageEvent.Equals("Ready", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			// Aborted logs a failure, Ready logs success; any other state logs neither
			// but still writes the run time.
			if (args.Run.State == RunState.Aborted)
			{
				controlSoftware.LogUsageFailed(runType + "." + scriptName, args.Run.ExitCode);
			}

			if (args.Run.State == RunState.Ready)
			{
				controlSoftware.LogUsageReady(runType + "." + scriptName, InstrumentActivityState.Ready);
			}

			var currentDateTime = DateTime.Now;
			// Duration is cut to whole seconds; with no earlier Start it is measured from the
			// default start time.
			var durationOfExperimentSeconds = (int)currentDateTime.Subtract(_experimentStartTime).TotalSeconds;
			logHandler.GetLogger(GetType()).Info(FormattableString.Invariant($"Measured tool run time ({runType}.{scriptName}) : {durationOfExperimentSeconds} seconds"));
		}
	}

	internal static string AddToolTypeToRunType(MethodNotifiedEventArgs args)
	{
		var runType = args.Run.RunType.TypeOfRun;
		// Only the part before the first dot is kept, e.g. "Calib.Step2" gives "Tool.Calib"; a
		// leading dot at index 0 keeps the whole string.
		var idx = runType.IndexOf(".", StringComparison.Ordinal);
		if (idx > 0)
		{
			runType = "Tool." + runType.Substring(0, idx);
		}
		else
		{
			runType = "Tool." + runType;
		}

		return runType;
	}
#pragma warning restore CA1062
	public InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType RunResultType { get; set; }
}

/// <summary>
/// Arguments passed when it is time to start a curve run.
/// </summary>
public class StartCurveRunEventArgs : EventArgs
{
	public string? MdlCode { get; set; }
	public int TrayPosition { get; set; }
	public StateContext? StateContext { get; set; }
	public Guid ToolRequestId { get; set; }

	/// <summary>
	/// true if IC software wants to start a run without connecting a chip
	/// </summary>
	public bool AllowStartWithoutChip { get; set; }
}
}
