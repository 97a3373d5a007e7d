/*
 * Lets catchers hand off running callbacks and completing task sources to the invoker instead of
 * doing either inline.
 */
using System;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentCommunication.Catchers
{
    internal interface IActionInvoker
    {
        void InvokeAction<T>(Action<T> callback, T argument);
        void SetAsyncResult<T>(System.Threading.Tasks.TaskCompletionSource<T> completionSource, T result);
    }
}
