/*
 * Defines the built-in SHOWCOMMANDNAME and HIDECOMMANDNAME commands, chosen by a constructor flag.
 * Both are allowed only in AProg blocks and use time control without reference points. Only the
 * show variant takes one quoted-string argument, and both create an InstrumentCommandNameCommand
 * that carries the flag.
 */
namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region using's

    using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

    #endregion using's

    internal class CommandNameCommand : CommandDefinition
    {
        private readonly bool _show;

        internal CommandNameCommand(bool show) : base(show ? "SHOWCOMMANDNAME" : "HIDECOMMANDNAME")
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg;

            UseTimeControl = true;
            AllowUseOfTimeReferencePoint = false;
            _show = show;
            if (show)
            {
                var argument = new QStrArgumentDefinition(32, false);
                Arguments.Add(argument);
            }
        }

        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            // Passes _show through so the created command knows which of the two variants it came
            // from.
            var nameCommand = new InstrumentCommandNameCommand(Name, parser.Line, this, _show);
            command = nameCommand;
            return TryParseAndFillCommandParam(parser, context, nameCommand, ref errorMessage);
        }
    }
}
