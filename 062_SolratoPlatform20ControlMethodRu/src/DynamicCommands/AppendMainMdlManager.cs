/*
 * Holds MAIN commands appended to a run from two sources. The first is a DEFINE APPENDMAIN block
 * in the method, whose start line is noted while parsing and which is loaded in prerun. The second
 * is MDL added during the run, parsed into one pending dynamic block at a time. PrepareForRun and
 * UseEstimationContext must be called before AppendMainMdlCommands, which dereferences both
 * fields. PushAddedAppendMainCommands moves the pending block into the MAIN queue and frees the
 * slot. GetRecordedMdl returns all appended text as a DEFINE APPENDMAIN block.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	internal class AppendMainMdlManager
	{
		/// <summary>
		/// Append MDL commands to the MAIN method during the run
		/// <para> Executed as an error or when a Sequence wants to show results based on earlier events (as MAIN has EXIT COLLECTDATA) </para>
		/// </summary>
		private StringBuilder? _recordedMdl;

		private Solrato.Platform20.Control.MethodRun.InstrumentCommands.AppendMainBlock? _predefinedAppendMainBlock;
		private Solrato.Platform20.Control.MethodRun.InstrumentCommands.AppendMainBlock? _dynamicAppendMainBlock;
		/// <summary>
		/// -1 means no DEFINE APPENDMAIN block has been seen; otherwise it is the parser line where
		/// that block starts.
		/// </summary>
		private int defineAppendMainLineNumber = -1;

		/// <summary>
		/// Tray index and missing-tray flag are carried from prerun loading into each run-time load
		/// by ref, so appended blocks continue from the last load's values.
		/// </summary>
		private int? _lastTrayIndex;
		private RunContext? _runContext;
		private bool _reportMissingTrayCommand = true;
		private RuntimeAndBuffer.EstimationContext? _estimationContext;

		public bool TryAddDefineAppendMainBlock(int methodParserNextLineNumber)
		{
			if (defineAppendMainLineNumber != -1)
			{
				// already defined, error must be handled by caller
				return false;
			}

			defineAppendMainLineNumber = methodParserNextLineNumber;
			return true;
		}

		public void LoadAnyAppendMainBlock(Solrato.Platform20.Control.MethodRun.MdlMethod usedInMethod, MethodParser methodParser, PrerunContext prerunContext, ref int? lastTrayIndex,
			ref bool reportMissingTrayCommand)
		{
			//Used for PreRun only
			_lastTrayIndex = lastTrayIndex;
			_reportMissingTrayCommand = reportMissingTrayCommand;
			if (defineAppendMainLineNumber <= -1)
			{
				return;
			}
			// The parser is moved back to the noted line. The tray values the load updates are
			// copied both to the caller's refs and to the fields.
			methodParser.NextLineNumber = defineAppendMainLineNumber;
			_predefinedAppendMainBlock = new Solrato.Platform20.Control.MethodRun.InstrumentCommands.AppendMainBlock(usedInMethod);
			_predefinedAppendMainBlock.Load(methodParser, prerunContext, ref lastTrayIndex, ref reportMissingTrayCommand);
			_lastTrayIndex = lastTrayIndex;
			_reportMissingTrayCommand = reportMissingTrayCommand;
		}

		public IEnumerable<InstrumentCommand> GetAppendedMainCommands()
		{
			// Without a predefined block an empty read-only list is returned, never null.
			return _predefinedAppendMainBlock?.CommandList ?? new ReadOnlyCollection<InstrumentCommand>(new InstrumentCommand[0]);
		}

		public void PrepareForRun(RunContext context)
		{
			_runContext = context;
		}

		public void UseEstimationContext(RuntimeAndBuffer.EstimationContext context)
		{
			_estimationContext = context.Clone() as RuntimeAndBuffer.EstimationContext;
		}

		public void PushAddedAppendMainCommands(Queue<InstrumentCommand> mainCommands)
		{
			lock (this)
			{
				if (_dynamicAppendMainBlock == null)
				{
					return;
				}
				foreach (var command in _dynamicAppendMainBlock.CommandList)
				{
					mainCommands.Enqueue(command);
				}
				_dynamicAppendMainBlock = null;
			}
		}

		/// <summary>
		/// Append MAIN MDL commands to the MAIN method during the run (same as CALLBACK MAIN in AppendMainMLDJob)
		/// </summary>
		/// <remarks>Executed as an error or when a Sequence wants to show results
		/// based on  earlier events (as MAIN has EXIT COLLECTDATA)</remarks>
		public void AppendMainMdlCommands(string mdlCommands)
		{
			lock (this)
			{
				// Only one dynamic block may be pending. A second call before
				// PushAddedAppendMainCommands sets an error exit code, and its MDL is neither
				// parsed nor recorded.
				if (_dynamicAppendMainBlock != null)
				{
					_runContext!.ExitCode = RunTimeError.Create(MethodRunExitCode.CallbackAppendMainMdlCommandsAlreadyPending);
					return;
				}

				_dynamicAppendMainBlock =
					new Solrato.Platform20.Control.MethodRun.InstrumentCommands.AppendMainBlock(_runContext!.MdlMethod);
				if (_recordedMdl == null)
				{
					_recordedMdl = new StringBuilder();
				}
				// The text is recorded before parsing, so MDL with prerun errors still appears in
				// GetRecordedMdl.
				_recordedMdl.AppendLine(mdlCommands);
				var errors = new List<MdlErrorMessage>();
				var parser = new MethodParser(new StringReader(mdlCommands), ref errors);
				_runContext.IsDetectionDefined = true;
				_dynamicAppendMainBlock.Load(parser, _runContext, ref _lastTrayIndex, ref _reportMissingTrayCommand);
				// Parse errors are logged and set the exit code, but the block stays pending and
				// is still estimated.
				if (errors.Count > 0)
				{
					var logger = LogManager.GetLogger(this);
					logger.Error("Prerun errors in MDL Added from CALLBACK:\n" + mdlCommands);
					errors.ForEach(logger.Error);

					_runContext.ExitCode = RunTimeError.Create(MethodRunExitCode.CallbackAppendMainMdlCommandsPrerunError);
				}
				_dynamicAppendMainBlock.EstimateRuntimeAndBufferConsumption(_estimationContext!);
			}
		}

		public string GetRecordedMdl()
		{
			lock (this)
			{
				if (_recordedMdl == null)
				{
					return "";
				}
				var recordedAppendMainBlock = new StringBuilder();
				recordedAppendMainBlock.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}", "DEFINE", "APPENDMAIN"));
				recordedAppendMainBlock.AppendLine("    ! MAIN commands appended from CALLBACK, will be replayed next run.");
				using (var reader = new StringReader(_recordedMdl.ToString()))
				{
					// Each line is trimmed and indented four spaces. When the added commands end
					// in a newline, the extra newline from AppendLine yields an indented empty
					// line.
					while (true)
					{
						var line = reader.ReadLine();
						if (line == null)
						{
							break;
						}
						recordedAppendMainBlock.Append("    ");
						recordedAppendMainBlock.AppendLine(line.Trim());
					}
				}
				recordedAppendMainBlock.AppendLine("END");
				return recordedAppendMainBlock.ToString();
			}
		}
	}
}
