/*
 * Sends a notify message two ways. When compiled, the substituted message is stored in the string
 * table and referenced by an Echo NOTIFY line on the AProg control link. When run directly, it
 * goes straight to the run manager instead.
 */
using System.Text;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentNotifyCommand : InstrumentCommand
    {
        public InstrumentNotifyCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null) : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            string arg0 = Arguments[0].Value;
            string compiledNotifyMessage = context.Variables.SubstituteVariables(arg0, true);
            var strCommand = new StringBuilder("Echo ");
            strCommand.Append("-r");
            strCommand.Append(context.AProgControlLink.LinkId);
            strCommand.Append(" ");
            strCommand.Append("NOTIFY");
            strCommand.Append(" ");
            // The Echo line carries the value returned by AddString, not the message text itself.
            var mangledMessage = context.DataProcessor.StringTable.AddString(compiledNotifyMessage);
            strCommand.Append(mangledMessage);
            return strCommand.ToString();
        }

        /// <summary>
        /// Needs at least one argument, as Compile does; nothing is sent to the instrument here.
        /// </summary>
        internal override void Run(RunContext context)
        {
            string arg0 = Arguments[0].Value;
            string compiledNotifyMessage = context.Variables.SubstituteVariables(arg0, true);
            context.RunManager.OnNotified(compiledNotifyMessage);
        }
    }
}
