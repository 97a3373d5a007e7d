/*
 * Defines CURVEDATA on top of CycleDataCommand, adding -C and -F options that take integer lists
 * for flow channels and flow cells. Parsing first fills the parameters. The lists are then checked
 * against the instrument's channel and flow-cell counts and stored sorted and deduplicated. The
 * cycle-data verification runs last. The name-reuse check is turned off by always reporting the
 * name as unused.
 */
namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region using's

    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

    #endregion

    internal class CurveDataCommand : CycleDataCommand
    {
        internal CurveDataCommand(string commandName) : base(commandName)
        {
            // A single argument definition is shared by both options: at most 32 characters, with
            // variable values not allowed.
            var option = new StrArgumentDefinition();
            option.AllowVariableValues = false;
            option.MaxLength = 32;
            Options.Add('C', option);
            Options.Add('F', option);
        }

        internal CurveDataCommand() : this("CURVEDATA")
        {
            // Only the parameterless constructor adds the IsUsed data key, restricted to True or
            // False.
            DataKeySyntax.AddKey("IsUsed", new SeqArgumentDefinition(new string[] { "True", "False" }));
        }

        #region PARSING AND PARAMETER VERIFICATION

        /// <summary>
        /// Parses the option's text as an integer list and sorts it, so checking only the first and
        /// last elements bounds every element. Errors point at the option's start for the low end
        /// and its end for the high end. For example, "3,1,3" sorts to [1,3,3] and returns [1,3].
        /// </summary>
        protected static bool TryParseOptionIntList(StringParser parser, Option o, string dataName, int minValue, int maxValue, out int[] returnedList, ref MdlErrorMessage errorMessage)
        {
            StringParser optionParser = new StringParser(o.Value);
            if (!optionParser.TryGetIntegerRange(out returnedList, 1000))
            {
                returnedList = null;
                errorMessage = new MdlErrorMessage(parser.LineNumber, o.Argument.CharIndex + optionParser.CurrentCharIndex - 1, $"Invalid {dataName} syntax, expecting an integer list.");
                return false;
            }
            Array.Sort(returnedList);

            string msgOutOfRange = $"{dataName} out of range, allowed range: {minValue}-{maxValue}";

            // first arg
            if (returnedList[0] < minValue || returnedList[0] > maxValue)
            {
                errorMessage = new MdlErrorMessage(parser.LineNumber, o.Argument.CharIndex, msgOutOfRange);
                return false;
            }

            // last arg
            var lastIndex = returnedList.Length - 1;
            if (returnedList[lastIndex] < minValue || returnedList[lastIndex] > maxValue)
            {
                errorMessage = new MdlErrorMessage(parser.LineNumber, o.Argument.CharIndex + o.Value.Length - 1, msgOutOfRange);
                return false;
            }
            // remove all duplicated entries before returning
            int oldValue = int.MinValue;
            bool hasDuplicateEntries = false;
            foreach (var value in returnedList)
            {
                if (value == oldValue)
                {
                    hasDuplicateEntries = true;
                    break;
                }
                oldValue = value;
            }
            if (hasDuplicateEntries)
            {
                var newList = new List<int>();
                oldValue = int.MinValue;
                foreach (var value in returnedList)
                {
                    if (value != oldValue)
                    {
                        newList.Add(value);
                        oldValue = value;
                    }
                }
                returnedList = newList.ToArray();
            }
            return true;
        }

        protected bool TryVerifyAndPrepareInstrumentCurveDataCommand(StringParser parser, PrerunContext context, InstrumentCurveDataCommand instrumentCommand, ref MdlErrorMessage errorMessage)
        {
            if (instrumentCommand.Options.TryGet('C', out var option))
            {
                var ifc = context.RunManager.Ifc;
                // The allowed range is 1 to ChannelCount. When the instrument reports no channels,
                // the range is set to 0-0 so the error message does not read "1-0".
                int minimumValue = 1;
                var maximumValue = ifc.ChannelCount;
                // render a readable message to the user by mapping 0 to 0, since 1-0 would not make sense
                if (maximumValue <= 0)
                {
                    maximumValue = minimumValue = 0;
                }
                if (!TryParseOptionIntList(parser, option, "Flow channel", minimumValue, maximumValue, out var list, ref errorMessage))
                {
                    return false;
                }
                instrumentCommand.ChannelList = list;
            }
            if (instrumentCommand.Options.TryGet('F', out option))
            {
                var ifc = context.RunManager.Ifc;
                int minimumValue = 1;
                // Same rule as for channels, using FlowCellCount as the upper bound.
                var maximumValue = ifc.FlowCellCount;
                // render a readable message to the user by mapping 0 to 0, since 1-0 would not make sense
                if (maximumValue <= 0)
                {
                    maximumValue = minimumValue = 0;
                }
                if (!TryParseOptionIntList(parser, option, "Flow cell", minimumValue, maximumValue, out var list, ref errorMessage))
                {
                    return false;
                }
                instrumentCommand.FlowCellList = list;
            }
            // The cycle-data checks run only after both option lists have been validated and
            // stored.
            return TryVerifyAndPrepareInstrumentCycleDataCommand(parser, context, instrumentCommand, ref errorMessage);
        }

        protected override bool HasNameBeenUsed(string name, PrerunContext context, ref string errorDescription)
        {
            // Always reports the name as unused, so the base class's name-reuse check never
            // rejects a CURVEDATA command.
            return false;
        }

        #endregion

        #region PARSE COMMAND

        /// <summary>
        /// Parameters are filled before verification, because the verification reads the -C and -F
        /// options from the filled command.
        /// </summary>
        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            var instrumentCommand = new InstrumentCurveDataCommand(Name, parser.Line, this);

            command = instrumentCommand;
            if (!TryParseAndFillCommandParam(parser, context, instrumentCommand, ref errorMessage))
            {
                return false;
            }
            return TryVerifyAndPrepareInstrumentCurveDataCommand(parser, context, instrumentCommand, ref errorMessage);
        }

        #endregion
    }
}
