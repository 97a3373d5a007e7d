/*
 * Compiles a command-name line into a wait line followed by a LogEvent 124 line. When show is set,
 * the first argument is appended as a quoted "-px" parameter after being made safe by MangleName.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.Commands;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentCommandNameCommand : InstrumentCommand
    {
        private readonly bool _show;

        private static readonly Regex BadCharRegex = new Regex(
            @"[^\w\d_ \-]",
            RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Removes one pair of surrounding double quotes, replaces every character other than word
        /// characters, digits, underscore, space and hyphen with "?", and then turns underscores
        /// into spaces. Example: "\"a_b.c\"" becomes "a b?c".
        /// </summary>
        private string MangleName(string name)
        {
            if (name.StartsWith("\"", StringComparison.OrdinalIgnoreCase) && name.EndsWith("\"", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(1, name.Length - 2);
            }

            name = BadCharRegex.Replace(name, "?");
            return name.Replace('_', ' ');
        }

        internal InstrumentCommandNameCommand(
            string commandName,
            string mdlLine,
            CommandNameCommand definition,
            bool show)
            : base(commandName, mdlLine, definition)
        {
            _show = show;
        }

        internal override string Compile(RunContext context)
        {
            var builder = new StringBuilder("Wait -cIFC_r 0");
            builder.Append('\n');
            builder.Append("LogEvent ");
            builder.Append(124);
            if (_show)
            {
                builder.Append(" \"-px");
                // With show set, the command needs at least one argument, since Arguments[0] is
                // read directly.
                string val = Arguments[0].Compile(context);
                builder.Append(MangleName(val));
                builder.Append("\"");
            }

            return builder.ToString();
        }
    }
}
