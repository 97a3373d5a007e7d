/*
 * Defines the CHAR parameter type, whose value must be exactly one character from a list, and
 * shares the list parsing and list intersection used by the CINT, CPOS and merging code. Character
 * matching ignores case throughout, both when checking a value and when intersecting two lists.
 */
using System;
using System.Globalization;
using System.Text;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    class CharArgumentDefinition : ArgumentDefinitionBase
    {
        /// <summary>
        /// Reads the character list as the next token and requires it to be the last token on the
        /// line; typeName and syntaxMessage are used only to build the error text.
        /// </summary>
        internal static string ParseCharDefinition(StringParser parser, string typeName, string syntaxMessage)
        {
            string characterList;
            if (!parser.TryGetNextToken(out characterList))
            {
                throw new IniFileSyntaxException(string.Format(
                                                     CultureInfo.InvariantCulture,
                                                     "Missing {0} parameter definition field, expected syntax: {0} {1}",
                                                     typeName,
                                                     syntaxMessage));
            }
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Too many parameter definition fields, expected syntax: {0} {1}",
                                  typeName,
                                  syntaxMessage));
            }
            return characterList;
        }

        public CharArgumentDefinition(StringParser parser)

            : base(ArgumentTypeIds.Char)
        {
            AllowedCharacters = ParseCharDefinition(parser, "CHAR", "listOfCharacters");
        }

        internal CharArgumentDefinition()

            : base(ArgumentTypeIds.Char)
        {
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // Length is checked before membership, so an empty string or several characters gives
            // the "Invalid value" message rather than "Unsupported character".
            if (valueString.Length != 1)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Invalid value, expecting one of the following characters: {0}", GetAllowedCharacterList());
                return false;
            }
            if (AllowedCharacters.IndexOf(valueString, StringComparison.OrdinalIgnoreCase) == -1)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Unsupported character, expecting one of the following characters: {0}", GetAllowedCharacterList());
                return false;
            }
            return true;
        }

        internal static string GetCommonCharacters(string p1, string p2)
        {
            // An empty or null list means no restriction, so the other list is returned as is,
            // which may also be empty or null.
            if (string.IsNullOrEmpty(p1))
            {
                return p2;
            }
            if (string.IsNullOrEmpty(p2))
            {
                return p1;
            }

            var result = new StringBuilder();

            // Keeps characters of p1, with p1's case, that match any character of p2 ignoring
            // case. Example: "abc" and "BCD" give "bc". Each match is appended separately, so "a"
            // and "aA" give "aa".
            foreach (var char1 in p1)
            {
                foreach (var char2 in p2)
                {
                    if (Char.ToUpperInvariant(char1) == Char.ToUpperInvariant(char2))
                    {
                        result.Append(char1);
                    }
                }
            }
            return result.ToString();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "CHAR {0}", AllowedCharacters);
        }
    }
}
