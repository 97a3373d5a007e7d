/*
 * Checks a string against a maximum length, an optional non-empty rule and a set of forbidden
 * characters. It returns a StringValidationResult that records the settings and the first problem
 * found. Validate forbids only straight and curly double quotes. ValidateInvalidFileNameCharacters
 * applies file-name rules and also returns the offending text. The static methods build the user
 * message for each problem.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.Validation
{
    public class ValidationString
    {
        /// <summary>
        /// With this constructor, empty or whitespace-only strings are rejected.
        /// </summary>
        public ValidationString(int maxLength)
            : this(false, maxLength)
        {
        }

        public ValidationString(bool allowEmptyString, int maxLength)
        {
            AllowEmptyString = allowEmptyString;
            MaxLength = maxLength;
        }

        public bool AllowEmptyString { get; }

        public int MaxLength { get; }

        public StringValidationResult Validate(string newValue)
        {
            // Null is treated as empty, so it fails as too short unless empty strings are allowed.
            if (newValue == null) { newValue = string.Empty; }

            var isValid = true;
            var stringValidationProblemType = StringValidationProblemType.None;

            // Checks run in order and stop at the first failure: emptiness, then length, then
            // characters. An overlong string with bad characters therefore reports only TooLong.
            // Whitespace counts as empty, so "   " is TooShort.
            if (!AllowEmptyString && string.IsNullOrWhiteSpace(newValue))
            {
                stringValidationProblemType = StringValidationProblemType.TooShort;
                isValid = false;
            }
            else if (newValue.Length > MaxLength)
            {
                stringValidationProblemType = StringValidationProblemType.TooLong;
                isValid = false;
            }
            else if (newValue.Contains("\"") || newValue.Contains("″") || newValue.Contains("”"))
            {
                stringValidationProblemType = StringValidationProblemType.InvalidCharacters;
                isValid = false;
            }

            return new StringValidationResult(isValid, AllowEmptyString, MaxLength, stringValidationProblemType);
        }

        public StringValidationResult ValidateInvalidFileNameCharacters(string newValue)
        {
            if (newValue == null) { newValue = string.Empty; }

            var isValid = true;
            var stringValidationProblemType = StringValidationProblemType.None;
            var invalidCharacters = string.Empty;

            if (!AllowEmptyString && string.IsNullOrWhiteSpace(newValue))
            {
                stringValidationProblemType = StringValidationProblemType.TooShort;
                isValid = false;
            }
            else if (newValue.Length > MaxLength)
            {
                stringValidationProblemType = StringValidationProblemType.TooLong;
                isValid = false;
            }
            else
            {
                // Order of | is important!
                var rx = new Regex(@"(^(PRN|AUX|NUL|CON|COM[0-9]|LPT[0-9]|(\.+)$)(\..*)?$)|(([\x00-\x1f\\?*:""\u200B|/<>\u200C\u200B])+)|(^([\.]+))", RegexOptions.IgnoreCase);
                // The alternatives match three cases: a reserved device name such as CON or LPT1,
                // alone or with an extension, or a name made only of dots; a run of control or
                // path-forbidden characters; and leading dots. IgnoreCase makes "con.txt" match as
                // well.
                var match = rx.Match(newValue);
                if (match.Success)
                {
                    stringValidationProblemType = StringValidationProblemType.InvalidCharacters;
                    // Only the first match is returned, for example ":" from "a:b?c", which is why
                    // ValidationPathAndFileHelper validates again after each removal. For
                    // "con.txt" the whole name is the match.
                    invalidCharacters = match.Value;
                    isValid = false;
                }
            }

            return new StringValidationResult(isValid, AllowEmptyString, MaxLength, stringValidationProblemType, invalidCharacters);
        }

        /// <summary>
        /// Only formats the message; the minimum comes from the caller, not from this instance.
        /// </summary>
        public static string TooShortErrorMessage(int minLength)
        {
            return string.Format(CultureInfo.CurrentCulture, "The name is too short. Minimum number of characters is {0}.", minLength);
        }

        public static string TooLongErrorMessage(int maxLength)
        {
            return string.Format(CultureInfo.CurrentCulture, "The name is too long. Maximum number of characters is {0}.", maxLength);
        }

        public static string ContainsInvalidCharactersErrorMessage()
        {
            return ContainsInvalidCharactersErrorMessage(string.Empty);
        }

        /// <summary>
        /// Appends the offending text when one is given; null or empty gives the generic sentence.
        /// </summary>
        public static string ContainsInvalidCharactersErrorMessage(string invalidCharacters)
        {
            if (!string.IsNullOrEmpty(invalidCharacters))
            {
                return "The name contains invalid characters: " + invalidCharacters;
            }

            return "The name contains invalid characters.";
        }
    }
}
