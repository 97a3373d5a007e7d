/*
 * Describes an error of a given ErrorType as three texts (short, long and global), each built from
 * a position string when asked for. Fixed strings are wrapped into functions that ignore the
 * position, so every instance holds three functions and the getters simply call them with the
 * position passed in.
 */
using System;

namespace Solrato.Platform20.Common.Positioning
{
    public sealed class ErrorDescription
    {
        public ErrorDescription(ErrorType errorType, string shortError, string longError)
            : this(errorType, shortError, longError, null)
        {
        }

        /// <summary>
        /// Each string is captured in a lambda that ignores its argument, so a null globalError
        /// still gives a non-null function, and GetGlobalError then returns null.
        /// </summary>
        public ErrorDescription(ErrorType errorType, string shortError, string longError, string globalError)
            : this(errorType, _ => shortError, _ => longError, _ => globalError)
        {
        }

        public ErrorDescription(ErrorType errorType, Func<string, string> shortError, Func<string, string> longError, Func<string, string> globalError)
        {
            ErrorType = errorType;
            ShortError = shortError ?? throw new ArgumentNullException(nameof(shortError));
            LongError = longError ?? throw new ArgumentNullException(nameof(longError));
            GlobalError = globalError ?? throw new ArgumentNullException(nameof(globalError));
        }

        public ErrorType ErrorType { get; }

        private Func<string, string> ShortError { get; }
        private Func<string, string> LongError { get; }
        private Func<string, string> GlobalError { get; }

        public string GetShortError(string position) => ShortError(position);
        public string GetLongError(string position) => LongError(position);
        public string GetGlobalError(string position) => GlobalError(position);

        /// <summary>
        /// For explanation "X" and suggestions "a", "b", the result is "X", a blank line, then
        /// "Try" followed by one "•  " bullet line per suggestion.
        /// </summary>
        public static string CreateSuggestionList(string explanation, params string[] suggestions)
        {
            string listItemTag = Environment.NewLine + "•  ";
            string listOfSuggestions = string.Join(listItemTag, suggestions);
            return explanation + Environment.NewLine + Environment.NewLine + "Try" + listItemTag + listOfSuggestions;
        }
    }
}
