using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    public class BindingErrorTraceListener : TraceListener
    {
        private readonly Action<Exception> _exceptionHandler;

        public BindingErrorTraceListener(Action<Exception> exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Only TraceEvent reports errors; plain messages are discarded.
        /// </summary>
        public override void Write(string message)
        {
            // Trace error does nothing
        }

        public override void WriteLine(string message)
        {
            // Trace error does nothing
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            if (eventType != TraceEventType.Error && eventType != TraceEventType.Critical)
            {
                return;
            }
            // Handling is deferred to the dispatcher at idle priority, so it never runs inside the
            // binding engine's call. The format string is filled with its args. This requires
            // Application.Current to exist.
            var message = args != null && args.Length > 0 ? string.Format(format, args) : format;
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _exceptionHandler.Invoke(new BindingError(message));
            }, DispatcherPriority.ContextIdle);
        }
    }
}
