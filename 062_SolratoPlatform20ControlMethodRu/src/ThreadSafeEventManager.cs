/*
 * Delivers events to their subscribers on WPF dispatchers. Each handler runs on the dispatcher
 * that owns its target when the target is a DispatcherObject, and otherwise on the dispatcher
 * captured when the manager was constructed. BeginInvoke queues each handler and returns at once,
 * while Invoke waits until each handler has run. Both paths go through AsyncInvoker, which catches
 * a handler's exception and hands it to OnUnhandledException. That method unwraps it and raises
 * UnhandledException, or logs it when no one has subscribed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Threading;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// For use with the Evoke Method Execution Engine. Serves as the event manager passed on 
    /// to the MethodExecutionEngine (MEE) for synchronizing thread safe access. All events are sent in the context of the 
    /// current Method Set UI dispatcher.
    /// IMEEEventDispatcherHandler implementation.
    /// </summary>
    class ThreadSafeEventManager : IEventDispatcher
    {
        readonly ILogger _logger = LogManager.Instance.GetLogger(typeof(ThreadSafeEventManager));

        delegate void AsyncInvokerDelegate(Delegate d, object[] parameters);

        AsyncInvokerDelegate _theAsyncInvoker;
        private Dispatcher _defaultDispatcher;

        public event UnhandledExceptionEventHandler UnhandledException;

        public ThreadSafeEventManager()
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so the manager must be
            // constructed on the thread that should receive handlers whose targets are not
            // dispatcher objects.
            _defaultDispatcher = Dispatcher.CurrentDispatcher;
            // One cached delegate is reused for every dispatched call.
            _theAsyncInvoker = new AsyncInvokerDelegate(AsyncInvoker);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AsyncInvoker(Delegate d, object[] parameters)
        {
            try
            {
                // DynamicInvoke wraps a handler's exception in a TargetInvocationException, which
                // OnUnhandledException unwraps before reporting it.
                d.DynamicInvoke(parameters);
            }
            catch (Exception e)
            {
                OnUnhandledException(e);
            }

        }
        #region IEventDispatcherHandler implementation

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void BeginInvoke(MulticastDelegate theEvent, object sender, System.EventArgs e)
        {
            try
            {
                object[] parms = { sender, e };

                // Each handler in the invocation list is dispatched separately. This lets it run
                // on its own target's dispatcher, and a throwing handler does not stop the ones
                // after it.
                Delegate[] theDelegates = theEvent.GetInvocationList();
                foreach (Delegate d in theDelegates)
                {
                    Dispatcher dispatcher = _defaultDispatcher;

                    if (d.Target is DispatcherObject obj)
                    {
                        dispatcher = obj.Dispatcher;
                    }

                    // The dispatcher takes d as the first argument and the array holding parms as
                    // the rest, so AsyncInvoker receives (d, parms).
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, _theAsyncInvoker, d, new object[] { parms });
                }
            }
            catch (Exception ex)
            {
                OnUnhandledException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Invoke(MulticastDelegate theEvent, object sender, System.EventArgs e)
        {
            try
            {
                object[] parms = { sender, e };

                Delegate[] theDelegates = theEvent.GetInvocationList();
                foreach (Delegate d in theDelegates)
                {
                    Dispatcher dispatcher = _defaultDispatcher;

                    if (d.Target is DispatcherObject obj)
                    {
                        dispatcher = obj.Dispatcher;
                    }

                    // Invoke blocks until the handler has run. Its exceptions are caught in
                    // AsyncInvoker and do not reach this catch.
                    dispatcher.Invoke(_theAsyncInvoker, new object[] { d, parms });
                }
            }
            catch (Exception ex)
            {
                OnUnhandledException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnUnhandledException(Exception ex)
        {
            try
            {
                var tie = ex as TargetInvocationException;

                if (tie != null)
                {
                    ex = tie.InnerException;
                }
                // The handler is copied to a local so the null check and the call see the same
                // value.
                var exHandle = UnhandledException;
                if (exHandle != null)
                {
                    exHandle(this, new UnhandledExceptionEventArgs(ex, false));
                }
                else
                {
                    _logger.Error($"Unhandled exception from receiving event is not handled: {ex}");
                }
            }
            catch (Exception e)
            {
                // If a subscriber of UnhandledException throws, both the original exception and
                // the new one are logged.
                _logger.Error($"Unhandled exception from receiving event is not handled: {ex}");
                _logger.Fatal($"Exception while processing exception: {e}");
            }
        }

        #endregion
    }
}
