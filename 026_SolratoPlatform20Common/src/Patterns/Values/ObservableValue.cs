using System;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// Wraps an <see cref="IValue{T}"/> in a <see cref="IObservableValue{T}"/> interface.
	/// </summary>
	public sealed class ObservableValue<T> : IObservableValue<T>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">The underlying value.</param>
		public ObservableValue(IValue<T> value)
			: this(value, EqualityComparer<T>.Default) { }
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">The underlying value.</param>
		/// <param name="comparer">An equality comparer used to determine if the value has changed.</param>
		public ObservableValue(IValue<T> value, IEqualityComparer<T> comparer)
		{
			Value    = value    ?? throw new ArgumentNullException(nameof(value));
			Comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
		}

		private IValue<T> Value { get; }
		private IEqualityComparer<T> Comparer { get; }

		public T GetValue() => Value.GetValue();
		/// <summary>
		/// Keeps the same contract as ChangeListeningValue, but it notifies any number of
		/// subscribers instead of one fixed callback.
		/// </summary>
		public T SetValue(T newValue)
		{
			var oldValue = Value.GetValue();
			newValue = Value.SetValue(newValue);
			// Subscribers run only when the comparer sees a change, and they receive the value
			// returned by the wrapped SetValue.
			if(!Comparer.Equals(oldValue, newValue)) { ValueChanged?.Invoke(newValue); }
			return newValue;
		}
		private event Action<T> ValueChanged;
		/// <summary>
		/// Disposing the returned object removes the subscription. If the caller drops it without
		/// disposing, the handler stays attached for as long as this value lives.
		/// </summary>
		public IDisposable Subscribe(Action<T> action) => new Subscriber(action, this);

		private sealed class Subscriber : IDisposable
		{
			public Subscriber(Action<T> action, ObservableValue<T> observableValue)
			{
				_action           = action          ?? throw new ArgumentNullException(nameof(action));
				ObservableValue   = observableValue ?? throw new ArgumentNullException(nameof(observableValue));
				// The handler is attached at construction, so it starts receiving changes as soon
				// as Subscribe returns.
				ObservableValue.ValueChanged += action;
			}

			private ObservableValue<T> ObservableValue { get; }
			private volatile Action<T> _action;

			// Must implement idempotent disposal.
			public void Dispose()
			{
				// Swapping in null atomically means only one Dispose call gets the handler back,
				// so it is detached at most once even when two threads dispose at the same time.
				var subscription = Interlocked.Exchange(ref _action, null);
				if (subscription != null)
				{
					ObservableValue.ValueChanged -= subscription;
				}
			}
		}
	}
}
