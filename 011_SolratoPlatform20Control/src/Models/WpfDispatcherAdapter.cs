/*
 * Runs a function synchronously on the WPF application's dispatcher and returns its result. The
 * dispatcher is taken once from Application.Current at construction, so an application must
 * already exist at that point.
 */
using Solrato.Platform20.Control.AutomationAPI;
using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.Models
{
    internal sealed class WpfDispatcherAdapter : IDispatcher
    {
        public WpfDispatcherAdapter()
        {
            Dispatcher = System.Windows.Application.Current.Dispatcher;
        }

        private Dispatcher Dispatcher { get; }

        public T Invoke<T>(Func<T> action)
        {
            return Dispatcher.Invoke(action);
        }
    }
}
