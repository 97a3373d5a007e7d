using System.Runtime.CompilerServices;
using static System.FormattableString;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// <see cref="IValue{T}"/> that always returns the same constant value.
	/// </summary>
	public sealed class ConstantValue<T> : IValue<T>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConstantValue(T value) { Value = value; }

		private T Value { get; }

		public T GetValue() => Value;
		/// <summary>
		/// Setting has no effect; the constant is returned so callers see that the value did not
		/// change.
		/// </summary>
		public T SetValue(T newValue) => Value;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2225:Operator overloads have named alternates", Justification="This functionality is better implemented by ConstantValue.Create<T>(T)")]
		public static implicit operator ConstantValue<T>(T value) => new ConstantValue<T>(value);

		/// <summary>
		/// Formats with the invariant culture, so numbers look the same on every machine, for
		/// example "1.5 (Constant)".
		/// </summary>
		public override string ToString() => Invariant($"{Value} (Constant)");
	}

	/// <summary>
	/// Static utility methods for creating ConstantValue objects. This is necessary because C# does not have constructor type inference.
	/// </summary>
	public static class ConstantValue
	{
		/// <summary>
		/// Creates a ConstantValue object, inferring the generic type T.
		/// </summary>
		public static ConstantValue<T> Create<T>(T value) => new ConstantValue<T>(value);
	}
}
