/*
 * Declaration lines compile to empty text and do nothing when run.
 */
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentDeclarationCommand : InstrumentCommand
    {
        public InstrumentDeclarationCommand(string commandName, string mdlLine)
            : base(commandName, mdlLine)
        {
        }

        internal override string Compile(RunContext context)
        {
            return "";
        }

        internal override void Run(RunContext context)
        { 
        }
    }
}
