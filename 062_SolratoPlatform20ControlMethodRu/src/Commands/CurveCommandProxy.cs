/*
 * Implements the CURVE command, allowed only in AProg blocks. It reads the next token as a curve
 * command name, looks it up in the CommandManager, and lets that definition create the command. It
 * then gives the command the block's next curve index and fills the remaining parameters using
 * that definition.
 */
namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region using's

    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

    #endregion

    internal class CurveCommandProxy : CommandDefinition
    {
        internal CurveCommandProxy() : base("CURVE")
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg;
        }

        #region PARSE COMMAND

        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            // Assigns the out parameter first so the name-lookup failure paths still return a
            // command.
            command = new InstrumentDeclarationCommand(Name, parser.Line);
            if (!parser.TryGetNextToken(out var token))
            {
                errorMessage = new MdlErrorMessage(parser, "Missing curve command name");
                return false;
            }
            if (!context.CommandManager.TryGetCurveCommand(token, out var definition))
            {
                errorMessage = new MdlErrorMessage(parser, "Invalid curve command name");
                return false;
            }

            if (!definition.TryParseAndCreateCommand(parser, context, out command, ref errorMessage))
            {
                return false;
            }

            // The cast relies on curve definitions creating InstrumentCurveCommand instances.
            var curveCommand = (InstrumentCurveCommand)command;
            // Indexes run from zero within a block: the first curve gets 0 and the block's
            // CurveCount becomes 1.
            curveCommand.CurveCommandIndex = context.CurrentCommandBlock.CurveCount;
            context.CurrentCommandBlock.CurveCount++;
            return definition.TryParseAndFillCommandParam(parser, context, command, ref errorMessage);
        }

        #endregion
    }
}
