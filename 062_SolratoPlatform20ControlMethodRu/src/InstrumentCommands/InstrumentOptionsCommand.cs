/*
 * Hands WashProcedureSetting to the wash procedure manager at compile time and emits no text, so
 * the setting must be assigned before compiling.
 */
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.Instrument;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentOptionsCommand : InstrumentCommand
    {
        public AutomaticWashProcedureSetting WashProcedureSetting { get; internal set; }

        public InstrumentOptionsCommand(
            string commandName,
            string mdlLine,
            CommandDefinitionBase definition) : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            context.WashProcedureManager.Set(WashProcedureSetting);
            return "";
        }
    }
}
