/*
 * Holds a block of method lines that is parsed at prerun and later handed as one compiled script
 * to a replay engine instead of being run directly. Load takes its block type and curve count from
 * the calling block, parses lines up to END, and applies AProg time-control rules when the type is
 * AProg. Load records whether it added any errors. Start compiles the commands under a separate
 * time reference point index, prefixes the script when prerun errors exist, and starts the engine.
 * Both Load and the compile step save the prerun state of a command block and restore it in
 * finally, so replay parsing does not change that block.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    using System;
    using System.Globalization;
    using System.Text;

    using Solrato.Platform20.Control.MethodRun.Commands;
    using Solrato.Platform20.Control.MethodRun.DynamicCommands;
    using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
    using Solrato.Platform20.Control.MethodRun.Utils;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Plugins;
    using Solrato.Platform20.Control.MethodRun.Exceptions;

    internal class ReplayBlock : CommandBlock
    {
        /// <summary>
        /// Copied from the calling block in Load; until Load runs it holds the enum's default
        /// value.
        /// </summary>
        private CommandBlockTypes _useCommandBlockTypes;

        public override CommandBlockTypes CommandBlockType => _useCommandBlockTypes;

        /// <summary>
        /// True when Load added at least one entry to the parser's error list.
        /// </summary>
        private bool _hasPrerunErrors;

        public ReplayBlock(string commandName, string mdlLine)
            : base(commandName, mdlLine)
        {
        }

        internal override string Compile(RunContext context)
        {
            var script = new StringBuilder();

            // The reference command comes first so that the offsets of the commands below are
            // measured from it.
            if (CommandBlockType == CommandBlockTypes.AProg)
            { //ADD reference point for Ifc dead volume and hence rec timer
                script.AppendLine(InstrumentCommand.CreateTimelineReferenceCommand(context));
            }

            foreach (var ic in Commands)
            { //Generate the script for each PROG occurrence (in the case of an APROG callback where the primed callback is overwritten after replaying)
                string s = ic.Compile(context);
                // Each compiled command is cleaned with the code newline before it is appended as
                // script lines.
                s = StringUtility.CleanText(s, Common.NewLineInCode);  //Neutralize entry to MCE
                script.AppendLine(s);
            }
            return script.ToString();
        }

        /// <summary>
        /// Compiles the replayblock but using an independent reference point index.
        /// This is used to support independence when APROG is in scanning mode.
        /// </summary>
        /// <param name="context">Run context to use for the compilation</param>
        /// <returns>Compiled script lines and the allocated reference point.</returns>
        internal Tuple<string, int> CompileWithLocalTimeReferencePoint(RunContext context)
        {
            int savedReferencePointIndex = context.TimeReferencePointIndex;
            // Picks a reference index that cannot overlap the main timeline. With offset 5000 and
            // current index 300 the local index is 5000; with current index 5200 it becomes 6200.
            int localTimeControlReferencePointIndex = context.CallbackTimeReferencePointOffset;
            if (context.TimeReferencePointIndex >= localTimeControlReferencePointIndex)
            {
                localTimeControlReferencePointIndex = context.TimeReferencePointIndex + 1000;
            }
            // Compile may change the prerun state of the current block, so that state is restored
            // after compiling.
            var savedState = context.CurrentCommandBlock.SavePrerunState();
            try
            {
                context.TimeReferencePointIndex = localTimeControlReferencePointIndex;
                return Tuple.Create(Compile(context), localTimeControlReferencePointIndex);
            }
            finally
            {
                //Remember: Next time the offset will be incremented by 1.
                context.CallbackTimeReferencePointOffset = context.TimeReferencePointIndex + 1;
                // After the next callback offset is set past the last index used, the main
                // timeline index is put back.
                context.TimeReferencePointIndex = savedReferencePointIndex;
                context.CurrentCommandBlock.RestorePrerunState(savedState);
            }
        }

        internal void Start(RunContext context, ReplayEngineThread replayEngine, IStopwatch waitForRPointsTimer, ReplayCommandsReady readyHandler, object readyHandlerArgument)
        {
            var (compiledReplayBlock, localReferencePointIndex) = CompileWithLocalTimeReferencePoint(context);

            // Errors do not stop the start; the script is marked and the exit code is set so that
            // the failure is still reported.
            if (_hasPrerunErrors)
            {
                compiledReplayBlock = "Prerun Errors\n" + compiledReplayBlock;
                context.ExitCode = RunTimeError.Create(MethodRun.MethodRunExitCode.PrerunErrorsInMdlStartedFromCallback);
            }

            var isApROG = CommandBlockType == CommandBlockTypes.AProg;
            replayEngine.Start(compiledReplayBlock, new RunTimeErrorState(context), isApROG, localReferencePointIndex, waitForRPointsTimer, readyHandler, readyHandlerArgument);
        }

        internal override void Run(RunContext context)
        {
            // A replay block can only be handed to a replay engine through Start; running it
            // inline always fails.
            context.ExitCode = RunTimeError.Create(MethodRun.MethodRunExitCode.ReplayBlockRunNotSupported);
            throw new MethodRunException(MethodRun.MethodRunExitCode.ReplayBlockRunNotSupported);
        }

        internal void Load(CommandBlock calledFromBlock, MethodParser methodParser, PrerunContext prerunContext)
        {
            var savedCurrentCommandBlock = prerunContext.CurrentCommandBlock;
            // Baseline count, so that only errors added by this Load set _hasPrerunErrors.
            var errorListCount = methodParser.ErrorList.Count;

            var savedState = calledFromBlock.SavePrerunState();

            try
            {
                prerunContext.CurrentCommandBlock = calledFromBlock;
                // The replay block uses the type of its caller, which decides which commands are
                // allowed and whether AProg timing applies.
                _useCommandBlockTypes = calledFromBlock.CommandBlockType;
                var aprogTimeControlManager = new AProg.AProgTimeControlManager();
                CurveCount = calledFromBlock.CurveCount;
                while (methodParser.TryGetNextLine(out StringParser parser))
                {
                    parser.TryGetNextToken(out string commandName);

                    // check for end of block
                    if (commandName.Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!parser.IsEndReached())
                        {
                            methodParser.AddErrorMessage(parser, "Unexpected text after END statement");
                        }
                        // Returning on END still runs the finally block, which sets the error flag
                        // and restores state.
                        return;
                    }

                    // Created before the command is parsed; its message is filled in only if
                    // applying time control fails.
                    var parseError = new MdlErrorMessage(parser, "");

                    // In AProg blocks a leading time-control token is consumed, and the next token
                    // is read as the command name.
                    if (CommandBlockType == CommandBlockTypes.AProg && aprogTimeControlManager.HandleCommandTimeControlParameter(commandName, out var paramWasPresent))
                    {
                        // A time-control token that was not present breaks the ordering check only
                        // when the context asks for it.
                        if (prerunContext.VerifyCommandTimingOrder && !paramWasPresent)
                        {
                            methodParser.AddErrorMessage(parser, "Command times must be in increasing order.");
                        }

                        if (!parser.TryGetNextToken(out commandName))
                        {
                            methodParser.AddErrorMessage(parser, "Missing command");
                            continue;
                        }
                    }

                    if (!prerunContext.CommandManager.TryGetCommand(commandName, out CommandDefinitionBase commandDefinition))
                    {
                        methodParser.AddErrorMessage(parser, "Invalid command: " + commandName);
                    }
                    else if (!commandDefinition.IsCommandAllowedIn(CommandBlockType))
                    {
                        methodParser.AddErrorMessage(parser, string.Format( CultureInfo.InvariantCulture, "Command \"{0}\" is not allowed in this command block", commandName));
                    }
                    else
                    {
                        // The time parameter is checked against the command's definition, but
                        // parsing still goes on so that further errors are also reported.
                        if (CommandBlockType == CommandBlockTypes.AProg && !aprogTimeControlManager.IsCommandTimeParameterValid(commandDefinition, out var errorMessage))
                        {
                            methodParser.AddErrorMessage(parser, errorMessage);
                        }

                        // parse the command and create command class
                        MdlErrorMessage error = null;
                        if (!commandDefinition.TryParseAndCreateCommand(parser, prerunContext, out InstrumentCommand command, ref error))
                        {
                            methodParser.ErrorList.Add(error);
                        }
                        else
                        {
                            // Time control is applied after parsing and prepares defaults for the
                            // next command; on failure the command is still added.
                            if (CommandBlockType == CommandBlockTypes.AProg && !aprogTimeControlManager.ApplyCommandTimeControlAndPrepareDefaultsForNextCommand(command, out errorMessage))
                            {
                                parseError.Message = errorMessage;
                                methodParser.ErrorList.Add(parseError);
                            }

                            Commands.Add(command);
                        }
                    }
                }
            }
            finally
            {
                prerunContext.CurrentCommandBlock = savedCurrentCommandBlock;
                // Logging runs over the whole error list, including errors recorded before this
                // Load.
                _hasPrerunErrors = methodParser.ErrorList.Count > errorListCount;
                if (_hasPrerunErrors)
                {
                    var log = LogManager.GetLogger<ReplayBlock>(this);
                    methodParser.ErrorList.ForEach(log.Error);
                }
                calledFromBlock.RestorePrerunState(savedState);
            }
        }
    }
}
