using System;
using System.Collections.Generic;

namespace Solrato.Automation.Api
{
    /// <summary>
    /// A stream of values that listeners can follow until it is closed.
    /// </summary>
    public interface IValueStream<TValue>
    {
        ValueStreamIdentitfier<TValue> Identifier { get; }

        IValueStreamListenerToken AddListener(IValueStreamListener<TValue> listener);

        void RemoveListener(IValueStreamListenerToken listenerToken);
    }

    /// <summary>
    /// The owner's side of a value stream: publishes values and closes the stream.
    /// </summary>
    public interface IValueStreamSource<TValue> : IValueStream<TValue>, IDisposable
    {
        new Identifier Identifier { get; }

        void ProvideValue(TValue value);

        void ProvideValues(IReadOnlyCollection<TValue> values);

        void Close();
    }

    public delegate void ValueStreamClosedHandler<TValue>(IValueStreamSource<TValue> source);

    /// <summary>
    /// Receives the latest values when added, then each published package, and at last one
    /// Concluded call once it gets no more values.
    /// </summary>
    public interface IValueStreamListener<TValue>
    {
        void ListenerAdded(TValue[] latestValues);

        void ValuesReceived(ReadOnlySpan<TValue> values);

        void Concluded(ValueStreamConclusion conclusion);
    }

    /// <summary>
    /// Why a listener gets no more values.
    /// </summary>
    public enum ValueStreamConclusion
    {
        StreamClosed,
        ListenerRemoved,
        ListenerError
    }

    /// <summary>
    /// Handed out by AddListener; removes the listener again.
    /// </summary>
    public interface IValueStreamListenerToken
    {
    }
}
