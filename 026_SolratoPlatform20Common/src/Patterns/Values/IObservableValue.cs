/*
 * A settable value with Subscribe, which takes a T callback and returns an IDisposable.
 */
using System;

namespace Solrato.Platform20.Common.Patterns.Values
{
    public interface IObservableValue<T> : IValue<T>
    {
        IDisposable Subscribe(Action<T> action);
    }
}
