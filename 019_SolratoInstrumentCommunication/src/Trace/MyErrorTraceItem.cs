/*
 * Trace item for error categories. One overload formats its arguments in invariant culture, the
 * other appends an exception's full text, and both return before any formatting when the item is
 * disabled.
 */
using System;
using Solrato.InstrumentCommunication.Internal;
using System.Globalization;

namespace Solrato.InstrumentCommunication.Trace
{
    internal class MyErrorTraceItem : MyTraceItem
    {
        public MyErrorTraceItem(string name) : base(name)
        {
        }

        public void WriteLine(TraceId id, string format, params object[] arguments)
        {
            if (!(IsEnabled))
            {
                return;
            }

            CommitWriteLine((int) id, string.Format(CultureInfo.InvariantCulture, format, arguments));
        }

        public void WriteLine(TraceId id, string message, Exception ex)
        {
            if (!(IsEnabled))
            {
                return;
            }

            CommitWriteLine((int) id, message, ex);
        }
    }
}
