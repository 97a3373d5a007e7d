/*
 * Defines the CPOS parameter type: a rack position as handled by POS, or one character from a
 * fixed list. Values of length one are checked against the list and passed through unchanged when
 * compiled, and all other values are handled by the POS base class.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    class CPosArgumentDefinition : PosArgumentDefinition
    {
        public CPosArgumentDefinition(StringParser parser) : 
            base(ArgumentTypeIds.CPos)
        {
            // Get the alternative pos/valid characters
            string allowedCharacters;
            // The definition line must contain exactly one token after "CPOS": the character list.
            // A missing token or any extra token raises a syntax error.
            if (!parser.TryGetNextToken(out allowedCharacters))
            {
                throw new IniFileSyntaxException("Missing CPOS parameter definition field, expected syntax: CPOS listOfCharacters");
            }
            AllowedCharacters = allowedCharacters;
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("Too many parameter definition fields, expected syntax: CPOS listOfCharacters");
            }
        }

        internal CPosArgumentDefinition() : base(ArgumentTypeIds.CPos)
        {
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // Length alone decides the branch: any one-character value must be in the list, even
            // if POS would accept it; longer values never reach the character check.
            if (valueString.Length == 1)
            {
                if (AllowedCharacters.IndexOf(valueString, StringComparison.OrdinalIgnoreCase) == -1)
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Unsupported character, expecting one of the following characters: {0} or a valid rack position", GetAllowedCharacterList());
                    return false;
                }
                return true;
            }

            return base.IsSyntaxOk(valueString, context, ref errorMessage);
        }

        public override string CompileValue(RunContext context, string value)
        {
            // Single characters are kept as written, while positions go through the POS
            // conversion.
            return value.Length == 1 ? value : base.CompileValue(context, value);
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "CPOS {0}", AllowedCharacters);
        }
    }
}
