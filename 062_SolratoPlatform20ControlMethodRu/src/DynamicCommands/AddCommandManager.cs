using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Plugins;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	/// <summary>
	/// Used to record any MDL commands added when we are inside a callback or when running a DEFINE MAIN ON OnStart operation 
	/// </summary>
	internal class AddCommandManager
	{
		private readonly RunContext _context;
		private AddCommandBuilder? _commandBuilder;
		private InstrumentCallback? _currentCallback;
		private readonly ReplayBlockManager _replayBlockManager;
		private readonly ReplayBlockNameGenerator _nameGenerator = new ReplayBlockNameGenerator();
		private readonly MyStopwatch _commandIdleTimeStopwatch = new MyStopwatch();
		private ReplayBlockName? _currentReplayBlockName;
		private ReplayEngineThread? _engine;

		/// <summary>
		/// Initialize the AddedCommandsManager
		/// </summary>
		public AddCommandManager(RunContext context, ReplayBlockManager replayBlockManager)
		{
			_context = context;
			_replayBlockManager = replayBlockManager;
		}

		/// <summary>
		/// Registers a unique replay block name for a command line in the calling block
		/// </summary>
		internal ReplayBlockName RegisterReplayBlockName(string commandLine, CommandBlock calledFromBlock)
		{
			// Builds the text that names the block, e.g. "Main <commandLine>" for MAIN and "<type>
			// <blockName> <commandLine>" for other blocks. MAIN is not named because there is only
			// one of it.
			var commandBlock = new StringBuilder(calledFromBlock.CommandBlockType.ToString());
			commandBlock.Append(" ");
			if (!(calledFromBlock is Main))
			{
				commandBlock.Append(calledFromBlock.Name);
				commandBlock.Append(" ");
			}
			commandBlock.Append(commandLine);

			// Stored so that OnCallBackStart can name the builder after it.
			// RegisterReplayBlockName must therefore run before every callback starts.
			_currentReplayBlockName = _nameGenerator.RegisterNewUniqueName(commandBlock.ToString());
			return _currentReplayBlockName;
		}

		/// <summary>
		/// Callback from CallbackModelDlg, the new instrument callback started to run
		/// </summary>
		/// <param name="instrumentCallback">New instrument callback</param>
		public void OnCallBackStart(InstrumentCallback instrumentCallback)
		{
			_currentCallback = instrumentCallback;
			// The stopwatch is shared with the builder, so idle time between added commands is
			// measured across callbacks.
			_commandBuilder = new AddCommandBuilder(_currentCallback.InstrumentCallBackId, _currentReplayBlockName!.FullName, _commandIdleTimeStopwatch);
		}

		/// <summary>
		/// Callback from CallbackModelDlg, the instrument callback is ready, add any commands recorded during the callback
		/// </summary>
		public void OnCallbackReady()
		{
			lock (this)
			{
				// A trailing delay is recorded before the block is finished, so the idle time
				// since the last command is kept when the block is replayed.
				_commandBuilder?.AddRecordedTimeDelayCommand();
				if (_commandBuilder?.HasAddedCommands == true)
				{
					// Only callbacks that added commands produce a recorded block. An empty
					// callback leaves the recorded MDL unchanged.
					_replayBlockManager.AddRecordedMdlReplayBlock(_commandBuilder!.GetRecordedMdlCommandBlock()!);
				}
			}
			_currentCallback = null;
		}

		/// <summary>
		/// Starts MDL commands added during a callback
		/// </summary>
		/// <exception cref="Exceptions.MethodRunException">
		/// MethodRunExitCode.CallbackMdlCommandsAlreadyRunning when MDL commands are already in progress.</exception>
		public void StartMdlCommands(string mdlCommands, ReplayCommandsReady readyHandler, object? readyHandlerArgument)
		{
			lock (this)
			{
				// Only one set of added commands may run at a time, because the engine keeps a
				// single thread.
				if (IsRunningMdlCommands)
				{
					throw new Exceptions.MethodRunException(MethodRunExitCode.CallbackMdlCommandsAlreadyRunning);
				}
				// The loaded tray is used as the current position, so MDL added during the
				// callback refers to that tray.
				_context.SetCurrentTrayPosition(_context.RackManager.HotelHandler.LoadedTrayPosition);
				// The tray index is decoupled only while the MDL is parsed and recorded, and is
				// restored straight after. If AddMdl throws, it stays decoupled.
				_context.DecoupleCurrentTrayIndex = true;
				var replayBlock = _commandBuilder!.AddMdl(mdlCommands, _context);
				_context.DecoupleCurrentTrayIndex = false;

				// The engine also watches the link of the block that issued the callback. If that
				// block stops, the added commands are killed.
				_engine = new ReplayEngineThread(_context.AddedCommandsLink, _context.CurrentCommandBlock.CommandBlockType == CommandBlockTypes.Main ? _context.MainLink : _context.SequenceLink);
				replayBlock.Start(_context, _engine, _commandIdleTimeStopwatch, OnMdlCommandsReadyRelay, Tuple.Create(readyHandler, readyHandlerArgument));
			}
		}

		/// <summary>
		/// Callback from ReplayEngineThread, called when commands recorded in callback are completed (or aborted)
		/// </summary>
		public void OnMdlCommandsReadyRelay(object arguments, ExitCode exitCode)
		{
			// The argument is the tuple built in StartMdlCommands. Any other type fails the cast.
			var (readyHandler, readyHandlerArgument) = (Tuple<ReplayCommandsReady, object?>)arguments;
			lock (this)
			{
				// The delay up to now is recorded, then the timer restarts, so the gap before the
				// next added command is measured from completion.
				_commandBuilder?.AddRecordedTimeDelayCommand();
				_commandBuilder?.StartDelayTimer();
				readyHandler(readyHandlerArgument, exitCode);
			}
		}

		/// <summary>
		/// Is the add commands manager busy running added commands sent from a callback?
		/// </summary>
		public bool IsRunningMdlCommands => _engine?.IsBusy ?? false;

		/// <summary>
		/// Estimate the runtime, consumables and condition compliance for ("dynamic") MDL commands added to a run as a response from a instrument callback function
		/// </summary>
		public RuntimeAndBuffer.Estimates EstimateRuntimeAndBufferConsumption(string mdlCommands)
		{
			// The name only labels the temporary block, which is never registered or run.
			const string blockName = "EstimateReplayBlock";   // just a name, not really used
			var block = new InstrumentCommands.ReplayBlock(blockName, $"DEFINE CALLBACK-COMMANDS {blockName}");
			using (var readMdl = new StringReader(mdlCommands))
			{
				var errors = new List<MdlErrorMessage>();
				var parser = new MethodParser(readMdl, ref errors);

				// The block is parsed against the tray index of the current command block, without
				// moving the run's own tray index.
				_context.DecoupleCurrentTrayIndex = true;
				_context.CurrentTrayIndex = _context.CurrentCommandBlock.CurrentTrayIndex;
				block.Load(_context.CurrentCommandBlock, parser, _context);
				_context.DecoupleCurrentTrayIndex = false;
				if (errors.Count > 0)
				{
					var logger = LogManager.GetLogger(this);
					logger.Error("Prerun errors during estimation of MDL runtime from CALLBACK:\n" + mdlCommands);
					errors.ForEach(logger.Error);

					// Parse errors set the run exit code, but the estimate is still returned for
					// whatever was parsed.
					_context.ExitCode = RunTimeError.Create(MethodRunExitCode.CallbackEstimateRuntimePrerunError);
				}
			}

			// A fresh estimation context is used, so the estimate does not depend on the state of
			// the running method.
			var estimationContext = new RuntimeAndBuffer.EstimationContext(null, new InitialPrerunState());
			var result = block.EstimateRuntimeAndBufferConsumption(estimationContext);
			return result;
		}
	}
}
