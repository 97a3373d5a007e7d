// ReSharper disable CheckNamespace

namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// None is the first value, so a new variable means no problem.
	/// </summary>
	public enum StringValidationProblemType
	{
		/// <summary>
		/// Means the string passed every check.
		/// </summary>
		None,

		/// <summary>
		/// The string is too short.
		/// </summary>
		TooShort,

		/// <summary>
		/// The string is too long.
		/// </summary>
		TooLong,

		/// <summary>
		/// The string contains invalid characters.
		/// </summary>
		InvalidCharacters,

		/// <summary>
		/// The string is invalid.
		/// </summary>
		InvalidString,

		/// <summary>
		/// The string can't be used as it's identical to another string.
		/// </summary>
		AlreadyExists,

		/// <summary>
		/// Problems that the validating view models word themselves.
		/// </summary>
		Custom,
		Formula,
		Incomplete,
		DoesNotMatchOtherValue,

		/// <summary>
		/// Other names callers use for the problems above.
		/// </summary>
		ContainsInvalidCharacters = InvalidCharacters,
		ContailsInvalidCharacters = InvalidCharacters,
		InvalidFileNameCharacters = InvalidCharacters,
		InvalidCharacterSet = InvalidCharacters,
		CaptionAlreadyExists = AlreadyExists,
		NotUnique = AlreadyExists,
		Invalid = InvalidString,
		InvalidFormula = Formula,
		ContentCanNotContainMoreCharacters = TooLong
	}
}
