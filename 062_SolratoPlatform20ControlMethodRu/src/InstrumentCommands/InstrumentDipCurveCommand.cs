/*
 * Compiles a dip curve command with the curve begin option placed at the end of its first line.
 * Unlike the base curve compile, it adds no '!' or '+' prefix and no " -s".
 */
using System.Text;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentDipCurveCommand : InstrumentCurveCommand
    {
        public InstrumentDipCurveCommand(
            string commandName,
            string mdlLine,
            CommandDefinitionBase definition = null)
            : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            string curveCommand = CompileInstrumentCurveCommandWithoutDecorations(context);
            string curveBegin = GetCompiledCurveBeginPacketPacketOption();
            // The text is split once at the first new-line-in-code separator. The remainder is
            // joined back with '\n', so a multi-line command keeps the -pC option on its first
            // line.
            string[] compiledCols = curveCommand.Split(Common.NewLineInCodeArray, 2);
            var builder = new StringBuilder(compiledCols[0]);
            builder.Append(curveBegin);

            if (compiledCols.Length > 1)
            {
                builder.Append('\n');
                builder.Append(compiledCols[1]);
            }

            return builder.ToString();
        }
    }
}
