/*
 * The first flow command compiled in a run stores its first argument, after variable substitution,
 * as the initial flow rate; the text is then compiled as usual.
 */
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentFlowCommand : InstrumentCommand
    {
        public InstrumentFlowCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null) : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            // The flag is set even when there are no arguments or the value does not parse, so
            // later flow commands never set the rate. Example: "2.5" gives 2.5, parsed with
            // invariant culture.
            if (!context.InitialFlowCommandExecuted)
            {
                context.InitialFlowCommandExecuted = true;
                if (Arguments.Count > 0 && float.TryParse(context.Variables.SubstituteVariables(Arguments[0].Value, false), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float firstFlowCommandInitialFlow))
                {
                    context.InitialFlowRate = firstFlowCommandInitialFlow;
                }
            }

            return base.Compile(context);
        }
    }
}
