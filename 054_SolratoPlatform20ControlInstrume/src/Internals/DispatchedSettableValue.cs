/*
 * Wraps another ISettableValue so each SetValue runs on the given Dispatcher's thread.
 * Dispatcher.Invoke is synchronous, so the caller waits until the inner setter returns. A null
 * dispatcher or setter throws at construction.
 */
using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal sealed class DispatchedSettableValue<TValue> : ISettableValue<TValue>
    {
        public DispatchedSettableValue(Dispatcher dispatcher, ISettableValue<TValue> setter)
        {
            Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            Setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        public Dispatcher Dispatcher { get; }

        public ISettableValue<TValue> Setter { get; }

        public void SetValue(TValue value)
        {
            Dispatcher.Invoke(() => Setter.SetValue(value));
        }
    }
}
