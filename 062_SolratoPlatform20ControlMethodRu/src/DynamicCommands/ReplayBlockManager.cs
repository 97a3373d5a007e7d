using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Plugins;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	/// <summary>
	/// ReplayBlockManager manages replay (callback) blocks, a replay block is a temporary single use mini MDL-method defined during a callback.
	/// </summary>
	internal class ReplayBlockManager
	{
		//MethodParser takes care of defines prerun
		private readonly Dictionary<string, InstrumentCommands.ReplayBlock> _replayBlocks = new Dictionary<string, InstrumentCommands.ReplayBlock>(
			     StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Every block recorded from callbacks is collected here as MDL text, in the order it was
		/// recorded.
		/// </summary>
		private StringBuilder? _recordedMdl;
		private readonly string[] _validBlockTypes = { "APROG", "MAIN", "SPROG" };

		/// <summary>
		/// true if we are replaying a ReplayBlock
		/// </summary>
		public bool IsReplaying { get; private set; }

		public ReplayBlockNameGenerator NameGenerator { get; } = new ReplayBlockNameGenerator();

		/// <summary>
		/// true if MDL has been created since last run (or instrument powerOn)
		/// </summary>
		public bool IsRecodedMdlAvailable { get; private set; } = false;

		/// <summary>
		/// Returns true if a block with a name already exists
		/// </summary>   
		public bool IsBlockNameUsed(string fullName)
		{
			// Names are compared after whitespace is mangled and case is ignored. For example,
			// "MAIN  x" and "main x" collide.
			var uniqueName = ReplayBlockNameGenerator.MangleName(fullName);

			return _replayBlocks.ContainsKey(uniqueName);
		}

		/// <summary>
		/// Returns the corresponding command block iff available.
		/// </summary>
		private static CommandBlock? GetCommandBlock(PrerunContext context, string blockTypeId, string blockName)
		{
			if (blockTypeId.Equals("APROG", StringComparison.OrdinalIgnoreCase))
			{
				if (context.MdlMethod.AProgList.TryGetValue(blockName, out var aprog))
				{
					return aprog;
				}
				return null;
			}

			if (blockTypeId.Equals("SPROG", StringComparison.OrdinalIgnoreCase))
			{
				if (context.MdlMethod.SProgList.TryGetValue(blockName, out var sprog))
				{
					return sprog;
				}
				return null;
			}

			if (blockTypeId.Equals("MAIN", StringComparison.OrdinalIgnoreCase))
			{
				return context.MdlMethod.Main;
			}

			return null;
		}

		/// <summary>
		/// Loads a block
		/// </summary>
		public InstrumentCommands.ReplayBlock? LoadBlock(StringParser lineParser, MethodParser methodParser, PrerunContext prerunContext)
		{
			// The whole rest of the line, including the block type and name, becomes the block
			// name, before any tokens are taken from it.
			var fullName = lineParser.PeekRestOfLine(); // fullname of the block as is

			var fromBlockTypeToken = lineParser.GetNextToken();
			if (!_validBlockTypes
				    .Contains(fromBlockTypeToken.ToUpperInvariant()))
			{
				methodParser.AddErrorMessage(lineParser,
					$"Expecting called from block type: {string.Join(", ", _validBlockTypes)}");

				// On an error the parser skips to END, so the body of a bad block is not read as
				// method lines.
				methodParser.GotoNextEndStatement();
				return null;
			}

			var callBlockName = lineParser.GetNextToken();
			var callBlock = GetCommandBlock(prerunContext, fromBlockTypeToken, callBlockName);
			if (callBlock == null)
			{
				methodParser.AddErrorMessage(lineParser, $"Cannot find {fromBlockTypeToken} {callBlockName}");
				methodParser.GotoNextEndStatement();
				return null;
			}

			var uniqueName = ReplayBlockNameGenerator.MangleName(fullName);
			// A duplicate name is rejected, so each stored block can be found by exactly one
			// unique name.
			if (_replayBlocks.ContainsKey(uniqueName))
			{
				methodParser.AddErrorMessage(lineParser,
					$"DEFINE $CALLBACK-COMMANDS name \"{fullName}\" has already been used");
				methodParser.GotoNextEndStatement();
				return null;
			}

			var newBlock = new InstrumentCommands.ReplayBlock(fullName, lineParser.Line);
			_replayBlocks[uniqueName] = newBlock;
			newBlock.Load(callBlock, methodParser, prerunContext);
			// This is set once any block loads, and is never cleared in this class.
			IsReplaying = true;

			return newBlock;
		}

		/// <summary>
		/// Start a defined block, sets an error exit code if the block is not loaded
		/// </summary>
		/// <param name="uniqueName">the uniqueName is the name that is used internally</param>
		/// <returns> true if the execution succeeds</returns>
		public bool StartReplayBlock(string uniqueName, RunContext context)
		{
			// Callers may pass either a raw name or a mangled name. Mangling is idempotent for
			// names that are already trimmed.
			uniqueName = ReplayBlockNameGenerator.MangleName(uniqueName);
			if (!_replayBlocks.TryGetValue(uniqueName, out var block))
			{
				// error reported syncronously
				context.ExitCode = RunTimeError.Create(MethodRunExitCode.MissingReplayBlock);
			}
			else
			{
				var replayedFromMain = context.CurrentCommandBlock.CommandBlockType == CommandBlockTypes.Main;
				context.SetCurrentTrayPosition(context.RackManager.HotelHandler.LoadedTrayPosition);
				var engine = new ReplayEngineThread(context.AddedCommandsLink, replayedFromMain ? context.MainLink : context.SequenceLink);
				// A NullStopwatch is used because idle time is not recorded when a block is
				// replayed.
				block.Start(context, engine, new NullStopwatch(), OnReplayBlockReady, Tuple.Create(context.CurrentCallback, context));
			}
			// The return value reflects the synchronous start only. Errors found later reach
			// OnReplayBlockReady.
			return !context.ExitCode.IsError;
		}

		private void OnReplayBlockReady(object argument, ExitCode exitCode)
		{
			// The argument is the tuple of callback and context built in StartReplayBlock.
			var (callback, context) = (Tuple<CallbackProxy, RunContext>)argument;
			if (exitCode.IsAborted)
			{
				callback.Exit(HowToExit.ExitMethod);
			}
			else if (exitCode.IsError)
			{
				context.ExitCode = exitCode;
				callback.Exit(65001, 85);
			}
			else
			{
				callback.Exit(HowToExit.ExitCommand);
			}
		}

		/// <summary>
		/// Added recorded MDL Replayblock
		/// </summary>
		public void AddRecordedMdlReplayBlock(string recordedMdl)
		{
			lock (this)
			{
				if (_recordedMdl == null)
				{
					_recordedMdl = new StringBuilder();
				}
				_recordedMdl.AppendLine(recordedMdl);
				// The flag is never reset in this class.
				IsRecodedMdlAvailable = true;
			}
		}

		/// <summary>
		/// Returns a string with all recorded ReplayBlocks as VALID MDL text
		/// </summary>
		public string GetRecordedMdl()
		{
			lock (this)
			{
				if (_recordedMdl == null)
				{
					return "";
				}
				return _recordedMdl.ToString();
			}
		}
	}
}
