/*
 * Defines the CINT parameter type: an integer range like INT that also accepts one character from
 * a list. The definition line reads "CINT min max characters", where the range is parsed by the
 * INT base and the character list must be the last token.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    class CIntArgumentDefinition : IntArgumentDefinition
    {
        internal CIntArgumentDefinition() : base(ArgumentTypeIds.CInt, null, null)
        {
        }

        public CIntArgumentDefinition(StringParser parser)
            : base(ArgumentTypeIds.CInt, null, null)
        {
            ParseIntDefinition(parser, "CINT", "#min #max #listOfCharacters");
            // The character list is read after the range, and ParseCharDefinition rejects any
            // token that follows it.
            AllowedCharacters = CharArgumentDefinition.ParseCharDefinition(parser, "CINT", "#min #max #listOfCharacters");
        }

        protected override string GetExpectingValueDescriptionSuffix()
        {
            // Extends the INT range description with the allowed characters for use in error
            // messages.
            return string.Format(CultureInfo.InvariantCulture, "{0}, or one of the following characters: {1}", base.GetExpectingValueDescriptionSuffix(), GetAllowedCharacterList());
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            int value;
            // Integer parsing comes first, so a digit that is also in the character list is
            // treated as a number and must fall within the range. Example with range 1..10 and
            // characters "X": "5" passes, "x" passes as a case-insensitive match, "11" fails as
            // out of range, and "XY" fails as invalid.
            if (!int.TryParse(valueString, out value))
            {
                if (valueString.Length == 1 && AllowedCharacters.IndexOf(valueString, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    return true;
                }
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Invalid value{0}", GetExpectingValueDescriptionSuffix());
                return false;
            }
            // The range check compares the parsed int against the double bounds, which are
            // integral after ParseIntDefinition or after merging.
            if (value < MinValue || value > MaxValue)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Out of range{0}", GetExpectingValueDescriptionSuffix());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prints the bounds and the raw character list in the same order as the definition syntax.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "CINT {0} {1} {2}", MinValue, MaxValue, AllowedCharacters);
        }
    }
}
