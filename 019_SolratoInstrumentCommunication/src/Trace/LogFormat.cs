/*
 * Builds one trace line from optional parts in a fixed order: time elapsed since this object was
 * created, trace item name, numeric id, then the message, each part followed by a space. With all
 * parts on, a line reads like "0:00:01.5 Errors 3 text".
 */
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Solrato.InstrumentCommunication.Trace
{
    public class LogFormat
    {
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        // everything is optional...
        public bool IncludeName { get; set; }

        public bool IncludeId { get; set; }

        public bool IncludeStopwatch { get; set; }

        public string Format(string name, int id, string message)
        {
            // assumes LF is fine;
            var s = new StringBuilder();
            if (IncludeStopwatch)
            {
                s.Append(_stopwatch.Elapsed.ToString("g", CultureInfo.InvariantCulture));
                s.Append(' ');
            }

            if (IncludeName)
            {
                s.Append(name ?? "<null>");
                s.Append(' ');
            }

            if (IncludeId)
            {
                // The id string contains only digits and a minus sign, with no braces, so
                // AppendFormat copies it unchanged.
                s.AppendFormat(id.ToString(NumberFormatInfo.InvariantInfo));
                s.Append(' ');
            }

            s.Append(message);
            return s.ToString();
        }
    }
}
