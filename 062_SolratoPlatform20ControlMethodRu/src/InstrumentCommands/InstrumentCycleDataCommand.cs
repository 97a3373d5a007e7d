/*
 * Binds a cycle-data definition to the run-data command base without adding any behavior.
 */
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentCycleDataCommand : InstrumentRunDataCommand
    {
        public InstrumentCycleDataCommand(string commandName, string mdlLine, CycleDataCommand definition) : base(commandName, mdlLine, definition)
        {
        }
    }
}
