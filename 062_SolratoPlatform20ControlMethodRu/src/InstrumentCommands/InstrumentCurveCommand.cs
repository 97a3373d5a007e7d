/*
 * Compiles curve commands inside AProg blocks. It starts from the base compile, binds the text to
 * the curve link, makes sure " -s" is present, adds a '!' or '+' prefix depending on whether the
 * block contains RPoints, and ends with a -pC option carrying the curve index and definition name.
 * Run does nothing, so these commands reach the instrument only as compiled text.
 */
using System;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentCurveCommand : InstrumentCommand
    {
        public int CurveCommandIndex { get; set; }

        internal InstrumentCurveCommand(string commandName, string mdlLine, CommandDefinitionBase definition = null)
            : base(commandName, mdlLine, definition)
        {
        }

        protected string CompileInstrumentCurveCommandWithoutDecorations(RunContext context)
        {
            string commandLine = base.Compile(context);
            // A $(CLIENTID) placeholder, matched case-insensitively, is replaced by the curve link
            // id. Without the placeholder, " -r<id>" is appended instead.
            if (commandLine.IndexOf("$(CLIENTID)", StringComparison.OrdinalIgnoreCase) != -1)
            {
                commandLine = Common.CaseInsensitiveStringReplace(commandLine, "$(CLIENTID)", context.CurveLink.LinkId);
            }
            else
            {
                commandLine = commandLine + " -r" + context.CurveLink.LinkId;
            }

            return commandLine;
        }

        /// <summary>
        /// Example: CurveCommandIndex 2 and definition name X give " -pC2,X".
        /// </summary>
        protected string GetCompiledCurveBeginPacketPacketOption()
        {
            var builder = new StringBuilder(" -pC");
            builder.Append(CurveCommandIndex);
            builder.Append(",");
            builder.Append(Definition.Name);
            return builder.ToString();
        }

        internal override string Compile(RunContext context)
        {
            string commandLine = CompileInstrumentCurveCommandWithoutDecorations(context);

            // The check is case-insensitive and looks anywhere in the line, so an existing " -S"
            // or " -s" text inside an argument also counts and stops the flag from being added.
            if (commandLine.IndexOf(" -s", StringComparison.OrdinalIgnoreCase) == -1)
            {
                commandLine += " -s";
            }

            // The current command block must be an AProg; any other block type makes this cast
            // throw.
            AProg aprog = (AProg)context.CurrentCommandBlock;
            var builder = new StringBuilder();
            if (aprog.ContainsRPoints)
            {
                builder.Append('!');
            }
            else
            {
                builder.Append('+');
            }

            builder.Append(commandLine);
            builder.Append(GetCompiledCurveBeginPacketPacketOption());

            return builder.ToString();
        }

        internal override void Run(RunContext context)
        {
        }
    }
}
