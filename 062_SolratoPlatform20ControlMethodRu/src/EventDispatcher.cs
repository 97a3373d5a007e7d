using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Common.Logging;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// This class allows to invoke/beginInvoke an event;
    /// that is, execute the event handler on the thread
    /// associated with the dispatcher. Before doing so,
    /// unhandled exceptions are caught and dealt with;
    /// they will raise a local event that the client 
    /// can handle. The client should hook up to
    /// its event dispatcher in the Factory, after 
    /// associating a window's dispatcher with it.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        // capture the exception and raise UnhandledException (Exception unhandledException)

        private delegate void ExceptionCatcherDelegate(MulticastDelegate theEvent, Object sender, System.EventArgs e);

        /// <summary>
        /// Raised on whichever thread caught the error; when nobody subscribes, the error is only
        /// logged.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException;
        private Dispatcher _dispatcher;
        private readonly ILogger _logger;


        public EventDispatcher(Dispatcher dispatcher)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Invoke a client event if it exists; catch all exceptions
        /// and if any exist, raise a local event. We catch all the 
        /// exceptions because any exception is thrown in a different 
        /// thread than where the call was made, or in the GUI dispatch 
        /// thread in the case of a GUI-driven event invoked through 
        /// an event dispatcher.  In either case, the error is hard
        /// for the protocol to handle because its code may
        /// have terminated by the time the exception surfaces, and
        /// because the exception is also being swallowed.
        /// </summary>
        /// <param name="theEvent">Event to be raised and invoked.</param>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Additional data for the event</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExceptionCatcher(MulticastDelegate theEvent, Object sender, System.EventArgs e)
        {
            try
            {
                // DynamicInvoke wraps exceptions thrown by handlers in TargetInvocationException,
                // which OnUnhandledException unwraps.
                theEvent.DynamicInvoke(new object[] { sender, e });
            }
            catch (Exception exceptionOccurred)   // it's possible this happens when the delegates become invalid
            {
                OnUnhandledException(exceptionOccurred);
            }
        }

        /// <summary>
        /// Invoke an event in the event dispatcher's context.
        /// Exceptions are caught and processed.
        /// </summary>
        /// <param name="theEvent">invoked event</param>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Invoke(MulticastDelegate theEvent, Object sender, System.EventArgs e)
        {
            try
            {
                // Runs synchronously on the dispatcher's thread; handler exceptions are caught
                // inside ExceptionCatcher, so this catch only sees errors from the dispatch
                // itself.
                _dispatcher.Invoke(() => ExceptionCatcher(theEvent, sender, e));
            }
            catch (Exception exceptionOccurred)
            {
                OnUnhandledException(exceptionOccurred);
            }
        }

        /// <summary>
        /// Invoke an event in the event dispatcher's context asynchronously.
        /// Exceptions are caught and processed.
        /// </summary>
        /// <param name="theEvent">invoked event</param>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void BeginInvoke(MulticastDelegate theEvent, Object sender, System.EventArgs e)
        {
            try
            {
                var invoker = new ExceptionCatcherDelegate(ExceptionCatcher);
                // Queued without waiting, so handler exceptions surface later on the dispatcher
                // thread, inside ExceptionCatcher, not here.
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, invoker, theEvent, sender, e);
            }
            catch (Exception exceptionOccurred)
            {
                OnUnhandledException(exceptionOccurred);
            }
        }

        /// <summary>
        /// Call subscribers of the UnhandledException event if any;
        /// if none exist, log the error.
        /// </summary>
        /// <param name="ex">Exception received by the client.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnUnhandledException(Exception ex)
        {
            try
            {
                Exception exception = ex;
                var exceptionInvocation = ex as System.Reflection.TargetInvocationException;
                // check if exception was thrown from invoked method with reflection (inner exception is actual exception)
                if (exceptionInvocation != null)
                {
                    // Reports the handler's own exception instead of the reflection wrapper.
                    exception = exceptionInvocation.InnerException;
                }
                // Copied to a local so a subscriber that unsubscribes between the null check and
                // the call cannot cause a null call.
                UnhandledExceptionEventHandler localEvent = UnhandledException;
                if (localEvent != null)
                {
                    localEvent(this, new UnhandledExceptionEventArgs(exception, false));
                }
                else
                {
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unhandled exception from receiving event is not handled: {0}", exception));
                }
            }
            catch (Exception unexpectedException)
            {
                // A failing subscriber must not throw out of an error path, so both the original
                // and the new exception are logged.
                _logger.Error(string.Format(CultureInfo.InvariantCulture, "Unhandled exception from receiving event is not handled: {0}", ex));
                _logger.Fatal(string.Format(CultureInfo.InvariantCulture, "Exception while processing exception: {0}", unexpectedException));
            }
        }
    }
}
