namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;
    using System.Globalization;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides for parsing of strings with convenient functions.
    /// </summary>
    internal sealed class StringParser
    {
        public StringParser(IExceptionFactory exceptionFactory)
        {
            // Every parse failure is turned into an exception by this factory, so messages carry
            // the owner's source and line.
            ExceptionFactory = exceptionFactory ?? throw new ArgumentNullException(nameof(exceptionFactory));
        }

        private IExceptionFactory ExceptionFactory { get; }

        /// <summary>
        /// Parses a string into an integer. Throws if the integer is invalid.
        /// </summary>
        /// <param name="str">The string that may contain an integer</param>
        /// <param name="errorMessage">The error message if the parsing fails</param>
        /// <returns>Converted integer</returns>
        public int ParseIntOrThrow(string str, string errorMessage)
        {
            // Accepts an optional sign and surrounding whitespace under invariant culture;
            // overflow fails like bad text and throws.
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : throw ExceptionFactory.CreateException(errorMessage);
        }

        /// <summary>
        /// Splits a string into a number of parts. Throws if there are not the exact number of expected parts.
        /// </summary>
        /// <param name="str">The string to split</param>
        /// <param name="splitters">The allowed characters which stops the string</param>
        /// <param name="expectedSplits">The expected number of splits</param>
        /// <param name="errorMessage">The error message if it was not possible to split with exactly the expected number of items</param>
        /// <returns>Split set of strings</returns>
        [NotNull, Pure]
        public string[] SplitStringOrThrow(string str, string splitters, int expectedSplits, string errorMessage)
        {
            // Empty entries are dropped, so repeated separators such as "a  b" still give two
            // parts.
            string[] splits = str.Split(splitters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length != expectedSplits)
            {
                throw ExceptionFactory.CreateException(errorMessage);
            }

            return splits;
        }
        
        /// <summary>
        /// Returns a value indicating whether the specified string represents an integer.
        /// </summary>
        /// <param name="str">The string that may contain an integer</param>
        /// <returns><c>true</c> if the string is an integer; otherwise <c>false</c></returns>
        public bool IsInteger(string str)
        {
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Gets a single character from a string of form "a" or "A", or throws if the input length is not equal to 1.
        /// </summary>
        /// <param name="str">The string that may contain a character</param>
        /// <param name="errorMessage">The error message if the length is not equal to 1</param>
        /// <returns>First character from the single-character input string</returns>
        public char GetCharOrThrow(string str, string errorMessage)
        {
            // An empty or longer string throws; a null string throws NullReferenceException
            // instead.
            return str.Length == 1 ? str[0] : throw ExceptionFactory.CreateException(errorMessage);
        }
    }
}
