/*
 * Adapts a value of one type to another by converting in both directions. Reads apply ToTransform
 * to the wrapped value. Writes convert with FromTransform, store the result, then convert the
 * stored result back.
 */
using System;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// Transforms an <see cref="IValue{T}"/> from one type to another.
	/// </summary>
	public sealed class TransformValue<TFrom, TTo> : IValue<TTo>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformValue(IValue<TFrom> value, Func<TFrom, TTo> toTransform, Func<TTo, TFrom> fromTransform)
		{
			Value         = value         ?? throw new ArgumentNullException(nameof(value));
			ToTransform   = toTransform   ?? throw new ArgumentNullException(nameof(toTransform));
			FromTransform = fromTransform ?? throw new ArgumentNullException(nameof(fromTransform));
		}

		private IValue<TFrom> Value { get; }
		private Func<TFrom, TTo> ToTransform { get; }
		private Func<TTo, TFrom> FromTransform { get; }

		public TTo GetValue() => ToTransform(Value.GetValue());
		/// <summary>
		/// Returns what the wrapped value actually kept, converted back. For example, with i =&gt;
		/// i.ToString() and int.Parse, setting "07" stores 7 and returns "7".
		/// </summary>
		public TTo SetValue(TTo newValue) => ToTransform(Value.SetValue(FromTransform(newValue)));
	}
}
