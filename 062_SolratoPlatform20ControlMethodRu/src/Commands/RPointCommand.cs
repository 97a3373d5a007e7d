/*
 * Holds the definitions of the RPOINT, RPWAIT, RUNDATA, SHELL, SIMULATE and STATUSMSG commands.
 * Each constructor states the command blocks where the command may appear and lists its positional
 * arguments and letter options as argument definitions. Each TryParseAndCreateCommand builds the
 * matching instrument command and, for most commands, fills it through TryParseAndFillCommandParam
 * before running command-specific checks against the shared PrerunContext. The exception is SHELL,
 * which reads the rest of the line as text.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;
using Solrato.Platform20.Control.MethodRun.Metadata;


namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region RPointCommand
    class RPointCommand : CommandDefinition
    {
        internal RPointCommand()
            : base("RPOINT")
        {

            AllowedInCommandBlocks = CommandBlockTypes.AProg;

            UseTimeControl = true;
            AllowUseOfTimeReferencePoint = false;

            // The single positional argument is the report point id, a string limited by the value
            // 32.
            var curveId = new StrArgumentDefinition(32);
            Arguments.Add(curveId);
            Options.Add('B', new FlagArgumentDefinition());
            // The W option accepts a time within the bounds "0 32400", parsed in the same syntax
            // as an ini definition line.
            Options.Add('W', new TimeArgumentDefinition(new StringParser("0 32400")));
            //
            //Option to be used in multiple curve environment to be able to distinguish the different curves
            //Default value = 0, for single curve methods this option is not needed
            IntArgumentDefinition curveIndex = new IntArgumentDefinition(new StringParser("0 1000"));
            // Variables are not allowed here because the option's value is later parsed directly
            // with int.Parse in TryParseAndCreateCommand.
            curveIndex.AllowVariableValues = false;
            Options.Add('C', curveIndex);  		
        }

        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            command = new InstrumentRPointCommand(Name, parser.Line, this);
            if (!TryParseAndFillCommandParam(parser, context, command, ref errorMessage))
            {
                return false;
            }

            // Checked after the generic parsing, so argument syntax errors are reported before the
            // missing-curve error.
            if (context.CurrentCommandBlock.CurveCount < 1)
            {
                errorMessage = new MdlErrorMessage(parser.LineNumber, "RPoint cannot be used without curves. " +
                                    "The command \"MODE -q\" is used and there are no \"CURVE\" commands.");
                return false;
            }


            Argument idArg = command.Arguments[0];
            string reportPointId = idArg.Value;
            // The uniqueness check below runs only when the id is not found among the context's
            // variables.
            bool isVariable = !context.Variables.Contains(reportPointId);
            int curveIndex = 0;
            Option curveIndexOpt;
            if( command.Options.TryGet('C', out curveIndexOpt) )
            {
                // The C option defaults to 0, and a supplied value must name an existing curve.
                // Example: with CurveCount 3 the valid range is 0 - 2, so "-C 3" is rejected and
                // the error points at the option's argument.
                curveIndex = int.Parse(curveIndexOpt.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                if( curveIndex < 0 || curveIndex >= context.CurrentCommandBlock.CurveCount )
                {
                    errorMessage = new MdlErrorMessage(parser.LineNumber, curveIndexOpt.Argument.CharIndex, string.Format(CultureInfo.InvariantCulture, "Invalid RPoint curve index. Valid range is 0 - {0}.", context.CurrentCommandBlock.CurveCount - 1));
                    return false;
                }
            }
            // Ids are registered per curve index, so whether a repeated id is accepted depends on
            // how the context tracks ids for that curve.
            if (isVariable && !context.TryUseReportPointId(curveIndex, reportPointId))
            {
                errorMessage = new MdlErrorMessage(parser.LineNumber, idArg.CharIndex,
                                    "RPoint id '" + reportPointId + "' has already been used. Report point ids must be unique.");
                return false;
            }

            ((AProg)context.CurrentCommandBlock).ContainsRPoints = true;

            return true;
        }
    }
    #endregion // RPOINT
    #region RPWAITCommand

    class RpWaitCommand : CommandDefinition
    {
        public RpWaitCommand()
            : base("RPWAIT")
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg;

            AllowUseOfTimeReferencePoint = false;
            UseTimeControl = true;
            UseSignalFlag = false;
        }

        internal override bool TryParseAndCreateCommand(
            StringParser parser,
            PrerunContext context,
            out InstrumentCommand command,
            ref MdlErrorMessage errorMessage)
        {
            var instrumentCommand = new InstrumentRpWaitCommand(Name, parser.Line, this);
            command = instrumentCommand;
            // RPWAIT has no arguments beyond what TryParseAndFillCommandParam handles generically,
            // so its result is returned directly.
            return TryParseAndFillCommandParam(parser, context, instrumentCommand, ref errorMessage);

        }
    }
    #endregion // RPWAITCommand
    #region RUNDATACommand

    class RunDataCommand : CommandDefinition
    {
        /// <summary>
        /// Real definition with the default unbounded range, used only to prerun the values of
        /// numeric custom keys.
        /// </summary>
        readonly ArgumentDefinitionBase _numericValueArgument = new RealArgumentDefinition();

        /// <summary>
        /// Holds the keys that have their own value syntax; the RUNDATA constructor adds
        /// RunningBuffer to it.
        /// </summary>
        protected MetaDataKeySyntax DataKeySyntax = new MetaDataKeySyntax();

        /// <summary>
        /// Shared constructor that lets derived commands use another name while keeping the
        /// two-argument layout: an id string limited by 50 and a quoted value limited by 100.
        /// </summary>
        protected internal RunDataCommand(string commandName) : base(commandName)
        {
            AllowedInCommandBlocks = CommandBlockTypes.Main;

            var runDataId = new StrArgumentDefinition(50, false);
            Arguments.Add(runDataId);

            var runDataValue = new QStrArgumentDefinition(100, true);
            Arguments.Add(runDataValue);

        }

        /// <summary>
        /// Chains to the named constructor first, so the arguments exist before the
        /// RUNDATA-specific key is added.
        /// </summary>
        internal RunDataCommand()
            : this("RUNDATA")
        {
            DataKeySyntax.AddKey("RunningBuffer", new StrArgumentDefinition(50));

        }

        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            var instrumentRunDataCommand = new InstrumentRunDataCommand(Name, parser.Line, this);
            command = instrumentRunDataCommand;
            if (!TryParseAndFillCommandParam(parser, context, instrumentRunDataCommand, ref errorMessage))
            {
                return false;
            }

            return TryVerifyAndPrepareInstrumentRunDataCommand(parser, context, instrumentRunDataCommand, ref errorMessage);
        }

        protected bool TryVerifyAndPrepareInstrumentRunDataCommand(StringParser parser, PrerunContext context, InstrumentRunDataCommand command, ref MdlErrorMessage errorMessage)
        {
            var runDataIdArgument = command.Arguments[0];
            var runDataValueArgument = command.Arguments[1];
            var metadataType = MetadataType.Text;
            var runDataId = runDataIdArgument.Value;

            string errorDescription = null;

            // Keys with a defined syntax, and any key that is not custom data, are checked by
            // DataKeySyntax, which also chooses the metadata type. Only custom keys not in
            // DataKeySyntax reach the else branch.
            if (DataKeySyntax.IsKeyDefined(runDataId) || !MetadataItem.IsCustomData(runDataId))
            {
                if (!DataKeySyntax.TryVerifySyntax(parser.LineNumber, runDataIdArgument, runDataValueArgument, context, out metadataType, ref errorMessage))
                    return false;
            }
            else
            {
                //
                // It is a custom data tag 
                //
                metadataType = runDataId.EndsWith("#", StringComparison.OrdinalIgnoreCase) ? MetadataType.Number : MetadataType.Text;

                if (metadataType == MetadataType.Number)
                {
                    //
                    // Type is number, check that value is valid...
                    //
                    // perform a test prerun here...
                    string runDataValue = runDataValueArgument.Value;
                    // The value is prerun as a Real, so a variable name is merged with the Real
                    // definition and a literal must pass the Real syntax check.
                    if (!_numericValueArgument.Prerun(runDataValue, context, ref errorDescription))
                    {
                        errorMessage = new MdlErrorMessage(
                           parser.LineNumber,
                           runDataValueArgument.CharIndex,
                           errorDescription);
                        return false;
                    }
                }
            }


            // The type suffix of a custom key ('#' or '$') is dropped before the duplicate check.
            // For example, "Weight#" is registered as "Weight"; other keys are kept whole.
            if (HasNameBeenUsed(MetadataItem.GetPureName(runDataId), context, ref errorDescription))
            {
                errorMessage = new MdlErrorMessage(parser.LineNumber, runDataIdArgument.CharIndex, errorDescription);
                return false;
            }

            // The data type is stored only after every check has passed.
            command.DataType = metadataType;

            return true;
        }

        /// <summary>
        /// Returns true when the name is already taken, relying on context.TryUseRunDataId
        /// returning false in that case. It is virtual, so derived commands can replace this check.
        /// </summary>
        protected virtual bool HasNameBeenUsed(string name, PrerunContext context, ref string errorDescription)
        {
            if (!context.TryUseRunDataId(name))
            {
                errorDescription = "This RunMeta data name has already been defined";
                return true;
            }
            return false;
        }

    }
    #endregion // RUNDATA
    #region SHELLCommand

    class ShellCommand : CommandDefinition
    {
        internal ShellCommand()
            : base("SHELL")
        {
            // TriggersMethodPreparation is set to true only for SHELL among these commands.
            AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg | CommandBlockTypes.Main;
            TriggersMethodPreparation = true;
        }

        internal override bool TryParseAndCreateCommand(
            StringParser parser,
            PrerunContext context,
            out InstrumentCommand command,
            ref MdlErrorMessage errorMessage)
        {
            // SHELL defines no arguments; after skipping whitespace, everything that remains on
            // the line, trimmed, is the file name, and no further validation happens here.
            parser.WindToNonwhiteSpaceChar();
            // Read the rest of the line
            string filename = parser.GetRestOfLine().Trim();
            command = new InstrumentShellCommand(Name, parser.Line, filename);

            return true;
        }
    }
    #endregion // SHELLCommand
    #region SIMULATECommand

    class SimulateCommand : CommandDefinition
    {
        internal SimulateCommand()
            : base("SIMULATE")
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg;

            HasVariableNumberOfArguments = false;
            UseTimeControl = false;
            AllowUseOfTimeReferencePoint = false;

            UseSignalFlag = false;

            // The only argument must be one of a fixed list of action names, written literally
            // since variables are not allowed.
            var actionTypeArgument = new SeqArgumentDefinition(new string[] { "AimFor", "AimForEnd", "PreConc", "PreConcEnd", Mdl.Simulate_Reset }) { AllowVariableValues = false };
            Arguments.Add(actionTypeArgument);
        }

        internal override bool TryParseAndCreateCommand(
            StringParser parser,
            PrerunContext context,
            out InstrumentCommand command,
            ref MdlErrorMessage errorMessage)
        {
            command = new InstrumentSimulateCommand(Name, parser.Line);
            // SIMULATE has no checks beyond the generic argument parsing.
            if (!TryParseAndFillCommandParam(parser, context, command, ref errorMessage))
            {
                return false;
            }

            return true;
        }
    }

    #endregion //SIMULATECommand
    #region STATUSMSGCommand

    class StatusMsgCommand : CommandDefinition
    {
        public StatusMsgCommand()
            : base("STATUSMSG")
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg | CommandBlockTypes.Main;

            UseTimeControl = true;
            AllowUseOfTimeReferencePoint = true;

            // The message text is a quoted string whose definition string is "256".
            var messageTextArgument = new QStrArgumentDefinition(new StringParser("256"));
            Arguments.Add(messageTextArgument);
        }

        internal override bool TryParseAndCreateCommand(
            StringParser parser,
            PrerunContext context,
            out InstrumentCommand command,
            ref MdlErrorMessage errorMessage)
        {
            var instrumentCommand = new InstrumentStatusMsgCommand(Name, parser.Line, this);
            command = instrumentCommand;
            // The result of the generic parsing is the whole result; no message-specific checks
            // follow.
            return TryParseAndFillCommandParam(parser, context, instrumentCommand, ref errorMessage);
        }
    }
    #endregion // STATUSMSG
}
