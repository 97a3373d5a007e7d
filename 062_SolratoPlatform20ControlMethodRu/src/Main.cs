#region File description
// ------------------------------------------------------------------------
// <summary>
// Handles MAP rack setup loading and execution. Handles estimation control.
// </summary>
#endregion

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Provides a main.
    /// </summary>
    internal class Main : CommandBlock
    {
        #region private members
        /// <summary>
        /// Reference to the file that this main was contained within
        /// </summary>
        private readonly MdlMethod _mdlMethod;

        /// <summary>
        /// Command to return the tray at the end of method.
        /// </summary>
        private InstrumentCommand _returnTrayAtEnd;

        /// <summary>
        /// Command to wash the flow system at the end of the method.
        /// </summary>
        private InstrumentAutoWashCommand _autoWashAtEnd;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type of block.
        /// </summary>
        public override CommandBlockTypes CommandBlockType
        {
            get
            {
                return CommandBlockTypes.Main;
            }
        }

        /// <summary>
        /// Gets UsedRackLocations
        /// </summary>
        public List<int> UsedTrayIndexList { get; } = new List<int>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Main" /> class. Constructor of MAIN method.
        /// </summary>
        /// <param name="usedInMethod">The mdlMethod that this MAIN was defined in.</param>
        public Main(MdlMethod usedInMethod) : base("MAIN", "MAIN")
        {
            _mdlMethod = usedInMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Main" /> class.
        /// </summary>
        /// <param name="usedInMethod">The mdlMethod that this subMain was defined in.</param>
        /// <param name="subBlockName">The subblock name to define an appended main</param>
        protected Main(MdlMethod usedInMethod, string subBlockName) : base(subBlockName, subBlockName)
        {
            _mdlMethod = usedInMethod;
        }

        #region private methods

        /// <summary>
        /// Parses the given APROG or SPROG argument string and loads the required parameters into the corresponding command.
        /// </summary>
        /// <param name="progType">The type of prog - APROG or SPROG.</param>
        /// <param name="methodParser">The current method file parser.</param>
        /// <param name="lineParser">The current line parser.</param>
        /// <param name="prerunContext">The current run time context.</param>
        private void LoadAProgOrSProgCall(string progType, MethodParser methodParser, StringParser lineParser, PrerunContext prerunContext)
        {
            string progName;
            if (!lineParser.TryGetNextToken(out progName))
            {
                methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "Missing {0} name", progType));
                return;
            }

            ProgCallBase progCommand;
            if (string.Equals(progType, "APROG", StringComparison.OrdinalIgnoreCase))
            {
                // An APROG name that is not defined is reported as a parse error and no command is
                // added, so parsing can go on and collect more errors.
                if (!_mdlMethod.AProgList.TryGetValue(progName, out AProg aProg))
                {
                    methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "{0} name \"{1}\" is not defined", progType, progName));
                    return;
                }

                progCommand = new AProgCall(aProg, progName, lineParser.Line, prerunContext);
                // Each APROG counts as one cycle. RegisterTrayUsage later records this running
                // count against the tray.
                prerunContext.NumberOfCycles++;
            }
            else
            {
                if (!_mdlMethod.SProgList.TryGetValue(progName, out SProg sProg))
                {
                    methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "{0} name \"{1}\" is not defined", progType, progName));
                    return;
                }

                progCommand = new SProgCall(sProg, progName, lineParser.Line);
            }

            MdlErrorMessage errorMessage = null;
            // A parameter error is recorded, but the command is still added so the tray index and
            // later lines are processed.
            if (!progCommand.TryPassParameterValues(lineParser, prerunContext, ref errorMessage))
            {
                methodParser.ErrorList.Add(errorMessage);
            }

            Commands.Add(progCommand);

            // The tray that this prog touches is passed on to
            // TryInsertChangeTrayCommandWhenNeeded, which runs after the line is parsed.
            CurrentTrayIndex = progCommand.CurrentTrayIndex;
        }

        /// <summary>
        /// Try insert change tray command when used.
        /// </summary>
        /// <param name="prerunContext">The current prerun context.</param>
        /// <param name="lastTrayIndex">The the index of last used tray if any.</param>
        /// <param name="errorMessage">The error message if any.</param>
        /// <returns>True if PREPARE / APROG used correctly, otherwise false.</returns>
        internal bool TryInsertChangeTrayCommandWhenNeeded(PrerunContext prerunContext, ref int? lastTrayIndex, ref string errorMessage)
        {
            if (!prerunContext.RackManager.UseHotel)
            {
                return true;
            }

            // A line that touched no tray needs no tray change.
            if (!CurrentTrayIndex.HasValue)
            {
                return true;
            }

            // A change is inserted only when the tray differs from the previous one. Consecutive
            // progs on the same tray share a single change, and the list can hold duplicates when
            // a tray is revisited later.
            if (CurrentTrayIndex != lastTrayIndex)
            {
                UsedTrayIndexList.Add(CurrentTrayIndex.GetValueOrDefault());
                var commandDefinition = prerunContext.CommandManager.ChangeTrayCommand;
                if (commandDefinition == null)
                {
                    errorMessage = "No change tray command available";
                    return false;
                }

                MdlErrorMessage commandDefinitionError = null;
                if (commandDefinition.TryCreateCommand(CurrentTrayIndex.GetValueOrDefault(), prerunContext, out InstrumentCommand changeTrayCommand, ref commandDefinitionError))
                {
                    // just before the last added command
                    Commands.Insert(Commands.Count - 1, changeTrayCommand);
                }
                else
                {
                    errorMessage = commandDefinitionError.Message;
                    return false;
                }
            }

            // The tray usage is registered even when no change was needed, so every use counts
            // against the current cycle number.
            lastTrayIndex = CurrentTrayIndex;
            prerunContext.RackManager.RegisterTrayUsage(CurrentTrayIndex.GetValueOrDefault(), prerunContext.NumberOfCycles);
            return true;
        }

        /// <summary>
        /// Add rack setup for non Hotel systems.
        /// </summary>
        /// <param name="prerunContext">The current prerun context.</param>
        internal void AddRackSetupForNonHotelSystems(PrerunContext prerunContext)
        {
            if (prerunContext.RackManager.UseHotel)
            {
                return;
            }

            // A non-hotel system gets one rack setup command at the start. CurrentTrayIndex may be
            // null at this point, in which case 0 is used.
            var setupRackCommand = new InstrumentSetupRacksCommand(prerunContext.RackManager, CurrentTrayIndex.GetValueOrDefault());
            Commands.Add(setupRackCommand);
        }

        /// <summary>
        /// Add return tray command at MAIN block end.
        /// </summary>
        /// <param name="prerunContext">The current prerun context.</param>
        /// <param name="trayIndex">The index of used tray if any.</param>
        /// <param name="errorMessage">The error message if any.</param>
        /// <returns>True if command could be used, otherwise false.</returns>
        private bool TryAddFinalReturnTrayComand(PrerunContext prerunContext, int trayIndex, ref string errorMessage)
        {
            var returnTrayCommandDefinition = prerunContext.CommandManager.ReturnTrayCommand;
            if (returnTrayCommandDefinition == null)
            {
                errorMessage = "Definition is missing in CMD.INI/CMDIFC.INI";
                return false;
            }

            MdlErrorMessage commandDefinitionError = null;
            // The command is only stored here. It runs after all other commands, because
            // PushAnyPendingEndCommands queues it when the work list empties.
            var returnTrayCommand = returnTrayCommandDefinition.TryCreateCommand(trayIndex, prerunContext, out InstrumentCommand instrumentCommand, ref commandDefinitionError);
            if (returnTrayCommand)
            {
                _returnTrayAtEnd = instrumentCommand;
            }
            else
            {
                errorMessage = commandDefinitionError.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Add return tray command at MAIN block end when required.
        /// </summary>
        /// <param name="prerunContext">The current prerun context.</param>
        /// <param name="trayIndex">The rack used when performing a PROG command. If rack has been used this value shall be null, otherwise shall it be set.</param>
        /// <param name="methodParser">The current method file parser.</param>
        /// <param name="lineNumber">The current method parser line number.</param>
        private void AddReturnTrayCommandIfNeeded(PrerunContext prerunContext, int? trayIndex, MethodParser methodParser, int lineNumber)
        {
            // Cleared first, so calling this again drops any earlier return command when no tray
            // was used or the system has no hotel.
            _returnTrayAtEnd = null;

            if (!trayIndex.HasValue)
            {
                return;
            }

            if (!prerunContext.RackManager.UseHotel)
            {
                return;
            }

            string errorMessage = null;
            if (!TryAddFinalReturnTrayComand(prerunContext, trayIndex.Value, ref errorMessage))
            {
                methodParser.ErrorList.Add(new MdlErrorMessage(lineNumber, string.Format(CultureInfo.InvariantCulture, "Return Tray: {0}", errorMessage)));
            }
        }

        /// <summary>
        /// Insert Automatic Wash Sequences to main work list (MethPrep and MethEnd).
        /// </summary>
        /// <param name="prerunContext">Prerun context.</param>
        internal void InsertAutomaticWashSequences(PrerunContext prerunContext)
        {
            // Find any command which triggers fluidic system preparation - insert a method preparation sequence just before that command (but only once)
            var methPrepIndex = -1;
            var itemIndex = -1;
            var foundMethPrepCommand = false;
            foreach (var item in Commands)
            {
                itemIndex++;
                if (!item.TriggersMethodPreparation)
                {
                    continue;
                }

                methPrepIndex = itemIndex;
                foundMethPrepCommand = true;
                break;
            }

            if (!foundMethPrepCommand)
            {
                // No wash sequences needed
                return;
            }

            // MethPrep is inserted only once, in front of the first command that triggers method
            // preparation. Commands before it run without a wash.
            Commands.Insert(methPrepIndex, InstrumentAutoWashCommand.CreateWashProcedure(WashProcedureId.MethPrep, "MethPrep", prerunContext));

            // MethEnd is held back and queued after everything else, including appended blocks.
            _autoWashAtEnd = InstrumentAutoWashCommand.CreateWashProcedure(WashProcedureId.MethEnd, "MethEnd", prerunContext);
        }

        /// <summary>
        /// Parses and loads lines within the main block, starting from the first line in the command block.
        /// </summary>
        /// <param name="methodParser">The current method file parser.</param>
        /// <param name="prerunContext">The current prerun context.</param>
        /// <param name="lastTrayIndex">The the index of last used tray if any.</param>
        /// <param name="reportMissingTrayCommand">True to trigger report of missing command otherwise false.</param>
        protected void LoadMainLines(MethodParser methodParser, PrerunContext prerunContext, ref int? lastTrayIndex, ref bool reportMissingTrayCommand)
        {
            MdlErrorMessage errorMessage = null;
            while (methodParser.TryGetNextLine(out StringParser lineParser))
            {
                // The context keeps the last line parser, so the return tray error after the loop
                // can point at the last line read.
                prerunContext.Parser = lineParser;

                // A blank command is reported, and the line is skipped before the tray
                // bookkeeping.
                if (!lineParser.TryGetNextToken(out string command))
                {
                    methodParser.AddErrorMessage(lineParser, "Missing command");
                    continue;
                }

                if (string.Equals(command, "END", StringComparison.OrdinalIgnoreCase))
                {
                    // END finishes the block at once. Lines after it are not read, and the return
                    // tray command is created from the last tray used.
                    AddReturnTrayCommandIfNeeded(prerunContext, lastTrayIndex, methodParser, lineParser.LineNumber);

                    if (!lineParser.IsEndReached())
                    {
                        methodParser.AddErrorMessage(lineParser, "Unexpected text after END statement");
                    }

                    InsertAutomaticWashSequences(prerunContext);

                    return;
                }

                if (string.Equals(command, "APROG", StringComparison.OrdinalIgnoreCase))
                {
                    // The error is recorded, but the APROG is still loaded so the rest of the line
                    // gets checked.
                    if (!prerunContext.IsDetectionDefined)
                    {
                        methodParser.AddErrorMessage(lineParser, "A DETECTION command is required before running an APROG");
                    }

                    LoadAProgOrSProgCall("APROG", methodParser, lineParser, prerunContext);
                }
                else if (string.Equals(command, "SPROG", StringComparison.OrdinalIgnoreCase))
                {
                    LoadAProgOrSProgCall("SPROG", methodParser, lineParser, prerunContext);
                }
                else if (string.Equals(command, "LOOP", StringComparison.OrdinalIgnoreCase))
                {
                    // LOOP is always rejected, but it still goes through the tray check below.
                    methodParser.AddErrorMessage(lineParser, "Not implemented yet");
                }
                else
                {
                    CommandDefinitionBase commandDefinition;
                    if (!prerunContext.CommandManager.TryGetCommand(command, out commandDefinition))
                    {
                        methodParser.AddErrorMessage(lineParser, "Invalid command: " + command);
                        continue;
                    }

                    if (!commandDefinition.IsCommandAllowedIn(CommandBlockTypes.Main))
                    {
                        methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "Command \"{0}\" is not allowed in MAIN command block", command));
                        continue;
                    }

                    // A DETECTION line marks detection as defined before it is parsed, even if its
                    // parameters then fail. Later APROGs are then not reported as missing it.
                    if (StringComparer.OrdinalIgnoreCase.Equals(command, "DETECTION"))
                    {
                        prerunContext.IsDetectionDefined = true;
                    }

                    InstrumentCommand instrumentCommand;
                    if (commandDefinition.TryParseAndCreateCommand(lineParser, prerunContext, out instrumentCommand, ref errorMessage))
                    {
                        Commands.Add(instrumentCommand);
                    }
                    else
                    {
                        methodParser.ErrorList.Add(errorMessage);
                    }
                }

                string errorString = null;
                if (!TryInsertChangeTrayCommandWhenNeeded(prerunContext, ref lastTrayIndex, ref errorString))
                {
                    // Only the first change tray failure in the whole method is reported, so a
                    // missing definition does not produce one error per line.
                    if (reportMissingTrayCommand)
                    {
                        methodParser.ErrorList.Add(new MdlErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "Change Tray: {0}", errorString)));
                    }
                    reportMissingTrayCommand = false;
                }
                // Cleared after each line so that a later line with no tray does not repeat the
                // previous tray's change.
                CurrentTrayIndex = null;
            }
            // Reached only when the input ends without END. Wash sequences are not inserted in
            // this case.
            AddReturnTrayCommandIfNeeded(prerunContext, lastTrayIndex, methodParser, prerunContext.Parser.LineNumber);
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Loads input from a method file parser.
        /// </summary>
        /// <param name="methodParser">The current method file parser.</param>
        /// <param name="prerunContext">The current prerun context.</param>
        internal void Load(MethodParser methodParser, PrerunContext prerunContext)
        {
            prerunContext.CurrentCommandBlock = this;

            int? lastTrayIndex = null;

            // Report missing change tray command just after the first command after PREPARE command
            var reportMissingTrayCommand = true;

            // The rack setup is added before any MAIN line is parsed, so it always runs first on
            // non-hotel systems.
            AddRackSetupForNonHotelSystems(prerunContext);
            LoadMainLines(methodParser, prerunContext, ref lastTrayIndex, ref reportMissingTrayCommand);
            // Appended blocks share the same lastTrayIndex and reporting flag, so a tray change or
            // error is not repeated across the block boundary.
            _mdlMethod.AppendMainMdlManager.LoadAnyAppendMainBlock(_mdlMethod, methodParser, prerunContext, ref lastTrayIndex, ref reportMissingTrayCommand);
        }

        /// <summary>
        /// Estimate runtime and buffer consumption for all sub commands.
        /// </summary>
        /// <param name="context">Estimation context.</param>
        /// <returns>Estimates.</returns>
        public override Estimates EstimateRuntimeAndBufferConsumption(EstimationContext context)
        {
            RuntimeAndBufferConsumptionEstimates = new Estimates();

            foreach (var command in GetAllMainAndAppendedCommands())
            {
                var estimates = command.EstimateRuntimeAndBufferConsumption(context);
                RuntimeAndBufferConsumptionEstimates.Add(estimates);
            }

            // The remaining runtime must be computed before progress, because progress divides by
            // it.
            CalculateRemainingRuntimeWhenReadyForAllCommands();
            CalculateProgressEstimatesForAllCommands();

            // The null check matches GetAllMainAndAppendedCommands, where _mdlMethod is allowed to
            // be null.
            _mdlMethod?.AppendMainMdlManager.UseEstimationContext(context);

            return RuntimeAndBufferConsumptionEstimates;
        }

        /// <summary>
        /// Get all main and appended commands (if main is set).
        /// </summary>
        /// <param name="includeEndCommands">True if command to be used.</param>
        /// <returns>Command list.</returns>
        internal virtual List<InstrumentCommand> GetAllMainAndAppendedCommands(bool includeEndCommands = true)
        {
            var commandList = new List<InstrumentCommand>(Commands);

            if (_mdlMethod != null)
            {
                commandList.AddRange(_mdlMethod.AppendMainMdlManager.GetAppendedMainCommands());
            }

            if (includeEndCommands)
            {
                if (_returnTrayAtEnd != null)
                {
                    commandList.Add(_returnTrayAtEnd);
                }
                if (_autoWashAtEnd != null)
                {
                    commandList.Add(_autoWashAtEnd);
                }
            }

            return commandList;
        }

        /// <summary>
        /// Calculate remaining runtime when ready for all commands.
        /// </summary>
        internal void CalculateRemainingRuntimeWhenReadyForAllCommands()
        {
            int remainingRuntimeSeconds = 0;

            // Loop backwards through all commands
            var allMainInstructions = GetAllMainAndAppendedCommands();
            // Going backwards, each command gets the summed runtime of all commands after it. For
            // runtimes 10, 20 and 30 the results are 50, 30 and 0.
            for (var index = allMainInstructions.Count - 1; index >= 0; index--)
            {
                var estimate = allMainInstructions[index].RuntimeAndBufferConsumptionEstimates;

                // Set RemainingRuntimeWhenReady
                estimate.RemainingRuntimeWhenReady = remainingRuntimeSeconds;

                // Update remainingRuntime by adding the runtime of this command
                remainingRuntimeSeconds += estimate.Runtime;
            }
        }

        /// <summary>
        /// Calculate progress estimates for all commands.
        /// </summary>
        internal void CalculateProgressEstimatesForAllCommands()
        {
            var allMainInstructions = GetAllMainAndAppendedCommands();
            if (allMainInstructions.Count <= 0)
            {
                return;
            }

            var firstCommandEstimate = allMainInstructions.First().RuntimeAndBufferConsumptionEstimates;

            // Total estimated time = time left to complete the first command (runtime + remaining runtime when ready)
            double totalTime = firstCommandEstimate.Runtime + firstCommandEstimate.RemainingRuntimeWhenReady;
            if (totalTime <= 0.0)
            {
                // Avoid division by zero
                totalTime = 1.0;
            }

            // Loop through all commands
            foreach (var estimates in allMainInstructions.Select(s => s.RuntimeAndBufferConsumptionEstimates))
            {
                // Calculate ProgressAtStart
                estimates.ProgressAtStart = (int)Math.Round(100 * (1.0 - ((estimates.Runtime + (double)estimates.RemainingRuntimeWhenReady) / totalTime)), MidpointRounding.ToEven);

                // Calculate ProgressWhenReady
                estimates.ProgressWhenReady = (int)Math.Round(100 * (1.0 - (estimates.RemainingRuntimeWhenReady / totalTime)), MidpointRounding.ToEven);
            }
        }

        /// <summary>
        /// Update the trays in the hotel positions - should be done at run start, after configuration and prerun and before staging.
        /// </summary>
        /// <param name="context">Run context.</param>
        internal static void PrepareHotelTrayPositionsForRun(RunContext context)
        {
            var exitCode = context.RackManager.ValidateAndPrepareTrayPositionsInHotel();
            if (exitCode != MethodRunExitCode.None)
            {
                context.ExitCode = RunTimeError.Create(exitCode);
            }
        }

        /// <summary>
        /// Fire a runtime estimate update to the clients.
        /// </summary>
        /// <param name="context">The current run context.</param>
        /// <param name="estimates">The remaining estimates.</param>
        private static void FireRuntimeEstimateUpdate(RunContext context, Estimates estimates)
        {
            // Local time is used, and the cycle time is the end of the current command only.
            var estimatedCompletionTime = DateTime.Now.AddSeconds(estimates.Runtime + estimates.RemainingRuntimeWhenReady);
            var estimatedCycleTime = DateTime.Now.AddSeconds(estimates.Runtime);
            var eventArgs = new RuntimeEstimateUpdateEventArgs(
                estimatedCompletionTime,
                estimatedCycleTime,
                estimates.Runtime + estimates.RemainingRuntimeWhenReady,
                estimates.RemainingRuntimeWhenReady,
                estimates.ProgressAtStart,
                estimates.ProgressWhenReady);

            context.ClientEventDispatcher.FireRuntimeEstimateUpdate(eventArgs);
        }

        /// <summary>
        /// Adds any pending end commands left.
        /// </summary>
        /// <param name="mainCommands">The queue with main commands.</param>
        private void PushAnyPendingEndCommands(Queue<InstrumentCommand> mainCommands)
        {
            if (_returnTrayAtEnd != null)
            {
                // Add the return to main at the end of the work list (as we may have added more commands during execution)
                mainCommands.Enqueue(_returnTrayAtEnd);
                // Each end command is cleared once queued, so it cannot be queued a second time in
                // a later run.
                _returnTrayAtEnd = null;
            }

            if (_autoWashAtEnd != null)
            {
                // Add the auto wash command to main at the end of the work list (as we may have added more commands during execution)
                mainCommands.Enqueue(_autoWashAtEnd);
                _autoWashAtEnd = null;
            }
        }

        #endregion

        #region Command methods

        /// <summary>
        /// Executes the Run method (individual per command style).
        /// </summary>
        /// <param name="context">The current run context.</param>
        internal override void Run(RunContext context)
        {
            var previousCommandBlock = context.CurrentCommandBlock;
            context.CurrentCommandBlock = this;

            // If this is the main method, prepare the hotel for the run. Left over appended methods will also get moved here
            PrepareHotelTrayPositionsForRun(context);

            // If this is the main method, Prepare append main methods for the run
            _mdlMethod?.AppendMainMdlManager.PrepareForRun(context);

            // The trace holds only the parsed MAIN commands. Appended and end commands get no
            // entry here.
            context.RunManager.MainMethodTraceItems.Clear();
            var headerTraceItem = new MethodTraceItem("MAIN")
            {
                State = MethodTraceState.Completed
            };
            context.RunManager.MainMethodTraceItems.Add(headerTraceItem);

            // Add the trace item of each main command
            foreach (var command in Commands)
            {
                // Push to the datamodel
                context.RunManager.MainMethodTraceItems.Add(command.TraceItem);
            }

            var endTraceItem = new MethodTraceItem("END");
            context.RunManager.MainMethodTraceItems.Add(endTraceItem);
            context.RunManager.MainMethodTraceItems.Commit();

            // The main command list is already predefined
            headerTraceItem.State = MethodTraceState.Completed;

            // Setup automatic wash processing
            var firstMethodPrepCommand = true;

            // Instances used for runtime logging
            var runtimeLogger = new RuntimeLogger();

            // Finally run the lot, we need a copy as we may add items to be run
            var mainCommands = new Queue<InstrumentCommand>(GetAllMainAndAppendedCommands(false));
            while (mainCommands.Count > 0)
            {
                var command = mainCommands.Dequeue();
                // This tracks whether any method preparation command has been dequeued, which
                // decides whether MethEnd must run after an early exit.
                if (firstMethodPrepCommand && command.TriggersMethodPreparation)
                {
                    firstMethodPrepCommand = false;
                }

                // Runtime logging
                runtimeLogger.Start(command.TraceItem.Line, command.RuntimeAndBufferConsumptionEstimates.Runtime);

                // Event update to progress monitor
                FireRuntimeEstimateUpdate(context, command.RuntimeAndBufferConsumptionEstimates);

                command.Run(context);

                // Any state other than Running stops the loop before the runtime log is stopped
                // and before end commands are queued.
                if (context.State != RunState.Running)
                {
                    // Context has been stopped
                    break;
                }

                runtimeLogger.Stop();

                CurrentTrayIndex = null; // We've handled the tray position - RackManger will do that job

                // Append any APROGS and SPROGS possibly appended by the last command
                _mdlMethod?.AppendMainMdlManager.PushAddedAppendMainCommands(mainCommands);

                // Finally add end commands if the queue is empty
                if (mainCommands.Count == 0)
                {
                    // End commands are queued only once the queue is empty, and
                    // PushAnyPendingEndCommands clears them, so they run once and come last.
                    PushAnyPendingEndCommands(mainCommands);
                }
            }

            // Running MethEnd is left to the queued end command, unless the operator asked to exit
            // after the next cycle.
            if (context.State != RunState.ExitAfterNextCycle)
            {
                context.CurrentCommandBlock = previousCommandBlock;

                return;
            }

            // An exit after this cycle has been requested by the operator:
            // Run MethEnd if method preparation has been performed.
            endTraceItem.State = MethodTraceState.Running;

            if (!firstMethodPrepCommand)
            {
                // The wash runs only if preparation was reached, so a system that never prepared
                // is not washed.
                context.RunAutomaticWashProcedure(WashProcedureId.MethEnd);
            }

            endTraceItem.State = MethodTraceState.Completed;

            context.CurrentCommandBlock = previousCommandBlock;
        }
        #endregion
    }
}
