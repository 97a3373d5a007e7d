/*
 * Pairs a source location with a command line and formats both for traces, e.g. "File: a.cs, Line:
 * 12, Command: 'RUN'".
 */
using System.Globalization;

namespace Solrato.InstrumentCommunication.Trace
{
    internal class DebugOffender
    {
        public DebugOffender(DebugOrigin origin, string commandLine)
        {
            Origin = origin;
            CommandLine = commandLine;
        }

        public DebugOrigin Origin { get; }

        public string CommandLine { get; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, Command: '{1}'", Origin, CommandLine);
        }
    }
}
