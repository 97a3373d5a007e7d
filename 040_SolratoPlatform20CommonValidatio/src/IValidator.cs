using System.Collections.Generic;

namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Interface to a component that can be used to validate a type of value. 
	/// <para>
	/// Validators are intended for validating individual properties, such
	/// as data entered into a grid control cell. For this reason they are not intended
	/// to be thread safe. <see cref="IRevalidator"/> here defines useful methods for interactions with 
	/// client code and is intended to be used as well.
	/// </para>
	/// </summary>
	public interface IValidator
	{
		/// <summary>
		/// Validate some property.
		/// </summary>
		/// <returns>An enumerable of descriptions of the errors encountered (if any).</returns>
		IEnumerable<ValidationError> Validate();
	}

	/// <summary>
	/// Interface to a component that can be used to validate a type of value. 
	/// <para>
	/// Validators are intended for validating individual properties, such
	/// as data entered into a grid control cell. For this reason they are not intended
	/// to be thread safe. <see cref="IRevalidator"/> here defines useful methods for interactions with 
	/// client code and is intended to be used as well.
	/// </para>
	/// </summary>
	/// <typeparam name="TValue">
	/// The type of the value that will be validated by the instance.
	/// </typeparam>
	public interface IValidator<TValue>
	{
		/// <summary>
		/// Validate some property.
		/// </summary>
		/// <param name="value">The property to validate.</param>
		/// <returns>An enumerable of descriptions of the errors encountered (if any).</returns>
		IEnumerable<ValidationError> Validate(TValue value);
	}

	/// <summary>
	///		A validator that operates on two values.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first argument.</typeparam>
	/// <typeparam name="TValue2">The type of the second argument.</typeparam>
	public interface IValidator<TValue1, TValue2>
	{
		/// <summary>
		///		Validate the values.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		/// <returns>An IEnumerable of ValidationErrors.</returns>
		IEnumerable<ValidationError> Validate(TValue1 value1, TValue2 value2);
	}

	/// <summary>
	///		A validator that operates on three values.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first argument.</typeparam>
	/// <typeparam name="TValue2">The type of the second argument.</typeparam>
	public interface IValidator<TValue1, TValue2, TValue3>
	{
		/// <summary>
		///		Validate the values.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		/// <returns>An IEnumerable of ValidationErrors.</returns>
		IEnumerable<ValidationError> Validate(TValue1 value1, TValue2 value2, TValue3 value3);
	}

	/// <summary>
	///		A validator that operates on four values.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first argument.</typeparam>
	/// <typeparam name="TValue2">The type of the second argument.</typeparam>
	public interface IValidator<TValue1, TValue2, TValue3, TValue4>
	{
		/// <summary>
		///		Validate the values.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		/// <returns>An IEnumerable of ValidationErrors.</returns>
		IEnumerable<ValidationError> Validate(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4);
	}

	/// <summary>
	///		A validator that operates on five values.
	/// </summary>
	/// <typeparam name="TValue1">The type of the first argument.</typeparam>
	/// <typeparam name="TValue2">The type of the second argument.</typeparam>
	public interface IValidator<TValue1, TValue2, TValue3, TValue4, TValue5>
	{
		/// <summary>
		///		Validate the values.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		/// <returns>An IEnumerable of ValidationErrors.</returns>
		IEnumerable<ValidationError> Validate(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5);
	}
}
