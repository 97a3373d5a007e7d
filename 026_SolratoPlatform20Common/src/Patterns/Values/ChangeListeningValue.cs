using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// Forwards calls to another value, notifying a callback when the value changes.
	/// </summary>
	public sealed class ChangeListeningValue<T> : IValue<T>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">The value to forward calls to.</param>
		/// <param name="onValueChange">A callback to invoke when the value changes.</param>
		public ChangeListeningValue(IValue<T> value, Action<T> onValueChange)
			: this(value, onValueChange, EqualityComparer<T>.Default) { }
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">The value to forward calls to.</param>
		/// <param name="onValueChange">A callback to invoke when the value changes.</param>
		/// <param name="comparer">An equality comparer used to determine if the value has changed.</param>
		public ChangeListeningValue(IValue<T> value, Action<T> onValueChange, IEqualityComparer<T> comparer)
		{
			Value         = value         ?? throw new ArgumentNullException(nameof(value));
			OnValueChange = onValueChange ?? throw new ArgumentNullException(nameof(onValueChange));
			Comparer      = comparer      ?? throw new ArgumentNullException(nameof(comparer));
		}

		private IValue<T> Value { get; }
		private Action<T> OnValueChange { get; }
		private IEqualityComparer<T> Comparer { get; }

		/// <summary>
		/// Reads go straight to the wrapped value; only SetValue can trigger the callback.
		/// </summary>
		public T GetValue() => Value.GetValue();
		public T SetValue(T newValue)
		{
			// The old value is read before the set so the comparison sees the state from before
			// this call.
			var oldValue = Value.GetValue();
			// The wrapped value may return something other than what was passed in, and the
			// callback and the caller both get that returned value.
			newValue = Value.SetValue(newValue);
			// The callback runs only when the stored value actually differs under the comparer, so
			// setting the same value twice raises it once.
			if(!Comparer.Equals(oldValue, newValue)) { OnValueChange(newValue); }
			return newValue;
		}
	}
}
