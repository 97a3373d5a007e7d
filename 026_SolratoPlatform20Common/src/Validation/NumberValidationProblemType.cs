// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Kinds of problem with a number typed by the user, so the input can show a fitting message.
	/// </summary>
	public enum NumberValidationProblemType
	{
		/// <summary>
		/// Default means no problem found.
		/// </summary>
		Default,

		/// <summary>
		/// No value is entered by the user in the input box.
		/// </summary>
		NoValueEntered,

		/// <summary>
		/// For example: entering an space character/c, or .A7
		/// </summary>
		WrongFormat,

		/// <summary>
		/// The value is too low.
		/// </summary>
		ValueTooLow,

		/// <summary>
		/// The value is too high.
		/// </summary>
		ValueTooHigh,

		/// <summary>
		/// The value is too low, but the only check done is the check against the low limit.
		/// </summary>
		ValueTooLowOnlyLowValueCheck,

		/// <summary>
		/// Other names callers use for the problems above; a value out of range gets the message of a
		/// missing value, which states the range.
		/// </summary>
		None = Default,
		FormatError = WrongFormat,
		SizeTooBig = ValueTooHigh,
		SizeTooLow = ValueTooLow,
		OutOfRange = NoValueEntered,
		ValueTooLargeOrSmallForCurrentRepresentation = NoValueEntered,
		YcoordinateGreaterThanZcoordinate = ValueTooHigh,
		YcoordinateLesserThanZcoordinate = ValueTooLow
	}
}
