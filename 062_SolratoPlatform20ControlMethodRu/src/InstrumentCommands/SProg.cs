/*
 * Parses the body of an SPROG block from the method, line by line, until END. It makes itself the
 * prerun context's current block and does not restore the previous one. Unknown commands, and
 * commands not allowed in SPROG, are reported and skipped. PARAM lines must come before any other
 * command. Commands that parse are added in order, and the block's compiled sequence is named by
 * InstrumentSequenceFileName.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    using System.Globalization;

    using Solrato.Platform20.Control.MethodRun.Commands;

    internal class SProg : ProgBase
    {
        public override CommandBlockTypes CommandBlockType => CommandBlockTypes.SProg;

        public override string InstrumentSequenceFileName => "%TEMP%SPROG.tmp";

        public SProg(string commandName, string mdlLine) : base(commandName, mdlLine){}

        internal void Load(MethodParser methodParser, PrerunContext prerunContext)
        {
            prerunContext.CurrentCommandBlock = this;
            // Stays true only while every command so far has been PARAM.
            bool paramMustBeFirstCommand = true;
            while (methodParser.TryGetNextLine(out StringParser parser))
            {
                if (!parser.TryGetNextToken(out string commandName))
                {
                    methodParser.AddErrorMessage(parser,"Missing command");
                    continue;
                }

                // check for SProg end 
                if (commandName.Equals("END", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!parser.IsEndReached())
                    {
                        methodParser.AddErrorMessage(parser,"Unexpected text after END statement");
                    }
                    return;
                }

                // get command class from string
                if (!prerunContext.CommandManager.TryGetCommand(commandName, out CommandDefinitionBase command))
                {
                    methodParser.AddErrorMessage(parser,"Invalid command: " + commandName);
                    continue;
                }

                if (!command.IsCommandAllowedIn(CommandBlockTypes.SProg))
                {
                    methodParser.AddErrorMessage(parser, string.Format(CultureInfo.InvariantCulture, "Command \"{0}\" is not allowed in SPROG command blocks", commandName));
                    continue;
                }

                // For PARAM, PARAM, WAIT no error is raised; for WAIT, PARAM the PARAM is reported
                // but still parsed and added below.
                if (commandName.Equals("PARAM", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!paramMustBeFirstCommand)
                    {
                        methodParser.AddErrorMessage(parser, "No other commands allowed before PARAM");
                    }
                }
                else
                {
                    paramMustBeFirstCommand = false;
                }

                // parse the command and create command class
                MdlErrorMessage error = null;
                // A parse failure adds the parser's error and skips the line; the loop ends on END
                // or when no lines are left.
                if (!command.TryParseAndCreateCommand(parser, prerunContext, out InstrumentCommand instrumentCommand, ref error))
                {
                    methodParser.ErrorList.Add(error);
                    continue;
                }
                else
                {
                    Commands.Add(instrumentCommand);
                }
            }
        }
    }
}
