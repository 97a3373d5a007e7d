using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// Extension methods for IValue.
	/// </summary>
	public static class ValuesExtensions
	{
		/// <summary>
		/// Transforms an <see cref="IValue{T}"/> from one type to another.
		/// </summary>
		public static IValue<TTo> Transform<TFrom, TTo>(this IValue<TFrom> value,
		                                            Func<TFrom, TTo> toTransform, Func<TTo, TFrom> fromTransform)
			=> new TransformValue<TFrom, TTo>(value, toTransform, fromTransform);
		/// <summary>
		/// Invokes a callback when the result of <see cref="IValue{T}.SetValue(T)"/> is not equal to the set value. This is typically used to implement change listener handlers. Equality is determined by the type's default <see cref="IEqualityComparer{T}"/>.
		/// </summary>
		public static IValue<T> WithListener<T>(this IValue<T> value, Action<T> listener)
			=> new ChangeListeningValue<T>(value, listener);
		/// <summary>
		/// Invokes a callback when the result of <see cref="IValue{T}.SetValue(T)"/> is not equal to the set value. This is typically used to implement change listener handlers.
		/// </summary>
		/// <param name="comparer">An equality comparer used to determine if the value has changed.</param>
		public static IValue<T> WithListener<T>(this IValue<T> value, Action<T> listener, IEqualityComparer<T> comparer)
			=> new ChangeListeningValue<T>(value, listener, comparer);
		/// <summary>
		/// Wraps an <see cref="IValue{T}"/> in a <see cref="IObservableValue{T}"/> interface.
		/// Equality is determined by the type's default <see cref="IEqualityComparer{T}"/>.
		/// </summary>
		public static IObservableValue<T> AsObservable<T>(this IValue<T> value)
			=> new ObservableValue<T>(value);
	}
}
