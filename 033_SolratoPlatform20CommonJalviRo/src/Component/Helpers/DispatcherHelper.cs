/*
 * Runs the action at once when called on the dispatcher's own thread. Otherwise it queues the
 * action at Normal priority and returns without waiting, so the action may run after the caller
 * has moved on.
 */
using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal static class DispatcherHelper
    {
        public static void InvokeInDispatcherThread(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
                action.Invoke();
            else
                dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
