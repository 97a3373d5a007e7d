using System.Runtime.CompilerServices;
using static System.FormattableString;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// <see cref="IValue{T}"/> that forwards getting to a field, and forwards setting to a field.
	/// </summary>
	public sealed class SettableValue<T> : IValue<T>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="initialValue">The initial value of the field.</param>
		public SettableValue(T initialValue) { Value = initialValue; }

		private T Value { get; set; }

		public T GetValue() => Value;
		/// <summary>
		/// The assignment expression returns the newly stored value, which matches the IValue
		/// contract of returning the value in effect.
		/// </summary>
		public T SetValue(T newValue) => Value = newValue;

		/// <summary>
		/// Formats with the invariant culture so the text does not depend on the thread's culture.
		/// </summary>
		public override string ToString() => Invariant($"{Value}");
	}
}
