/*
 * Instrument command types that turn method-language lines into instrument sequence text, and a
 * program block that runs them. Each command's Compile returns sequence text and may queue side
 * work, such as string-table entries, pending report points or a tray position variable. Its Run
 * or OnRun handles the host-side effects. ProgBase joins the compiled text of its commands into
 * one sequence and numbers the visible lines for tracing. It then downloads the sequence and
 * starts it, blocking until the instrument reports ready or a report point arrives. Trace updates
 * follow the instrument's output lines.
 */
#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
	/// <summary>
	/// Command that asks the instrument for diode-row data; when the -r option is absent, rows
	/// default to Current for APROG callers and to Multiple otherwise.
	/// </summary>
	internal class InstrumentReadDipCommand : InstrumentCommand
	{
		public readonly bool IsCalledFromAProg;

		public ReadDiodeRow RowsToRead { get; set; }

		public string SelectedRows { get; private set; }

		public InstrumentReadDipCommand(string commandName, string mdlLine, ReadDipCommand readDipDefinition, bool isCalledFromAProg)
			: base(commandName, mdlLine, readDipDefinition)
		{
			RowsToRead = isCalledFromAProg ? ReadDiodeRow.Current : ReadDiodeRow.Multiple;
			IsCalledFromAProg = isCalledFromAProg;
		}

		/// <summary>
		/// Appends one range to a comma-separated list: a single value when from &gt;= to, "a,b"
		/// for two adjacent values and "a-b" for longer runs, so 1..2 gives "1,2" and 1..4 gives
		/// "1-4".
		/// </summary>
		private static void AppendRangeItem(StringBuilder builder, int from, int to)
		{
			if (builder.Length > 0)
			{
				builder.Append(',');
			}

			builder.Append(from.ToString(NumberFormatInfo.InvariantInfo));
			if (from >= to)
			{
				return;
			}

			builder.Append(from + 1 == to ? ',' : '-');
			builder.Append(to.ToString(NumberFormatInfo.InvariantInfo));
		}

		/// <summary>
		/// Collapses rows into range text after removing duplicates and sorting, e.g.
		/// {5,1,2,3,7,8,2} becomes 1,2,3,5,7,8 and then "1-3,5,7,8"; empty input gives "".
		/// </summary>
		internal static string ListToRange(IEnumerable<int> rows)
		{
			StringBuilder builder = new StringBuilder();
			IEnumerable<int> sortedItems = rows.Distinct().OrderBy(i => i);

			// Null until the first item, which tells the loop whether a range is open.
			int? from = null;
			int current = 0;
			foreach (int i in sortedItems)
			{
				if (!from.HasValue)
				{
					// First item
					from = i;
					current = i;
				}
				else if (i == current + 1)
				{
					// Add to currently open range
					current = i;
				}
				else
				{
					// Add a new range, keep the old
					AppendRangeItem(builder, from.Value, current);
					from = i;
					current = i;
				}
			}

			// Closes the last open range, which the loop itself never writes.
			if (from.HasValue)
			{
				AppendRangeItem(builder, from.Value, current);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Accepts "c", "m" or "a" in any case; any other text must parse as an integer list, which
		/// is stored as normalized range text with RowsToRead set to Selected.
		/// </summary>
		private bool BlockAgnosticTryInitializeFromRowsOptionValue(string value, ref MdlErrorMessage errorMessage)
		{
			// Checking subset matching, so keep correct order
			if (value.Equals("c", StringComparison.OrdinalIgnoreCase))
			{
				RowsToRead = ReadDiodeRow.Current;
				return true;
			}

			if (value.Equals("m", StringComparison.OrdinalIgnoreCase))
			{
				RowsToRead = ReadDiodeRow.Multiple;
				return true;
			}

			if (value.Equals("a", StringComparison.OrdinalIgnoreCase))
			{
				RowsToRead = ReadDiodeRow.All;
				return true;
			}

			StringParser parser = new StringParser(value);
			int[] createdRows;
			if (!parser.TryGetIntegerRange(out createdRows, 1000))
			{
				// The error position is the parser's current character index, so it points at
				// where parsing stopped.
				errorMessage = new MdlErrorMessage(0, parser.CurrentCharIndex, "Invalid diode row syntax, expecting either an integer list or the character 'c' or 'r'.");
				return false;
			}

			RowsToRead = ReadDiodeRow.Selected;
			SelectedRows = ListToRange(createdRows);
			return true;
		}

		/// <summary>
		/// Adds the rule that a command inside APROG may only read current rows; on that failure
		/// RowsToRead has already been changed by the first step.
		/// </summary>
		internal bool TryInitializeFromRowsOptionValue(string value, ref MdlErrorMessage errorMessage)
		{
			if (!BlockAgnosticTryInitializeFromRowsOptionValue(value, ref errorMessage))
			{
				return false;
			}

            if (IsCalledFromAProg && RowsToRead != ReadDiodeRow.Current)
            {
                errorMessage = new MdlErrorMessage(0, string.Format(CultureInfo.InvariantCulture, "Only the current diode rows are supported from {0}, i.e. -rc", "APROG"));
                return false;
            }

			return true;
		}

		/// <summary>
		/// Emits three or more lines: an Echo header carrying the string-table id of the delta
		/// time, the caller (APROG or MAIN) and the correction mode; then either the detector
		/// snapshot sequence or a Rawdata command; then an Echo end-of-data marker on the dip link.
		/// </summary>
		internal override string Compile(RunContext context)
		{
			string deltaTime = context.Variables.SubstituteVariables(Arguments[0].Value, false);

			// Check that we can read diode rows
			if (Options.TryGet('r', out Option option))
			{
				string rows = context.Variables.SubstituteVariables(option.Value, false);

				MdlErrorMessage unusedErrorMessage = new MdlErrorMessage(0, "");
				// The error message is discarded; when the value is not accepted, the substituted
				// text is still passed to the instrument unchanged as the selected rows.
				if (!TryInitializeFromRowsOptionValue(rows, ref unusedErrorMessage))
				{
					// Assume we have an integer range from the user...
					RowsToRead = ReadDiodeRow.Selected;
					SelectedRows = rows;
				}
			}

			// Reading all rows always forces normalized wavelengths, even without -u.
			bool trueWavelengths = Options.Contains('u') || RowsToRead == ReadDiodeRow.All;

			StringBuilder ret = new StringBuilder("Echo ");
			ret.Append("-r");
			ret.Append(context.DipLink.LinkId);
			ret.Append(' ');
			ret.Append("NewDip>");
			ret.Append(context.DataProcessor.StringTable.AddString(deltaTime));
			ret.Append(' ');
			if (IsCalledFromAProg) ret.Append("APROG"); else ret.Append("MAIN");
			ret.Append(' ');
			ret.Append(trueWavelengths ? ReadDipCorrection.Normalized : ReadDipCorrection.Raw);
            ret.Append('\n');

			// All rows are read through a separate snapshot sequence, so the Rawdata options and
			// time-control additions are not emitted in that case.
			if (RowsToRead == ReadDiodeRow.All)
			{
				ret.Append("sequence -q ");
				ret.Append("-r" + context.DipLink.LinkId + " DetectorSnapshot.seq");
			}
			else
			{
				ret.Append("Rawdata ");
				switch (RowsToRead)
				{
					case ReadDiodeRow.Current:
						ret.Append('c');
						break;
					case ReadDiodeRow.Multiple:
						ret.Append('m');
						break;
					default:
						// Selected rows are written as range text, such as "1-3,5", or as the raw
						// option text kept by the fallback above.
						ret.Append(SelectedRows);
						break;
				}

				if (trueWavelengths)
				{
					ret.Append(" -u");
				}

				// For Current rows, no -u and link id 3, the line so far reads "Rawdata c -n -r3".
				ret.Append(" -n -r");
				ret.Append(context.DipLink.LinkId);
				AppendSignalGoAheadAndTimeControlOptionsWhenEnabled(context, ret);
				AppendTimeControlReferenceCommandWhenEnabled(context, ret);
			}

			ret.Append('\n');
			ret.Append("Echo ");
			ret.Append("-r" + context.DipLink.LinkId + ' ');
			ret.Append("%END_OF_DATA");

			return ret.ToString();
		}

		/// <summary>
		/// After the base run, blocks for up to 60000 ms until all pending instrument data has
		/// arrived, failing the run with TimeoutWaitingForDips otherwise.
		/// </summary>
		internal override void Run(RunContext context)
		{
            base.Run(context);
            // We add a wait command for the dip rows received before we continue running.
            context.WaitForAllPendingInstrumentDataOrFail(60000, MethodRunExitCode.TimeoutWaitingForDips);
        }
	}

	/// <summary>
	/// Fetches method initialization data from the instrument and installs it as the run manager's
	/// Ifc.
	/// </summary>
	internal class InstrumentRefreshRunCommand : InstrumentCommand
	{
		private readonly Instrument.IInstrumentRunFactory _instrumentRunFactory;

		public InstrumentRefreshRunCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null, Instrument.IInstrumentRunFactory runFactory = null)
			: base(commandName, mdlLine, definition)
		{
			_instrumentRunFactory = runFactory;
		}

		internal override void Run(RunContext context)
		{
			// The run object is disposed when the block exits, on both the success and the failure
			// path.
			using (var run = _instrumentRunFactory.Create(context.Address))
			{
				Instrument.MethInit methInit = new Instrument.MethInit(run);
				string detailedErrorMessage;
				ExitCode exitCode;
				// On failure the exit code is stored and an unhandled-exception event is fired,
				// and the existing Ifc is left as it was.
				if (!methInit.TryFetchInstrumentData(out detailedErrorMessage, out exitCode))
				{
					context.ExitCode = exitCode;

					context.ClientEventDispatcher.FireUnhandledException(new InstrumentErrorException(detailedErrorMessage, exitCode));
					return;
				}

				context.RunManager.Ifc = new FlowSystem.Ifc(methInit.IfcData);
			}
		}
	}

	/// <summary>
	/// Returns the current tray, either through the hotel handler as a work request or by compiling
	/// the wrapped return-tray command.
	/// </summary>
	internal class InstrumentReturnTrayCommand : InstrumentCommand, Instrument.IWorkRequest
	{
		private readonly int _trayIndex;
		private readonly InstrumentCommand _returnTrayCommand;

		public bool InteractiveRunMode { get; set; }

		public InstrumentReturnTrayCommand(int trayIndex, string mdlLineForTrace, InstrumentCommand returnTrayCommand)
			: base("ReturnTray", mdlLineForTrace, null)
		{
			_trayIndex = trayIndex;
			_returnTrayCommand = returnTrayCommand;
		}

		internal override string Compile(RunContext context)
		{
			// The tray position variable receives the tray's hotel position, or the tray index
			// itself when no tray is stored at that index.
			string trayPositionVariableName = context.CurrentCommandBlock.SetupTrayPositionVariable(_trayIndex);
			RackHandling.MethodRackTray returnedTray = context.RackManager.Trays[_trayIndex];
			Variable trayPositionVariable = context.CurrentCommandBlock.Variables[trayPositionVariableName];
			trayPositionVariable.Value = returnedTray?.TrayPositionInHotel.ToString(NumberFormatInfo.InvariantInfo) 
				?? _trayIndex.ToString(NumberFormatInfo.InvariantInfo);

			StringBuilder ret = new StringBuilder();

			if (InteractiveRunMode && context.RackManager.HotelHandler.IsEnabled)
			{
				// With no tray loaded, only an echo line is returned, so CurrentTrayIndex is not
				// cleared and the begin-return-tray marker is not emitted.
				if (context.CurrentTrayIndex == null)
				{
#pragma warning disable CA1305 // Specify IFormatProvider
					return "echo Skipped '" + Mdl.ReturnTrayCommandName + "' - no tray loaded";
#pragma warning restore CA1305 // Specify IFormatProvider
				}

				ret.AppendLine(context.WorkRequestManager.PrepareWorkRequest(this, context));
			}
			else
			{
				ret.AppendLine(_returnTrayCommand.Compile(context));
			}

			// Clearing the current tray here marks it returned for the rest of compilation, before
			// the marker line is added.
			context.CurrentTrayIndex = null;
			ret.AppendLine(CommandHandler.CommandBeginReturnTray);
			return ret.ToString();
		}

		/// <summary>
		/// With the hotel enabled, the tray is unloaded directly, or nothing happens when no tray
		/// is loaded, and the base run is skipped; otherwise the base behaviour runs.
		/// </summary>
		internal override void OnRun(RunContext context, out ExitCode exitCode)
		{
			exitCode = ExitCode.NoError;
			IMethodHotelHandler hotelHandler = context.RackManager.HotelHandler;
			context.CurrentTrayIndex = null;
			if (hotelHandler.IsEnabled)
			{
				// Unload tray
				if (!context.RackManager.HotelHandler.IsTrayLoaded)
				{
					return;
				}

				exitCode = hotelHandler.UnloadTray(true);
				return;
			}

			base.OnRun(context, out exitCode);
		}

		/// <summary>
		/// Work-request callback: clears the current block's tray index and unloads with false,
		/// where OnRun passes true; it returns NoError when there is no hotel or no loaded tray.
		/// </summary>
		public ExitCode DoWorkFromCallBack(RunContext context)
		{
			IMethodHotelHandler hotelHandler = context.RackManager.HotelHandler;
			context.CurrentCommandBlock.CurrentTrayIndex = null;
			if (hotelHandler.IsEnabled && hotelHandler.IsTrayLoaded)
			{
				// Unload tray
				return hotelHandler.UnloadTray(false);
			}

			return ExitCode.NoError;
		}
	}

	/// <summary>
	/// Sets a report-point time offset given as an integer; TrySetTimeControl must run before
	/// Compile so that _timeOffset exists.
	/// </summary>
	internal class InstrumentRpOfsCommand : InstrumentCommand
	{
		/// <summary>
		/// Shared offset holder: it is attached to the time control in TrySetTimeControl and filled
		/// in later by Compile.
		/// </summary>
		protected TimeOffset _timeOffset;

		public InstrumentRpOfsCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
			: base(commandName, mdlLine, definition)
		{
		}

		/// <summary>
		/// Marks the time control as a reference point and attaches a fresh offset object before
		/// cloning it.
		/// </summary>
		public override bool TrySetTimeControl(TimeControlParameter timeControl, out string errorMessage)
		{
			timeControl.IsReferencePoint = true;
			_timeOffset = new TimeOffset();
			timeControl.RPointOffsetTime = _timeOffset;
			TimeControl = timeControl.Clone();
			errorMessage = null;
			return true;
		}

		internal override string Compile(RunContext context)
		{
			int offset;
			// A value that does not parse records an exit code and falls back to an offset of 1,
			// so compilation continues.
			if (!Int32.TryParse(context.Variables.SubstituteVariables(Arguments[0].Value, false),
				NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out offset))
			{
				context.ExitCode = new ExitCode(65001, 16);
				offset = 1;
			}

			// This command produces no sequence output; its only effect is this offset.
			_timeOffset.Offset = offset;

			// This command does not produce sequence output
			return "";
		}
	}

	/// <summary>
	/// Same as the offset command, but derives the offset from a volume and a flow rate.
	/// </summary>
	internal class InstrumentRpOfsVolCommand : InstrumentRpOfsCommand
	{
		public InstrumentRpOfsVolCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
			: base(commandName, mdlLine, definition)
		{
		}

		internal override string Compile(RunContext context)
		{
			double dispVolume;
			if (!Double.TryParse(context.Variables.SubstituteVariables(Arguments[0].Value, false),
				NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dispVolume))
			{
				context.ExitCode = new ExitCode(65001, 17);
				dispVolume = 1.0;
			}

			double flowRate;
			if (!Double.TryParse(context.Variables.SubstituteVariables(Arguments[1].Value, false),
				NumberStyles.Float, NumberFormatInfo.InvariantInfo, out flowRate))
			{
				context.ExitCode = new ExitCode(65001, 18);
				flowRate = 1.0;
			}

			// The offset is 60 * volume / flow, truncated toward zero; volume 5 and flow 7 give
			// 42.857, stored as 42.
			int offset = (int)(60.0 * dispVolume / flowRate);
			_timeOffset.Offset = offset;

			// This command does not produce sequence output
			return "";
		}
	}

	/// <summary>
	/// Report point: compilation registers a pending report point with the data processor instead
	/// of emitting sequence text.
	/// </summary>
	internal class InstrumentRPointCommand : InstrumentCommand
	{
		public InstrumentRPointCommand(string commandName, string mdlLine, RPointCommand definition)
			: base(commandName, mdlLine, definition)
		{
		}

		/// <summary>
		/// The time control is cloned only when the definition uses it; otherwise TimeControl is
		/// left unchanged.
		/// </summary>
		public override bool TrySetTimeControl(TimeControlParameter timeControl, out string errorMessage)
		{
			errorMessage = null;
			if (!Definition.UseTimeControl)
			{
				// This rpoint doesn't use Tc
				return true;
			}

			TimeControl = timeControl.Clone();
			return true;
		}

		internal override string Compile(RunContext context)
		{
			string key = Arguments[0].Compile(context);

			bool update = Options.Contains('B');
			bool finalize = Options.Contains('F');
			// The window defaults to 5 and the curve index to 0; options that do not parse throw
			// instead of falling back.
			int window = 5;
			Option option;
			if (Options.TryGet('W', out option))
			{
				string windowStr = option.Argument.Compile(context);
				if (!Int32.TryParse(windowStr, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out window))
				{
					throw new Exceptions.RuntimeException("Failed to parse report point window: " + windowStr);
				}
			}

			int curveIdx = 0;
			if (Options.TryGet('C', out option))
			{
				string curveIdxStr = option.Argument.Compile(context);
				if (!Int32.TryParse(curveIdxStr, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out curveIdx))
				{
					throw new Exceptions.RuntimeException("Failed to parse report curve index: " + curveIdxStr);
				}
			}

			// Calculate time offset from start of the AProg
			float time = TimeControl.Time;
			// A linked offset, set by the offset commands, shifts the time: a Time of 30 with an
			// Offset of 42 gives 72.
			if (TimeControl.RPointOffsetTime != null)
			{
				time += TimeControl.RPointOffsetTime.Offset;
			}

			int referencePointIndex = context.TimeReferencePointIndex;
			bool isRunningFromCallback = context.IsRunningFromCallback;

			// The reference-point index and the callback flag are captured at compile time, so the
			// pending point keeps the context in effect when it was queued.
			DataProcessing.PendingReportPoint pendingRp = new DataProcessing.PendingReportPoint(
				key, time, referencePointIndex, isRunningFromCallback, update, window, curveIdx, finalize);

			// Delay compilation until we have the corresponding report point
			context.DataProcessor.AddPendingReportPoint(pendingRp);

			// Return empty "" for now, Compilation will take place in DataProcessor after R-Point has arrived
			// This command does not produce sequence output ("+" would only be redundant)
			return "";
		}
	}

	/// <summary>
	/// Emits a callback line, "CALLBACK RPWAIT -r&lt;id&gt;" on the callback link, followed by any
	/// enabled time-control options.
	/// </summary>
	internal class InstrumentRpWaitCommand : InstrumentCommand
	{
		internal InstrumentRpWaitCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
			: base(commandName, mdlLine, definition)
		{
		}

		internal override string Compile(RunContext context)
		{
			StringBuilder ret = new StringBuilder("CALLBACK");
			ret.Append(" RPWAIT");
			ret.Append(" -r" + context.CallbackLink.LinkId);
			AppendSignalGoAheadAndTimeControlOptionsWhenEnabled(context, ret);
			return ret.ToString();
		}
	}

	/// <summary>
	/// Run metadata entry; DataType decides whether the value is parsed as a number or kept as
	/// text.
	/// </summary>
	internal class InstrumentRunDataCommand : InstrumentCommand
	{
		public Metadata.MetadataType DataType { get; internal set; }

		public InstrumentRunDataCommand(string commandName, string mdlLine, RunDataCommand definition)
			: base(commandName, mdlLine, definition)
		{
		}

		/// <summary>
		/// Returns false with a text-valued item when a Number value does not parse, so callers can
		/// report the raw value and the name.
		/// </summary>
		internal virtual bool TryGetMetaData(RunContext context, out Metadata.MetadataItem returnedMetaData)
		{
			string name = Arguments[0].Value;
			name = Metadata.MetadataItem.GetPureName(name);

			string valueRaw = Arguments[1].Value;
			// The second argument of the substitution is true only for Text values; Number values
			// are substituted with false.
			string value = context.Variables.SubstituteVariables(valueRaw, DataType == Metadata.MetadataType.Text);

			if (DataType == Metadata.MetadataType.Number)
			{
				double numericValue;
				if (!Double.TryParse(value, NumberStyles.Float,
					NumberFormatInfo.InvariantInfo, out numericValue))
				{
					returnedMetaData = new Metadata.MetadataItem(name, value);
					return false;
				}

				returnedMetaData = new Metadata.MetadataItem(name, numericValue);
				return true;
			}

			// Text
			returnedMetaData = new Metadata.MetadataItem(name, value);
			return true;
		}

		/// <summary>
		/// Converts a failed parse into a RuntimeException naming the value and the metadata name.
		/// </summary>
		internal virtual Metadata.MetadataItem GetMetaData(RunContext context)
		{
			Metadata.MetadataItem ret;
			if (TryGetMetaData(context, out ret))
			{
				return ret;
			}

			throw new Exceptions.RuntimeException("Failed to parse RunData/CycleData/CurveData/InjectionData " +
				"numeric value argument: " + ret.TextValue + ", meta data name: " + ret.Name);
		}

		/// <summary>
		/// Emits no sequence text; only the RunningBuffer entry has a compile-time effect.
		/// </summary>
		internal override string Compile(RunContext context)
		{
			string name = Arguments[0].Value;
			name = Metadata.MetadataItem.GetPureName(name);

			// Special cases

			// Running buffer
			if (name.Equals("RunningBuffer", StringComparison.OrdinalIgnoreCase))
			{
				// The buffer name is taken without variable substitution and is registered as the
				// solution at vial position B1.
				string runningBufferValue = Arguments[1].Value;
				context.BufferName = runningBufferValue;

				// Make sure the running buffer vial position is B1
				context.MdlMethod.Positions.AddPositionData("B1",
					"Solution", runningBufferValue);
			}

			return "";
		}

		internal override void Run(RunContext context)
		{
			if (context.State != RunState.Running)
			{
				return;
			}

			// Only the exact base type fires RunDataAdded here; derived command types skip this
			// event but still reach base.Run.
			if (GetType() == typeof(InstrumentRunDataCommand))
			{
				context.ClientEventDispatcher.FireRunDataAdded(GetMetaData(context));
			}

			base.Run(context);
		}

		/// <summary>
		/// Mirrors the RunningBuffer handling so that estimates use the same buffer name as a real
		/// run.
		/// </summary>
		public override RuntimeAndBuffer.Estimates EstimateRuntimeAndBufferConsumption(RuntimeAndBuffer.EstimationContext context)
		{
			string name = Arguments[0].Value;
			name = Metadata.MetadataItem.GetPureName(name);
			if (name.Equals("RunningBuffer", StringComparison.OrdinalIgnoreCase))
			{
				context.BufferName = Arguments[1].Value;
			}

			return base.EstimateRuntimeAndBufferConsumption(context);
		}
	}

	internal class InstrumentSetupRacksCommand : InstrumentCommand
	{
		private readonly string _changeRackCommandString;

		/// <summary>
		/// Builds "Status Rack1File=x Rack2File=y" followed by a "Config [Pos] Rack1File=x
		/// Rack2File=y" line; blank rack file names become "none".
		/// </summary>
		private static string CreateChangeRackCommand(RackManager rackManager, int trayIndex)
		{
			StringBuilder statusCommand = new StringBuilder("Status");
			StringBuilder configPosCommand = new StringBuilder();

			for (int rackPos = 1; rackPos <= 2; rackPos++)
			{
				string racFileName = rackManager.GetRackFileName(trayIndex, rackPos);

				if (string.IsNullOrWhiteSpace(racFileName))
				{
					racFileName = "none";
				}

				configPosCommand.AppendFormat(CultureInfo.InvariantCulture, " Rack{0}File={1}",
					rackPos, racFileName);

				// Fill in the status command as well
				statusCommand.AppendFormat(CultureInfo.InvariantCulture, " Rack{0}File={1}",
					rackPos, racFileName);
			}

			// Both rack positions always append text, so this check is always true and the Config
			// line is always present.
			if (configPosCommand.Length > 0)
			{
				statusCommand.AppendFormat(CultureInfo.InvariantCulture, "\nConfig [Pos]{0}", configPosCommand);
			}

			rackManager.DebugTrace("Command for setting up racks: {0}", new object[] {configPosCommand});

			return statusCommand.ToString();
		}

		/// <summary>
		/// The command text is fixed at construction, so later rack changes are not reflected; the
		/// command does not trigger method preparation.
		/// </summary>
		public InstrumentSetupRacksCommand(RackManager rackManager, int trayIndex)
			: base("SetupRacks", "  SetupRacks", null)
		{
			_changeRackCommandString = CreateChangeRackCommand(rackManager, trayIndex);
			TriggersMethodPreparation = false;
		}

		internal override string Compile(RunContext context)
		{
			return _changeRackCommandString;
		}
	}

	internal class InstrumentShellCommand : InstrumentCommand
	{
		private string _commandLineToRun;

		public InstrumentShellCommand(string commandName, string mdlLine, string commandLineToRun)
			: base(commandName, mdlLine, null)
		{
			_commandLineToRun = commandLineToRun;
		}

		/// <summary>
		/// The command line is passed through after variable substitution, with the second
		/// substitution argument set to true.
		/// </summary>
		internal override string Compile(RunContext context)
		{
			// Enable special info like variables and ',' and '-' in method names to
			// be passed on as is to the instrument. This enable usage of global variables
			// as well.
			return context.Variables.SubstituteVariables(_commandLineToRun, true);
		}
	}

	/// <summary>
	/// Drives the simulator; when no simulator is used, it compiles to nothing.
	/// </summary>
	internal class InstrumentSimulateCommand : InstrumentCommand
	{
		private static string GetSimulateSequence(string key)
		{
			return "sequence -q Sim" + key + ".seq";
		}

		internal InstrumentSimulateCommand(string commandName, string mdlLine)
			: base(commandName, mdlLine, null)
		{
		}

		internal override string Compile(RunContext context)
		{
			if (context.IsSimulatorUsed == false)
			{
				return "";
			}

			string simKey = Arguments[0].Compile(context);
			// The reset key clears the simulated sensorgrams; any other key runs its sequence, so
			// key "X" becomes "sequence -q SimX.seq".
			if (simKey.Equals(Mdl.Simulate_Reset, StringComparison.OrdinalIgnoreCase))
			{
				// Clear the simulated sensorgrams
				return "SimSensorgram Clear";
			}

			return GetSimulateSequence(simKey);
		}
	}

	internal class InstrumentStatusMsgCommand : InstrumentCommand
	{
		public InstrumentStatusMsgCommand(string commandName, string mdlLine,
			CommandDefinitionBase definition = null) : base(commandName, mdlLine, definition)
		{
		}

		/// <summary>
		/// Sends the substituted text to the AProg control link as a string-table id, not as
		/// literal text.
		/// </summary>
		internal override string Compile(RunContext context)
		{
			string text = Arguments[0].Value;

			// Enable special info like variables and ',' and '-' in method names to
			// be passed on as is to the instrument. This enable usage of global variables
			// as well.
			string substitutedText = context.Variables.SubstituteVariables(text, true);

			StringBuilder ret = new StringBuilder("Echo ");
			ret.Append("-r" + context.AProgControlLink.LinkId);
			ret.Append(" STATUSMSG ");
			ret.Append(context.DataProcessor.StringTable.AddString(substitutedText));
			return ret.ToString();
		}

		/// <summary>
		/// Reports the message to the run manager directly and does not call base.Run.
		/// </summary>
		internal override void Run(RunContext context)
		{
			string text = Arguments[0].Value;

			// Enable special info like variables and ',' and '-' in method names to
			// be passed on as is to the instrument. This enable usage of global variables
			// as well.
			string substitutedText = context.Variables.SubstituteVariables(text, true);

			context.RunManager.OnStatusMessage(substitutedText);
		}
	}

	/// <summary>
	/// Starts sensorgram collection, or a nosweep, for the current AProg.
	/// </summary>
	internal class InstrumentSweepCommand : InstrumentCommand
	{
		public InstrumentSweepCommand(string commandName, string mdlLine)
			: base(commandName, mdlLine, null)
		{
		}

		/// <summary>
		/// Never hidden, so the sweep always gets its own numbered trace line.
		/// </summary>
		internal override bool IsHidden()
		{
			return false;
		}

		internal override string Compile(RunContext context)
		{
			// Check that we can write curves
			if (context.SensorgramDeltaTimeMs > 100 && context.DataProcessor.SensorgramFilterForRun.Enabled)
			{
				context.ExitCode = new ExitCode(65001, 23);
			}

			// Main sequence
			StringBuilder ret = new StringBuilder();

			// Tell the instrument if we have r-points or not
			if (((AProg)context.CurrentCommandBlock).ContainsRPoints)
			{
				ret.Append('!');
			}
			else
			{
				ret.Append('+');
			}
			if (context.DisableSensorgrams)
			{
				ret.Append("nosweep");
				ret.Append(" -s");
			}
			else
			{
				// With delta 100 and curve link 2, this yields "SWEEP c -s -pC0,SWEEP -d100 -r2"
				// after the prefix.
				ret.Append("SWEEP");
				ret.Append(" c -s -pC0,");
				ret.Append("SWEEP");
				ret.Append(" -d");
				ret.Append(context.SensorgramDeltaTimeMs);
				ret.Append(" -r");
				ret.Append(context.CurveLink.LinkId);
			}

			return ret.ToString();
		}
	}

    /// <summary>
    /// Base for command blocks that compile into one instrument sequence file, then download and
    /// execute it as a cycle.
    /// </summary>
    internal abstract class ProgBase : CommandBlock, IDisposable
	{
        /// <summary>
        /// Maps instrument output lines back to the trace items of visible commands; it is rebuilt
        /// on every Compile.
        /// </summary>
        private readonly Debugging.SequenceTraceStateManager _traceStateManager = new Debugging.SequenceTraceStateManager();

		private bool _disposed;
        /// <summary>
        /// Set by the output or ready handlers once the instrument reports that the started
        /// sequence is ready.
        /// </summary>
        private ManualResetEvent _cycleReadyInInstrumentEvent = new ManualResetEvent(false);

		protected ProgBase(string commandName, string mdlLine)
			: base(commandName, mdlLine)
		{
		}

		// Called before the program starts any stuff with instrument, gets called before the prog is compiled and downloaded
		protected virtual void OnProgStartedBegin(RunContext context)
		{
		    // Nothing here
        }

		// Called after we know the program has executed without errors and is basically ok
		protected virtual bool OnProgStartedEnd(RunContext context)
        {
            return true;
        }

		// Called after all cycles have been run for the prog
		protected virtual void OnProgReady(RunContext context)
        {
            // Nothing here
        }

		/// <summary>
		/// Concatenates each command's compiled text; every command starts a new line and its extra
		/// lines are prefixed with '*' as continuations.
		/// </summary>
		internal override string Compile(RunContext context)
		{
			context.CurrentCommandBlock = this;
			_traceStateManager.Clear();

			// Only visible commands consume a line number, and hidden ones are registered as
			// hidden lines, so numbers follow the trace list built in MyRun.
			int line = 1;

			StringBuilder sb = new StringBuilder();
			foreach (InstrumentCommand command in Commands)
			{
				string compiledLine = command.Compile(context);

				// Make sure we use NewLine in the generated code
				compiledLine = Utils.StringUtility.CleanText(compiledLine, Common.NewLineInCode);

                // Now split for command block as 'foreach' and prepend '*' on lines
                string[] lines = compiledLine.Split(Common.NewLineInCodeArray);

				if (!command.IsHidden())
				{
				    // Get initial state, if there is no code, mark the line as ok (visually dimmed)
				    command.TraceItem.State = string.IsNullOrWhiteSpace(compiledLine) ? MethodTraceState.Completed : MethodTraceState.NotStarted;
					_traceStateManager.AddLine(line++, command.TraceItem);
				}
				else
				{
					_traceStateManager.AddHiddenLine();
				}

				sb.Append(lines[0]);
				sb.Append(Common.NewLineInCode);
				// A command compiled as "A\nB\n*C" is written as "A", "*B" and "*C", and lines
				// already starting with '*' keep a single star.
				for (int i = 1; i < lines.Length; i++)
				{
					if (!lines[i].StartsWith("*", StringComparison.Ordinal))
					{
						sb.Append('*');
					}
					sb.Append(lines[i]);
					sb.Append(Common.NewLineInCode);
				}
			}

			string retval = sb.ToString();
			return retval;
		}

		/// <summary>
		/// Order matters: compile, download, publish trace items, wait for the download, then
		/// subscribe and start the sequence. The outer finally always completes END and calls
		/// OnProgReady, even after an early return.
		/// </summary>
		private void MyRun(RunContext context)
		{
			OnProgStartedBegin(context);

			string code = Compile(context);

			// Upload the (root) sequences to the instrument
			context.SequenceLink.StartDownloadFileToInstrument(new StringReader(code), Encoding.Unicode, InstrumentSequenceFileName);

			// The trace list is root, visible commands, then END, matching the numbering produced
			// by Compile.
			context.RunManager.CycleMethodTraceItems.Clear();
			var rootTraceItem = TraceItem;
			rootTraceItem.State = MethodTraceState.Running;
			context.RunManager.CycleMethodTraceItems.Add(rootTraceItem);
			foreach (var item in Commands)
			{
				if (item.IsHidden() == false)
				{
					context.RunManager.CycleMethodTraceItems.Add(item.TraceItem);
				}
			}
			var endTraceItem = new MethodTraceItem("END");
			context.RunManager.CycleMethodTraceItems.Add(endTraceItem);

			context.RunManager.CycleMethodTraceItems.Commit();

			try
			{
				// Wait for the instrument to compile the root sequence AProg, check exit code
				context.SequenceLink.ReadyWaitHandle.WaitOne();

                // A failed download stops the prog and keeps its exit code; an aborted one falls
                // through to the checks below.
                if (context.SequenceLink.LastExitCode.IsError)
                {
                    if (!context.SequenceLink.LastExitCode.IsAborted)
                    {
                        context.ExitCode = context.SequenceLink.LastExitCode;
                        return;
                    }
                }

				if (!OnProgStartedEnd(context))
				{
					return;
				}

				rootTraceItem.State = MethodTraceState.Completed;

				if (context.State != RunState.Running)
				{
					return;
				}

				// wait for instrument data to be ready before starting prog
				context.WaitForAllPendingInstrumentDataOrFail(15000, MethodRunExitCode.TimeoutWaitingForProgFinalize);

				// Start executing this sequence
				context.SequenceLink.Output += SequenceLink_Output;
				context.SequenceLink.Ready += SequenceLink_Ready;

				_cycleReadyInInstrumentEvent.Reset();

				try
				{
					StringBuilder execProgCommand = new StringBuilder("sequence");
					execProgCommand.Append(' ');
					execProgCommand.Append(InstrumentSequenceFileName);
					context.SequenceLink.StartCommand(execProgCommand.ToString());

					// First wait for the instrument to start executing the sequence
					_cycleReadyInInstrumentEvent.WaitOne();
					// Wait until finished (ready) or until we get an RPoint
					WaitHandle.WaitAny(new[] { context.SequenceLink.ReadyWaitHandle, context.DataProcessor.RPointsReadyEvent.WaitHandle });

					// A report point can end the wait while the sequence is still running; the
					// command is then killed and the ready signal awaited so the link is idle
					// again.
					if (context.SequenceLink.IsBusy)
					{
						context.SequenceLink.KillCommand();
						// Wait for ready synch
						context.SequenceLink.ReadyWaitHandle.WaitOne();
					}

					// Reset our RPoint ready evemt so that it can be used in another cycle
					context.DataProcessor.RPointsReadyEvent.Reset();

					// Check if we should break execution
					if (context.SequenceLink.LastExitCode.IsError)
					{
						// extract exitcode
						bool saveCycleExitCode = true;
						// Aborts without lost connection, the exit-cycle code and the exit-method
						// code are not stored as the run's exit code; exit-method ends the run
						// after the next cycle.
						if (context.SequenceLink.LastExitCode.IsAborted && !context.SequenceLink.LastExitCode.IsConnectionLost)
						{
							saveCycleExitCode = false;
						}
						else if (context.SequenceLink.LastExitCode.Equals(Common.CallbackExitCycle))
						{
							// Just stop this cycle
							saveCycleExitCode = false;
						}
						else if (context.SequenceLink.LastExitCode.Equals(Common.CallbackExitMethod))
						{
							// Exit any remaining cycles if we are able to
							saveCycleExitCode = false;
							if (context.State == RunState.Running)
							{
								context.State = RunState.ExitAfterNextCycle;
							}
						}

						if (saveCycleExitCode)
						{
							context.ExitCode = context.SequenceLink.LastExitCode;
						}

						// cleanup after exec error
						foreach (InstrumentCommand instrumentCommand in Commands)
						{
							// The exact type is compared, so only InstrumentCallBackCommand
							// itself, not subclasses, gets its unfinished callback cleaned up.
							if (instrumentCommand.GetType() == typeof(InstrumentCallBackCommand))
							{
								((InstrumentCallBackCommand)instrumentCommand).CleanupUnfinishedCallBack(context, 
									context.SequenceLink.LastExitCode);
							}
						}
					}
				}
				finally
				{
					// Handlers are detached on every path so later runs on the same link do not
					// update this block.
					context.SequenceLink.Output -= SequenceLink_Output;
					context.SequenceLink.Ready -= SequenceLink_Ready;
				}
			}
			finally
			{
				endTraceItem.State = MethodTraceState.Completed;
				OnProgReady(context);
			}
		}

		/// <summary>
		/// Keeps the context for the event handlers during the run and restores the previous
		/// command block afterwards.
		/// </summary>
		internal override void Run(RunContext context)
		{
			if (context.State != RunState.Running)
			{
				return;
			}

			myRunContext = context;
			CommandBlock oldCommandBlock = context.CurrentCommandBlock;

			try
			{
				context.CurrentCommandBlock = this;
				MyRun(context);
			}
			finally
			{
				myRunContext = null;
				context.CurrentCommandBlock = oldCommandBlock;
			}
		}

		/// <summary>
		/// Output handler: a line ending in "Ready" signals that the cycle started; other lines
		/// update trace states. Exceptions go to the run manager instead of out of the event.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void SequenceLink_Output(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e)
		{
            try
            {
                if (e.Text.EndsWith("Ready", StringComparison.OrdinalIgnoreCase))
			    {
                    _cycleReadyInInstrumentEvent.Set();
                }
                else
                {
                    var updatedTraceItem = _traceStateManager.UpdateTraceState(e.Text);
                    if (updatedTraceItem != null)
                    {
                        myRunContext.RunManager.CycleMethodTraceItems.FireItemUpdated(updatedTraceItem);
                    }
                }
            }
            catch (Exception exc)
            {
                // The context is checked because it is cleared when Run finishes.
                if (myRunContext != null)
                {
                    myRunContext.RunManager.OnUnhandledException(exc);
                }
            }
        }

        private void SequenceLink_Ready(object sender, Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs e)
        {
            _cycleReadyInInstrumentEvent.Set();
        }

        public abstract string InstrumentSequenceFileName { get; }

        /// <summary>
        /// The finalizer passes false, so the event is disposed only through an explicit Dispose.
        /// </summary>
        ~ProgBase()
        {
            Dispose(false);
            // cannot call GC.SuppressFinalize() from finalizer.
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_cycleReadyInInstrumentEvent != null)
                    {
                        _cycleReadyInInstrumentEvent.Dispose();
                        _cycleReadyInInstrumentEvent = null;
                    }
                }
                _disposed = true;
            }
        }
    }
}
