/*
 * Wraps an automatic wash procedure as an instrument command. CreateWashProcedure builds one whose
 * trace text is "  AUTO " plus the given name and attaches runtime and buffer formulas registered
 * under that same name. Running the command hands the stored procedure id to the run context.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// Class that implements Automatic Wash command.
    /// </summary>
    internal class InstrumentAutoWashCommand : InstrumentCommand
    {
        #region fields

        private readonly WashProcedureId _washProcedureId;

        #endregion
        #region Static methods
        
        public static InstrumentAutoWashCommand CreateWashProcedure(WashProcedureId washProcedureId, string formulaAndCommandName, PrerunContext context)
        {
            InstrumentAutoWashCommand instrumentAutoWashCommand = new InstrumentAutoWashCommand(formulaAndCommandName, "  AUTO " + formulaAndCommandName, washProcedureId);
            CommandFormulas formulas;
            // When no formulas are registered under the name, the command keeps whatever formulas
            // its base provides.
            if(context.CommandManager.TryGetRuntimeAndBufferFormula(formulaAndCommandName, out formulas))
            {
                instrumentAutoWashCommand.RuntimeAndBufferConsumptionFormulas = formulas;
            }
            return instrumentAutoWashCommand;
        }

        #endregion
        #region Methods

        private InstrumentAutoWashCommand(string commandName, string mdlLine, WashProcedureId washProcedureId)
            : base(commandName, mdlLine)
        {
            _washProcedureId = washProcedureId;
        }

        internal override void OnRun(RunContext context, out ExitCode exitCode)
        {
            // exitCode is set to NoError before the procedure is started through the run context.
            exitCode = ExitCode.NoError;
            context.RunAutomaticWashProcedure(_washProcedureId);
        }

        #endregion
    }
}
