/*
 * Represents one parsed method line as an instrument command and turns its options and arguments
 * into the text the instrument runs. Compile chooses one of two paths. The plain path writes the
 * name, then the options, then AProg-only signal and time flags, then the arguments, then an
 * optional timeline reference line. The alias path takes the definition's alias template, inserts
 * time control markers inside AProg blocks, and then replaces each %name% variable. Run brackets
 * OnRun with trace updates and copies failing exit codes into the shared RunContext.
 * TrySetTimeControl must run before compiling for a time condition to appear in the output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentCommand
    {
        private readonly CommandDefinitionBase _definition;

        public readonly string Name;

        /// <summary>
        /// Splits an alias on the literal "%?", so each piece after the first starts with the rest
        /// of a marker such as "T%", "*T%" or "R%".
        /// </summary>
        private static readonly Regex MyCommandAliasTimeSplitterRegexSt
            = new Regex(@"%\?", RegexOptions.Compiled);

        public List<Argument> Arguments = new List<Argument>();

        public OptionsCollection Options = new OptionsCollection();

        internal CommandDefinitionBase Definition => _definition;

        public MethodTraceItem TraceItem { get; private set; }

        public virtual CommandBlockTypes CommandBlockType => CommandBlockTypes.None;

        public TimeControlParameter TimeControl { get; set; }

        public bool TriggersMethodPreparation { get; set; }

        public Estimates RuntimeAndBufferConsumptionEstimates { get; protected set; }

        internal CommandFormulas RuntimeAndBufferConsumptionFormulas { get; set; }

        /// <summary>
        /// A null definition is replaced by Common.DummyCommandDefinition, so _definition is never
        /// null after construction. The formulas and the preparation flag are read from the
        /// definition once here, and later changes go through the setters.
        /// </summary>
        internal InstrumentCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
        {
            Name = commandName;
            TraceItem = new MethodTraceItem(mdlLine);
            if (definition == null)
            {
                _definition = Common.DummyCommandDefinition;
            }
            else
            {
                _definition = definition;
            }

            RuntimeAndBufferConsumptionFormulas = _definition.RuntimeAndBufferConsumptionFormulas;
            TriggersMethodPreparation = _definition.TriggersMethodPreparation;
        }

        internal virtual bool IsHidden()
        {
            return false;
        }

        internal virtual string CompileWithoutCommandAlias(RunContext context)
        {
            // Output order is the name, each option as " -<flag><value>", the AProg signal and
            // time options, the space-separated arguments, and then the reference line. Example: a
            // command X with one option whose flag is a and value is 5, and one argument 10,
            // compiles outside an AProg block to "X -a5 10".
            StringBuilder builder = new StringBuilder(Name);
            foreach (Option option in Options)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, @" -{0}{1}", option.FlagChar, option.GetCompileValue(context));
            }

            AppendSignalGoAheadAndTimeControlOptionsWhenEnabled(context, builder);

            foreach (Argument argument in Arguments)
            {
                builder.Append(' ');
                builder.Append(argument.Compile(context));
            }

            AppendTimeControlReferenceCommandWhenEnabled(context, builder);

            return builder.ToString();
        }

        protected void AppendSignalGoAheadAndTimeControlOptionsWhenEnabled(RunContext context, StringBuilder builder)
        {
            // Signal and time control flags are written only inside AProg blocks; elsewhere the
            // command compiles without them.
            if (context.CurrentCommandBlock.CommandBlockType != CommandBlockTypes.AProg)
            {
                return;
            }

            // " -s" is added only when the definition uses the signal flag and strictly sequential
            // mode is off.
            if (_definition.UseSignalFlag && !context.EnableAProgStrictlySequentialMode)
            {
                builder.Append(" -s");
            }

            // The time condition appears only when the definition supports time control and
            // TrySetTimeControl has stored a value.
            if (_definition.UseTimeControl && TimeControl != null)
            {
                builder.Append(' ');
                builder.Append(TimeControl.Compile(context, false));
            }
        }

        protected void AppendTimeControlReferenceCommandWhenEnabled(RunContext context, StringBuilder builder)
        {
            if (context.CurrentCommandBlock.CommandBlockType != CommandBlockTypes.AProg)
            {
                return;
            }

            // A reference point adds a second line, "*" followed by the TimelineReference command,
            // after the command itself.
            if (TimeControl != null && TimeControl.IsReferencePoint)
            {
                builder.Append(Common.NewLineInCode);
                builder.Append("*");
                builder.Append(CreateTimelineReferenceCommand(context));
            }
        }

        /// <summary>
        /// Resolves one alias variable name. A true result means the placeholder is replaced by
        /// value. A false result makes the caller put "%name%" back unchanged. Checks run in this
        /// order: PRMn, ?S, ?T or ?*T, and then single-character option names with an optional
        /// leading "-".
        /// </summary>
        private bool TryGetCommandAliasVariableValue(string name, RunContext context, out string value)
        {
            value = name;
            // PRMn refers to the nth argument, counted from 1. For example, PRM2 with three
            // arguments gives the compiled Arguments[1]. A suffix that is not a number leaves the
            // placeholder as it is.
            if (name.StartsWith("PRM", StringComparison.OrdinalIgnoreCase))
            {
                int n;
                if (!int.TryParse(name.Substring(3), out n))
                {
                    return false;
                }

                // An index outside 1..Count, such as PRM0 or PRM4 with three arguments, becomes
                // empty text only for definitions with a variable number of arguments. Otherwise
                // the placeholder is left as it is.
                if (n < 1 || n > Arguments.Count)
                {
                    value = "";
                    return _definition.HasVariableNumberOfArguments;
                }

                value = Arguments[n - 1].Compile(context);
                return true;
            }

            if (name.StartsWith("?S", StringComparison.OrdinalIgnoreCase))
            {
                if (_definition.UseSignalFlag && context.CurrentCommandBlock.CommandBlockType == CommandBlockTypes.AProg &&
                    !context.EnableAProgStrictlySequentialMode)
                {
                    value = " -s";
                    return true;
                }

                value = "";
                return true;
            }

            if (name.StartsWith("?T", StringComparison.OrdinalIgnoreCase) || name.StartsWith("?*T", StringComparison.OrdinalIgnoreCase))
            {
                // Returning false keeps the marker text. Inside AProg,
                // InsertCommandAliasTimeControl has already replaced these markers before this
                // lookup runs.
                if (context.CurrentCommandBlock.CommandBlockType == CommandBlockTypes.AProg)
                {
                    return false; // in AProg this variable was already inserted
                }

                value = "";
                return true;
            }

            // A leading "-" asks for the option in its full form, dash, flag and value, instead of
            // the value alone. For example, %-a% with option value 5 gives "-a5".
            bool negedOption = false;
            string tmpName = name;
            if (name.StartsWith("-", StringComparison.OrdinalIgnoreCase))
            {
                negedOption = true;
                tmpName = name.Substring(1);
            }

            if (tmpName.Length == 1)
            {
                // Option lookup is by the upper-cased character, so %a% and %A% resolve to the
                // same option. Names of more than one character reach this point only to return
                // false.
                var optionChar = char.ToUpperInvariant(tmpName[0]);

                // try to look up option by char. 
                if (Options.TryGet(optionChar, out Option option))
                {
                    string optionValue = option.GetCompileValue(context);
                    // Options whose definition contains replacement values always yield the bare
                    // compiled value, even when the "-" form was requested.
                    if (option.Definition.ContainsReplacementValues)
                    {
                        value = optionValue;
                        return true;
                    }

                    if (negedOption)
                    {
                        value = string.Format(CultureInfo.InvariantCulture, "-{0}{1}", option.FlagChar, optionValue);
                    }
                    else
                    {
                        value = optionValue;
                    }

                    return true;
                }

                // try to lookup option by char on the command definition itself. 
                if (_definition.Options.TryGet(optionChar, out OptionDefinition optionDefinition))
                {
                    // An option that is defined but not given on the command resolves to the
                    // definition's default value, or to empty text when there is none.
                    if (optionDefinition.ContainsDefaultValue)
                    {
                        value = optionDefinition.DefaultValue;
                        return true;
                    }

                    value = "";
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Time control is inserted before variable replacement. The variable pass deliberately
        /// leaves ?T markers untouched in AProg blocks, so they must already have been turned into
        /// text. Unresolved variables are written back as %name%, so they stay visible in the
        /// compiled output.
        /// </summary>
        internal virtual string CompileWithCommandAlias(RunContext context)
        {
            // replace variables
            string vaa = _definition.CommandAlias;

            if (context.CurrentCommandBlock.CommandBlockType == CommandBlockTypes.AProg)
            {
                vaa = InsertCommandAliasTimeControl(vaa, context);
            }

            vaa = Common.CommandAliasVaraibleRegex.Replace(
                vaa,
                match =>
                    {
                        string name = match.Groups["name"].Value;
                        if (TryGetCommandAliasVariableValue(name, context, out string v))
                        {
                            return v;
                        }
                        else
                        {
                            return string.Format(CultureInfo.InvariantCulture, "%{0}%", name);
                        }
                    });

            return vaa;
        }

        /// <summary>
        /// Builds the TimelineReference line from the context's reference point index and curve
        /// link id. Example: index 3 and link id L give "TimelineReference -s -t0,3 3 -rLTLRef;".
        /// </summary>
        protected static string CreateTimelineReferenceCommand(RunContext context)
        {
            var builder = new StringBuilder("TimelineReference");
            builder.Append(" -s -t0," + context.TimeReferencePointIndex + " " + context.TimeReferencePointIndex + " " +
                           "-r" + context.CurveLink.LinkId + "TLRef" + ";");
            return builder.ToString();
        }

        /// <summary>
        /// Expands the %?T%, %?*T% and %?R% markers of an alias template inside AProg blocks,
        /// case-insensitively. All other %?…% markers are passed through so the variable pass can
        /// resolve them.
        /// </summary>
        private string InsertCommandAliasTimeControl(string commandAlias, RunContext context)
        {
            var sb = new StringBuilder();

            // For a reference point, a %?R% line is placed right after the line that holds the
            // first %?*t% marker, or at the end when that line is the last. If there is no %?*t%
            // marker, nothing is inserted.
            if (TimeControl != null && TimeControl.IsReferencePoint)
            {
                int timeControlStartIndex = commandAlias.IndexOf("%?*t%", StringComparison.OrdinalIgnoreCase);
                if (timeControlStartIndex != -1)
                {
                    timeControlStartIndex = commandAlias.IndexOf("\n", timeControlStartIndex, StringComparison.OrdinalIgnoreCase);
                    if (timeControlStartIndex != -1)
                    {
                        var tmpBuilder = new StringBuilder(commandAlias.Substring(0, timeControlStartIndex));
                        tmpBuilder.Append("\n%?R%");
                        tmpBuilder.Append(commandAlias.Substring(timeControlStartIndex));
                        commandAlias = tmpBuilder.ToString();
                    }
                    else
                    {
                        commandAlias += "\n%?R%";
                    }
                }
            }

            // A template that begins with a marker gets a leading space, which ends up in
            // splitted[0] and therefore in the output.
            if (commandAlias.StartsWith("%?", StringComparison.OrdinalIgnoreCase))
            {
                commandAlias = " " + commandAlias;
            }

            var splitted = MyCommandAliasTimeSplitterRegexSt.Split(commandAlias);

            sb.Append(splitted[0]);

            // Without a stored TimeControl, a default TimeControlParameter is used, so the time
            // markers still compile to something. The resets further down change only
            // runningTimeControl.
            var runningTimeControl = new TimeControlParameter();
            if (TimeControl != null)
            {
                runningTimeControl = TimeControl.Clone();
            }


            // Example: "Cmd%?S% %?T%" splits into "Cmd", "S% " and "T%". The result is "Cmd" +
            // "%?S% " + the compiled time condition, and the variable pass later resolves %?S%.
            for (int i = 1; i < splitted.Length; i++)
            {
                string currentPart = splitted[i];

                if (currentPart.StartsWith("T%", StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append(runningTimeControl.Compile(context, true));
                    sb.Append(currentPart.Substring(2));
                    continue;
                }

                if (currentPart.StartsWith("*T%", StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append(runningTimeControl.Compile(context, false));
                    sb.Append(currentPart.Substring(3));

                    // a time reference point is only valid for one command and turn into a regular time condition later.
                    if (runningTimeControl.IsReferencePoint)
                    {
                        runningTimeControl.IsReferencePoint = false;
                        runningTimeControl.Time = 0;
                    }

                    continue;
                }

                if (currentPart.StartsWith("R%", StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append(CreateTimelineReferenceCommand(context));
                    sb.Append(currentPart.Substring(2));
                    continue;
                }

                // Any other marker gets its "%?" prefix back, because Split removed it.
                sb.Append("%?");
                sb.Append(currentPart);
            }

            return sb.ToString();
        }

        internal virtual string Compile(RunContext context)
        {
            // The definition alone decides which path is used; subclasses that override Compile
            // bypass this choice.
            if (_definition.IsCommandAliasUsed)
            {
                return CompileWithCommandAlias(context);
            }
            else
            {
                return CompileWithoutCommandAlias(context);
            }
        }

        internal virtual void OnRun(RunContext context, out ExitCode exitCode)
        {
            // The command is compiled at run time, so the RunContext state at that moment shapes
            // the text. The exit code comes from the main link.
            string strCommand = Compile(context);
            context.MainLink.TryRunCommand(strCommand, -1, out exitCode);
        }

        /// <summary>
        /// Runs only while the context state is Running. A failing exit code is recorded in the
        /// context; a success never overwrites an earlier error.
        /// </summary>
        internal virtual void Run(RunContext context)
        {
            if (context.State != RunState.Running)
            {
                return;
            }

            // The trace item goes to Running and then to Completed, with an update event for each,
            // even when the exit code reports an error.
            TraceItem.State = MethodTraceState.Running;
            context.RunManager.MainMethodTraceItems.FireItemUpdated(TraceItem);
            OnRun(context, out ExitCode exitCode);
            TraceItem.State = MethodTraceState.Completed;
            context.RunManager.MainMethodTraceItems.FireItemUpdated(TraceItem);
            if (exitCode.IsError)
            {
                context.ExitCode = exitCode;
            }
        }

        /// <summary>
        /// Definitions without time control accept any value and ignore it, leaving TimeControl
        /// unchanged. Otherwise, values that are not positive or that carry additional milliseconds
        /// are rejected with a message.
        /// </summary>
        public virtual bool TrySetTimeControl(TimeControlParameter timeControl, out string errorMessage)
        {
            errorMessage = null;
            if (!_definition.UseTimeControl)
            {
                return true;
            }

            if (!timeControl.IsPositive)
            {
                errorMessage = "Negative command times are not supported.";
                return false;
            }

            if (timeControl.AdditionalMilliseconds != 0)
            {
                errorMessage = "Decimal times are only allowed for RPoint commands.";
                return false;
            }

            // RPointOffsetTime is cleared on the caller's own object before TimeControl is set
            // from its Clone().
            timeControl.RPointOffsetTime = null;
            TimeControl = timeControl.Clone();

            return true;
        }

        public virtual Estimates EstimateRuntimeAndBufferConsumption(EstimationContext context)
        {
            // At debug level the trimmed source line is logged before estimating; blank lines are
            // not logged.
            if (context.Logger.IsDebugEnabled)
            {
                string beautifiedMdlLine = TraceItem.Line.Trim();
                if (!string.IsNullOrWhiteSpace(beautifiedMdlLine))
                {
                    context.Logger.Debug(beautifiedMdlLine);
                }
            }

            // The result is also kept in RuntimeAndBufferConsumptionEstimates for later reads.
            RuntimeAndBufferConsumptionEstimates = RuntimeAndBufferConsumptionFormulas.Calculate(context, Arguments, Options);
            return RuntimeAndBufferConsumptionEstimates;
        }
    }
}
