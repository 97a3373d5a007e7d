using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// This class contains strng validation result
    /// </summary>
    public class StringValidationResult
    {
        #region Constructors

        /// <summary>
        /// Without a list of characters, InvalidCharacters is an empty string, never null.
        /// </summary>
        public StringValidationResult(bool isValid, bool allowEmptyString, int maxLength, StringValidationProblemType validationProblem)
            : this(isValid, allowEmptyString, maxLength, validationProblem, string.Empty)
        {
        }

        public StringValidationResult(bool isValid, bool allowEmptyString, int maxLength, StringValidationProblemType validationProblem, string invalidCharacters)
        {
            IsValid = isValid;
            AllowEmptyString = allowEmptyString;
            // MinLength is 1 when empty strings are rejected and 0 otherwise. It is derived only
            // from allowEmptyString and is never passed in.
            if (!AllowEmptyString)
            {
                MinLength = 1;
            }
            MaxLength = maxLength;
            ValidationProblem = validationProblem;
            InvalidCharacters = invalidCharacters;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Valid string
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Allow empty string
        /// </summary>
        public bool AllowEmptyString { get; }

        /// <summary>
        /// This is the max number of characters allowed in the string
        /// </summary>
        public int MaxLength { get; }

        /// <summary>
        /// This is the min number of characters in the string
        /// </summary>
        public int MinLength { get; }

        /// <summary>
        /// This identifies the type of error with the string
        /// </summary>
        public StringValidationProblemType ValidationProblem { get; }

        /// <summary>
        /// This is the invalid characters present in the string
        /// </summary>
        public string InvalidCharacters { get; }

        #endregion
    }
}
