/*
 * Parses an APROG command block from MDL lines into instrument commands, compiles it into
 * instrument text and drives one measurement cycle while it runs. Load reads lines until END. For
 * each line, IsCommandLocationInvalid enforces the order PARAM, MODE, CURVE, then FLOW, then other
 * commands, and an AProgTimeControlManager carries time prefixes from one line to the next. A
 * SWEEP command is inserted once the FLOW stage is reached. Compile resets per-cycle sensorgram
 * settings in the run context and puts usage-data and NewCycle lines before the base output. At
 * run time, OnProgStartedBegin, OnProgStartedEnd and OnProgReady share _cycle and must run in that
 * order; the report-point and data-id sets catch duplicates and can be saved and restored around
 * prerun.
 */
using Solrato.Platform20.Control.MethodRun.Commands;
using System;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.Metadata;
using System.Collections.Generic;
using System.Globalization;


namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// *APROG command block.
    /// </summary>
    internal class AProg : ProgBase
    {
        #region fields
        /// <summary>
        /// Created in OnProgStartedBegin and read again by OnProgStartedEnd and OnProgReady, so
        /// those two depend on OnProgStartedBegin having run first for this block.
        /// </summary>
        private CycleProcessor _cycle;
        
        /// <summary>
        /// Copied from prerunContext only when Load reaches END; when true, the preparation wash
        /// queued at cycle start and the end wash started in OnProgReady are both skipped.
        /// </summary>
        private bool _disableAutomaticAProgWashSequences;
        #endregion
        #region Properties
        public override CommandBlockTypes CommandBlockType { get { return CommandBlockTypes.AProg; } }

        /// <summary>
        /// The %TEMP% text is returned as written; nothing in this class expands it.
        /// </summary>
        public override string InstrumentSequenceFileName { get { return @"%TEMP%APROG.tmp"; } }
        /// <summary>
        /// Gets or sets a value indicating whether this *APROG uses R-points
        /// </summary>
        /// <value>	<c>true</c> if AProg contains at least one R-point.</value>
        public bool ContainsRPoints { get; set; }

        /// <summary>
        /// Keys have the form "curveId:reportPointId" and compare case-insensitively; the stored
        /// value is always 1, because only the presence of a key matters.
        /// </summary>
        private Dictionary<string, int> _usedReportPointIdsInCurve = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds cycle and curve data ids already used in this block, compared case-insensitively;
        /// as with the report-point set, the value is always 1.
        /// </summary>
        private Dictionary<string, int> _usedCycleDataIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        #endregion
        #region Methods
        public AProg(string commandName, string mdlLine)
            : base(commandName, mdlLine)
        {
            // Starts false for every new block.
            ContainsRPoints = false;
        }

        protected override void OnProgStartedBegin(RunContext context)
        {
            // The cycle must exist before the command loop below, which hands pending curve
            // metadata to _cycle.
            _cycle = context.DataProcessor.AddNewCycle(context);

            // The status request names the status link after -r, so flow-cell status is reported
            // to that link.
            context.AProgControlLink.StartCommand("Status IFCFlowCells -r" + context.StatusLink.LinkId);

            context.MainLink.StartCommand("NewCycle");
            // The preparation wash is queued behind NewCycle on the main link, with the status
            // link id appended. It is skipped when automatic washes are disabled or when the
            // procedure yields blank text.
            string procedureAtTheStartOfTheAProg = context.WashProcedureManager[WashProcedureId.AprgPrep].GetInstrumentCommand(true);
            if(!_disableAutomaticAProgWashSequences && !string.IsNullOrWhiteSpace(procedureAtTheStartOfTheAProg))
            {
                context.MainLink.QueueCommand(procedureAtTheStartOfTheAProg + " " + context.StatusLink.LinkId);
            }
            // The cycle metadata always has CycleName. Metadata from each cycle-data command is
            // merged in with AddOrReplace, so when two commands give the same key, the later one
            // replaces the earlier.
            MetadataCollection metaData = new MetadataCollection();
            metaData.AddOrReplace(new MetadataItem("CycleName", Name));

            foreach (InstrumentCommand command in Commands)
            {
                // The exact type is compared, so subclasses of these command types are not picked
                // up here.
                if (command.GetType() == typeof(InstrumentCycleDataCommand))
                {
                    InstrumentCycleDataCommand instrumentMetaData = (InstrumentCycleDataCommand)command;
                    metaData.AddOrReplace(instrumentMetaData.GetMetaData(context));
                }
                if (command.GetType() == typeof(InstrumentCurveDataCommand))
                {
                    InstrumentCurveDataCommand instrumentCurveData = (InstrumentCurveDataCommand)command;
                    // Curve metadata is not added to the cycle metadata; it is kept on the cycle
                    // as pending data.
                    _cycle.AddPendingCurveMetaData(instrumentCurveData.GetTaggedMetaData(context));
                }
            }
           
            // Initial status values are awaited, with a limit of 2500, before OnCycleStarted reads
            // TempOpticsTarget on the next line.
            context.RunManager.InstrumentStatus.WaitForInitialValues(2500);

            context.RunManager.OnCycleStarted(metaData, _cycle.CycleNumber, context.RunManager.InstrumentStatus.TempOpticsTarget);

            base.OnProgStartedBegin(context);
        }

        protected override bool OnProgStartedEnd(RunContext context)
        {
            // Blocks until the main link is ready, which covers NewCycle and any queued
            // preparation wash. On an error, the exit code moves to the context and false is
            // returned, so cycle events are not started and the base end step is skipped.
            context.MainLink.ReadyWaitHandle.WaitOne();
            if (context.MainLink.LastExitCode.IsError)
            {
                context.ExitCode = context.MainLink.LastExitCode;
                return false;
            }
            int instrumentHotelCapacity = context.RunManager.InstrumentStatus.HotelShelfCount;
            // Cycle events get the hotel shelf count, the current tray and the initial flow rate
            // and buffer that the block's commands left in the context.
            context.RunManager.CycleEventManager.StartCycle(_cycle, context.RackManager, instrumentHotelCapacity, CurrentTrayIndex, context.InitialFlowRate, context.BufferName);
            return 
                base.OnProgStartedEnd(context);
        }

        protected override void OnProgReady(RunContext context)
        {
            // The end wash runs only while the run is Running or ExitAfterNextCycle. In any other
            // state it is skipped, but pending data is still awaited and the cycle is still
            // finished below.
            if(context.State == RunState.Running || context.State == RunState.ExitAfterNextCycle)
            {
                string procedureAtTheEndOfTheAProg = context.WashProcedureManager[WashProcedureId.AprgEnd].GetInstrumentCommand(true);
                if(!_disableAutomaticAProgWashSequences && !string.IsNullOrWhiteSpace(procedureAtTheEndOfTheAProg))
                {
                    context.MainLink.StartCommand(procedureAtTheEndOfTheAProg);
                }
                else
                {
                    // We need to clear the exit code because the last command of the APROG may still be running
                    context.MainLink.LastExitCode.Clear();
                }

            }
            // The limit is 10 * 60 * 1000 = 600000, reported as TimeoutAProgDataProcessing. The
            // wait happens once before FinishCycle and again after EndCycle, so data produced
            // while the cycle closes is also awaited before OnCycleReady.
            context.WaitForAllPendingInstrumentDataOrFail(10 * 60 * 1000, MethodRunExitCode.TimeoutAProgDataProcessing);

            // A FinishCycle failure is routed through RunTimeError.CatchAndReport under
            // FinishCycleFailure.
            RunTimeError.CatchAndReport(() => context.DataProcessor.FinishCycle(), context, MethodRunExitCode.FinishCycleFailure);
            context.RunManager.CycleEventManager.EndCycle(context.RackManager);
            context.WaitForAllPendingInstrumentDataOrFail(10 * 60 * 1000, MethodRunExitCode.TimeoutAProgDataProcessing);
            context.RunManager.OnCycleReady(_cycle.CycleNumber);
            
            // Waits for the end wash started above. An error from it becomes the run exit code,
            // but base.OnProgReady still runs.
            context.MainLink.ReadyWaitHandle.WaitOne();
            if (context.MainLink.LastExitCode.IsError)
            {
                context.ExitCode = context.MainLink.LastExitCode;
            }

            base.OnProgReady(context);
        }

        /// <summary>
        /// The declared order matters: IsCommandLocationInvalid compares states with &lt; and &gt;,
        /// so inserting or reordering members changes which command sequences are accepted.
        /// </summary>
        internal enum AprogCommandState
        {
            None = 0,
            Param,
            Mode,
            Curve,
            MetaData,
            Flow,
            Other
        };

        /// <summary>
        /// The state only moves forward, and true means an error was added and the line must be
        /// skipped. A command may repeat at its own stage. For example, PARAM, CURVE, PARAM fails
        /// on the second PARAM because Curve &gt; Param, giving "PARAM is not allowed after CURVE".
        /// Any name that is not recognised here, including an unknown one, counts as an "other"
        /// command and needs FLOW first.
        /// </summary>
        private static bool IsCommandLocationInvalid(MethodParser methodParser, string commandName, StringParser lineParser, string lastCommand, ref AprogCommandState state)
        {
            if (commandName.Equals("PARAM", StringComparison.OrdinalIgnoreCase))
            {
                if (state > AprogCommandState.Param)
                {
                    methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "{0} is not allowed after {1}", "PARAM", lastCommand));
                    return true;
                }
                state = AprogCommandState.Param;
            }
            else if (commandName.Equals("MODE", StringComparison.OrdinalIgnoreCase))
            {
                if (state > AprogCommandState.Mode)
                {
                    methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "{0} is not allowed after {1}", "MODE", lastCommand));
                    return true;
                }
                state = AprogCommandState.Mode;
            }
            else if (commandName.Equals("CURVE", StringComparison.OrdinalIgnoreCase))
            {
                if (state > AprogCommandState.Curve)
                {
                    methodParser.AddErrorMessage(lineParser, string.Format(CultureInfo.InvariantCulture, "{0} is not allowed after {1}", "CURVE", lastCommand));
                    return true;
                }
                state = AprogCommandState.Curve;
            }
            else if (commandName.Equals("CYCLEDATA", StringComparison.OrdinalIgnoreCase) || commandName.Equals("CURVEDATA", StringComparison.OrdinalIgnoreCase))
            {
                // Metadata commands never fail here. They raise the state to MetaData only when it
                // is lower, so they may also follow FLOW or other commands.
                if (state < AprogCommandState.MetaData)
                {
                    state = AprogCommandState.MetaData;
                }
            }
            else if (commandName.Equals("FLOW", StringComparison.OrdinalIgnoreCase))
            {
                if (state < AprogCommandState.Flow)
                {
                    state = AprogCommandState.Flow;
                }
            }
            else
            {
                // For example, PARAM followed directly by a non-FLOW command fails here because
                // Param < Flow.
                if (state < AprogCommandState.Flow)
                {
                    methodParser.AddErrorMessage(lineParser,
                                  string.Format(CultureInfo.InvariantCulture,
                                                "Expecting {0} command. A flow must always be defined before running other commands in an {1}",
                                                "FLOW", "APROG"));
                    return true;
                }
                state = AprogCommandState.Other;
            }
            return false;
        }

        /// <summary>
        /// Carries time prefixes between lines of one Load call. For each line it is called in this
        /// order: HandleCommandTimeControlParameter, then IsCommandTimeParameterValid, then
        /// ApplyCommandTimeControlAndPrepareDefaultsForNextCommand.
        /// </summary>
        internal class AProgTimeControlManager
        {
            /// <summary>
            /// Integer time of the last timed command, reset to 0 after a reference point and never
            /// below 0; a timeless reference point takes this value.
            /// </summary>
            private int _lastValidCommandTime;
            /// <summary>
            /// Decimal time of the last timed command, used for the increasing-order check and
            /// reset to 0 after a reference point.
            /// </summary>
            private double _lastCommandTime;
            private TimeControlParameter _timeControl;
            /// <summary>
            /// The default for lines without a time prefix; it changes only when an applied time
            /// control IsPositive.
            /// </summary>
            private TimeControlParameter _previousTimeControl;
            private bool _commandTimeSpecified;

            internal TimeControlParameter CurrentTimeControl { get { return _timeControl; } }

            internal AProgTimeControlManager()
            {
                _timeControl = new TimeControlParameter();
                _previousTimeControl = _timeControl;
            }

            /// <summary>
            /// If the token parses as a time, it returns true and the caller reads the command name
            /// from the next token. For example, lines timed 120 and then 60 set
            /// isInIncreasingOrder to false on the second line, because 60 &lt; 120. If the token
            /// is not a time, the previous control loses its reference-point flag, a clone of it
            /// becomes current, and false is returned, so the token itself is the command name.
            /// </summary>
            internal bool HandleCommandTimeControlParameter(string commandNameOrTimeControlParameter, out bool isInIncreasingOrder)
            {
                isInIncreasingOrder = true;

                _commandTimeSpecified = TimeControlParameter.TryParseTime(commandNameOrTimeControlParameter, out _timeControl);
                if (_commandTimeSpecified)
                {
                    // time values in the remaining parts of the APROG function as time reference if missing
                    if (!_previousTimeControl.IsReferencePoint)
                    {
                        // The order check and the timeless fill-in are skipped when the previous
                        // control was a reference point.
                        if (_timeControl.IsTimelessReferencePoint)
                        {
                            // time control is said to be correct (no time reference point) in this case
                            _timeControl.Time = _lastValidCommandTime;
                        }

                        if (_timeControl.DecimalTime < _lastCommandTime)
                        {
                            isInIncreasingOrder = false;
                        }
                    }

                    // The R-point offset is always inherited from the previous control, whether or
                    // not this line has its own time.
                    _timeControl.RPointOffsetTime = _previousTimeControl.RPointOffsetTime;

                    // After a reference point, both last times restart at 0, so the next timed
                    // line is compared against zero.
                    _lastCommandTime = _timeControl.IsReferencePoint ? 0 : _timeControl.DecimalTime;
                    _lastValidCommandTime = _timeControl.IsReferencePoint ? 0 : _timeControl.Time;
                    if (_lastValidCommandTime < 0)
                    {
                        _lastValidCommandTime = 0;
                    }
                    return true;
                }

                // time control was not specified, so use the last one found as default
                _previousTimeControl.ClearReferencePoint();
                _timeControl = _previousTimeControl.Clone();
                return false;
            }

            /// <summary>
            /// Verifies that the time control parameter given with the MDL line is usable with this command.
            /// </summary>
            /// <param name="commandDefinition">CommandDefinition for command TimeControlParameter is to be used with.</param>
            /// <param name="errorText">Set to an error message describing why the requested TimeControlParameter is not usable with the
            /// given commandDefinition.</param>
            /// <returns>True if no time control parameter was given or if it is usable with the command.</returns>
            public bool IsCommandTimeParameterValid(CommandDefinitionBase commandDefinition, out string errorText)
            {
                errorText = null;
                // Lines without a time prefix always pass.
                if (!_commandTimeSpecified)
                {
                    return true;
                }
                if (!commandDefinition.UseTimeControl)
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, "Time control is not provided/supported by command \"{0}\"",
                                              commandDefinition.Name);
                    return false;
                }
                if (_timeControl.IsReferencePoint && !commandDefinition.AllowUseOfTimeReferencePoint)
                {
                    errorText = string.Format(CultureInfo.InvariantCulture,
                                              "Command \"{0}\" can not be used as a time reference point, remove the '*' prefix", commandDefinition.Name);
                    return false;
                }

                // 86400 s is 24 hours; the absolute value is used, so -90000 is rejected just as
                // 90000 is.
                if (Math.Abs(_timeControl.Time) > 86400)
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, "Time control parameter value ({0}s) exceeds maximum allowed cycle time ({1}s)",
                                              _timeControl.Time, 86400);
                    return false;
                }
                return true;
            }

            public bool ApplyCommandTimeControlAndPrepareDefaultsForNextCommand(InstrumentCommand command, out string errorText)
            {
                // The result of TrySetTimeControl is returned, but the defaults for the next line
                // are updated from IsPositive whatever that result is.
                var result = command.TrySetTimeControl(_timeControl, out errorText);
                if (_timeControl.IsPositive)
                {
                    _previousTimeControl = _timeControl;
                    if (_previousTimeControl.IsReferencePoint)
                    {
                        // After a reference point, the default time for the following untimed
                        // lines becomes 0.
                        _previousTimeControl.Time = 0;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Parses the lines of the command block into instrument commands.
        /// </summary>
        internal void Load(MethodParser methodParser, PrerunContext prerunContext)
        {
            // Per-block settings in prerunContext are reset first; the value of
            // DisableAutomaticAProgWashSequences that END copies is whatever the parsed lines left
            // there.
            prerunContext.CurrentCommandBlock = this;
            prerunContext.VerifyCommandTimingOrder = true;
            prerunContext.DisableAutomaticAProgWashSequences = false;
            prerunContext.EnableAProgStrictlySequentialMode = false;
            prerunContext.DisableSensorgrams = false;
            _disableAutomaticAProgWashSequences = false;

            StringParser lineParser;
            AProgTimeControlManager timeControlManager = new AProgTimeControlManager();
            AprogCommandState state = AprogCommandState.None;
            // Starts true and becomes false once SWEEP has been inserted, so SWEEP is added at
            // most once per Load.
            bool sweepCommandAdded = true;
            string lastCommand = "";
            CurveCount = 1;
            // If the lines run out without END, the method ends without copying the wash-disable
            // flag.
            while (methodParser.TryGetNextLine(out lineParser))
            {
                string commandName;
                lineParser.TryGetNextToken(out commandName);

                if (commandName.Equals("END", StringComparison.OrdinalIgnoreCase))
                {
                    if (!lineParser.IsEndReached())
                    {
                        methodParser.AddErrorMessage(lineParser, "Unexpected text after END statement");
                    }
                    _disableAutomaticAProgWashSequences = prerunContext.DisableAutomaticAProgWashSequences;
                    return;
                }

                // Built from the line parser before any more tokens are read; it carries the
                // message when applying the time control fails.
                MdlErrorMessage updatedCommandCreator = new MdlErrorMessage(lineParser, "");

                bool isCommandTimeParameterInIncreasingOrder;
                // Order errors are reported only while VerifyCommandTimingOrder is true. A line
                // that has only a time and no command is reported as "Missing command".
                if (timeControlManager.HandleCommandTimeControlParameter(commandName, out isCommandTimeParameterInIncreasingOrder))
                {
                    // If cycle didn't take over 24h the command execution time should be in increasing order
                    if (prerunContext.VerifyCommandTimingOrder && !isCommandTimeParameterInIncreasingOrder)
                    {
                        methodParser.AddErrorMessage(lineParser, "Command times must be in increasing order.");
                    }
                    if (!lineParser.TryGetNextToken(out commandName))
                    {
                        methodParser.AddErrorMessage(lineParser, "Missing command");
                        continue;
                    }
                }
                // The location check runs before the command lookup, so an unknown name still
                // advances the state.
                if (IsCommandLocationInvalid(methodParser, commandName, lineParser, lastCommand, ref state))
                {
                    continue;
                }
                // after first command which is not non time changing one we need to add SWEEP command (calling postrun will add it if not already set and needed)
                if (state >= AprogCommandState.Flow && sweepCommandAdded)
                {
                    // Inserted just before the first command at FLOW stage or later is added. The
                    // DisableSensorgrams value at that moment chooses between NOSWEEP and SWEEP.
                    this.Commands.Add(new InstrumentSweepCommand("SWEEP", prerunContext.DisableSensorgrams ? "DEFAULTCURVE NOSWEEP" : "DEFAULTCURVE SWEEP"));
                    sweepCommandAdded = false;
                }

                // Recorded before the lookup, so an invalid command can still be named in a later
                // "not allowed after" message.
                lastCommand = commandName;
                CommandDefinitionBase commandDefinition;

                if (!prerunContext.CommandManager.TryGetCommand(commandName, out commandDefinition))
                {
                    methodParser.AddErrorMessage(lineParser, "Invalid command: " + commandName);
                    continue;
                }
                if (!commandDefinition.IsCommandAllowedIn(CommandBlockTypes.AProg))
                {
                    methodParser.AddErrorMessage(lineParser,
                                 string.Format(CultureInfo.InvariantCulture,
                                               "Command \"{0}\" is not allowed in {1} command blocks", commandName,
                                               "APROG"));
                    continue;
                }
                string errorText;
                // An unusable time parameter is reported, but the line is still parsed and its
                // command still added.
                if (!timeControlManager.IsCommandTimeParameterValid(commandDefinition, out errorText))
                {
                    methodParser.AddErrorMessage(lineParser, errorText);
                }

                // Create an MDL error message with a link to the tracer text, and the corresponding MDL line
                MdlErrorMessage commandParsingError = null;
                InstrumentCommand instrumentCommand;
                if (!commandDefinition.TryParseAndCreateCommand(lineParser, prerunContext, out instrumentCommand, ref commandParsingError))
                {
                    // The definition fills commandParsingError when parsing fails, and that object
                    // is added to the error list as it is.
                    methodParser.ErrorList.Add(commandParsingError);
                    continue;
                }

                // All commands can have time param, e.g: 120I2129
                if (!timeControlManager.ApplyCommandTimeControlAndPrepareDefaultsForNextCommand(instrumentCommand, out errorText))
                {
                    // A failure to apply the time control is reported, but the command is still
                    // added.
                    updatedCommandCreator.Message = errorText;
                    methodParser.ErrorList.Add(updatedCommandCreator);
                }

                Commands.Add(instrumentCommand);
            }
        }

        internal override string Compile(RunContext context)
        {
            // Per-cycle run context settings are reset before the block's commands compile, so
            // commands can set them again during base.Compile.
            context.InitialFlowCommandExecuted = false;
            context.InitialFlowRate = null;
            context.TimeReferencePointIndex = 0;
            context.DisableSensorgrams = false;
            context.DisableAutomaticAProgWashSequences = false;
            context.RawSensorgram.Enabled = false;
            context.RawSensorgramWithAlignment.Enabled = false;
            var filterForRun = context.DataProcessor.SensorgramFilterForRun;
            filterForRun.ResampleToDeltaXMilliseconds = filterForRun.DefaultResampleDeltaX;
            // With the filter enabled, the instrument delta is DefaultDeltaX and the user delta is
            // DefaultResampleDeltaX. With it disabled, both deltas are 1000.
            if (filterForRun.Enabled)
            {
                context.SensorgramDeltaTimeMs = filterForRun.DefaultDeltaX;
                filterForRun.ResampleToDeltaXMilliseconds = filterForRun.DefaultResampleDeltaX;
                filterForRun.DelayTimeInMilliseconds = filterForRun.DefaultDelayTimeInMilliseconds;
                context.UserSensorgramDeltaTimeMs = filterForRun.ResampleToDeltaXMilliseconds;
            }
            else
            {
                context.SensorgramDeltaTimeMs = 1000u;
                context.UserSensorgramDeltaTimeMs = context.SensorgramDeltaTimeMs;
            }
            // Cleared so a command compiled in base.Compile can mark the sensorgram delta as
            // explicitly set.
            context.IsSensorgramDeltaTimeSet = false;

            CurveCount = 1;

            context.DataProcessor.SensorgramTimeAlignerForRun.ResetAtCycleStart();

            var instrumentCommands = new System.Text.StringBuilder();
            // base.Compile runs before the delta is read, so values changed by the compiled
            // commands are used; a user delta of 0 falls back to SensorgramDeltaTimeMs.
            string autoGeneratedAprogCommands = base.Compile(context);
            uint sensorgramDeltaTimeMs = context.UserSensorgramDeltaTimeMs > 0 ? context.UserSensorgramDeltaTimeMs : context.SensorgramDeltaTimeMs;
            instrumentCommands.AppendLine(UsageData.UsageDataDefinitions.GetCompiledUsageDataCommands(sensorgramDeltaTimeMs));

            // The resulting text is the usage-data commands, then "*NewCycle", then "LogEvent -s
            // -T1,0 128", then the base output.
            instrumentCommands.Append("*");
            instrumentCommands.AppendLine("NewCycle");
            instrumentCommands.AppendLine("LogEvent -s -T1,0 128");
            instrumentCommands.AppendLine(autoGeneratedAprogCommands);

            return instrumentCommands.ToString();
        }

        /// <summary>
        /// Try to use the specified report point identification within the curve.
        /// </summary>
        /// <param name="curveId">The new report point curve was added.</param>
        /// <param name="reportPointId">The report point identifier.</param>
        /// <returns>True if the report point id could be used within this curveId.</returns>
        public bool TryUseReportPointId(int curveId, string reportPointId)
        {
            // For example, curve 2 and id "R1" give "2:R1". Because the comparison ignores case, a
            // later "2:r1" is refused, while "3:R1" is accepted.
            string idCurveId = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", curveId, reportPointId);
            if (_usedReportPointIdsInCurve.ContainsKey(idCurveId))
            {
                return false;
            }

            _usedReportPointIdsInCurve.Add(idCurveId, 1);
            return true;
        }

        /// <summary>
        /// Try to use the specified cycle or curve data id within this cycle.
        /// </summary>
        /// <param name="dataId">The cycle or curve data id.</param>
        /// <returns>True if the cycle or curve data id could be used within this cycle.</returns>
        public bool TryUseCycleDataId(string dataId)
        {
            // The first use of an id returns true; later uses of the same id, in any letter case,
            // return false.
            if (_usedCycleDataIds.ContainsKey(dataId))
            {
                return false;
            }

            _usedCycleDataIds.Add(dataId, 1);
            return true;
        }


        public override CommandBlockPrerunState SavePrerunState()
        {
            // New dictionaries are created from the current ones, so later TryUse calls do not
            // change the saved state.
            return new AProgPrerunState
                       {
                           UsedReportPointIdsInCurve = new Dictionary<string, int>(_usedReportPointIdsInCurve, StringComparer.OrdinalIgnoreCase),
                           UsedCycleDataIds = new Dictionary<string, int>(_usedCycleDataIds, StringComparer.OrdinalIgnoreCase)
                       };
        }

        public override void RestorePrerunState(CommandBlockPrerunState savedState)
        {
            // The saved state's own dictionaries are taken over as they are, so TryUse calls after
            // a restore add entries to that saved object's dictionaries.
            AProgPrerunState aProgPrerunState = savedState as AProgPrerunState;
            _usedReportPointIdsInCurve = aProgPrerunState.UsedReportPointIdsInCurve;
            _usedCycleDataIds = aProgPrerunState.UsedCycleDataIds;
        }

        #endregion
    }
}
