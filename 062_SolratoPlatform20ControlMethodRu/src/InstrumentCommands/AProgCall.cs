using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// *APROGCALL command.
    /// </summary>
    internal class AProgCall:ProgCallBase
    {

        /// <summary>
        /// The command block type that this call should be placed within.
        /// </summary>
        public override CommandBlockTypes CommandBlockType
        {
            get { return CommandBlockTypes.AProg; }
        }

      
        /// <summary>
        /// Initializes a new instance of the <see cref="AProgCall"/> class.
        /// </summary>
        /// <param name="callAProg">The *PROG or *APROG command. Do not confuse with the calling instrument command.</param>
        /// <param name="commandName">Name of the command. Note that it may differ from the calling instrument command.</param>
        /// <param name="mdlLine">The MDL line that will produce this instrument call.</param>
        /// <param name="context">The prerun context used to look up the runtime and buffer formulas.</param>
        public AProgCall(AProg callAProg, string commandName, string mdlLine, PrerunContext context):
            base(callAProg, commandName, mdlLine)
        {
            CommandFormulas formulas;
            // Uses the "AProg" formula when one is defined. Otherwise the formulas from the base
            // constructor are kept.
            if (context.CommandManager.TryGetRuntimeAndBufferFormula("AProg", out formulas))
            {
                this.RuntimeAndBufferConsumptionFormulas = formulas;
            }
        }
    }
}
