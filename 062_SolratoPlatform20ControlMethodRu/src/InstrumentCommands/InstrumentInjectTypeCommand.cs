/*
 * Compiles an inject type into a wait line followed by one or more LogEvent 84 lines that carry
 * the compiled first argument as "-pi".
 */
using System.Globalization;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentInjectTypeCommand : InstrumentCommand
    {
        /// <summary>
        /// InjectTypeId tolerates a missing argument, but Compile reads Arguments[0] directly.
        /// </summary>
        internal string InjectTypeId => Arguments.Count > 0 ? Arguments[0].Value : "";

        public InstrumentInjectTypeCommand(string commandName, string mdlLine, InjectTypeCommand definition)
            : base(commandName, mdlLine, definition)
        {
        }

        internal override string Compile(RunContext context)
        {
            var strCommand = new StringBuilder("Wait -cIFC_r 0");
            strCommand.Append('\n');
            var builder = new StringBuilder("LogEvent ");
            builder.Append(84);
            builder.Append(" -pi");
            string injectTypeId = Arguments[0].Compile(context);
            builder.Append(injectTypeId);
            strCommand.Append(builder.ToString());
            // The r option sets how many LogEvent lines are written in total. Example: r=3 gives
            // the first line plus two copies. Values of 0 or 1, text that does not parse, or no r
            // option all give a single line.
            if (Options.TryGet('r', out Option timesOption) && int.TryParse(timesOption.GetCompileValue(context), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int n))
            {
                string strLine = "\n";
                strLine += builder.ToString();
                for (int i = 1; i < n; i++)
                {
                    strCommand.Append(strLine);
                }
            }

            return strCommand.ToString();
        }

    }
}
