/*
 * Defines an argument restricted to a fixed list of words, matched case-insensitively. The list
 * comes from the tokens of a "SEQ value [...]" definition, from a definition string, or from
 * code-supplied strings that are trimmed and must be single words. TryInherit narrows a list
 * against another definition. When no entry matches, IsSyntaxOk builds an "expecting ... or ..."
 * message from the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class SeqArgumentDefinition : ArgumentDefinitionBase
    {
        private readonly List<string> _validValues = new List<string>();

        public IReadOnlyList<string> ValidValues => _validValues;

        public SeqArgumentDefinition(StringParser parser) : this()
        {
            string token;

            // Every remaining token becomes a valid value, and duplicates are kept as given.
            while (parser.TryGetNextToken(out token))
            {
                _validValues.Add(token);
            }
            if (_validValues.Count == 0)
            {
                throw new IniFileSyntaxException("Missing list of valid values, expected syntax: SEQ value [...]");
            }
        }

        /// <summary>
        /// Every token of the string becomes a valid value, as in the parser form.
        /// </summary>
        public SeqArgumentDefinition(string definition) : this(new StringParser(definition))
        {
        }

        internal SeqArgumentDefinition() : base(ArgumentTypeIds.Seq)
        {
        }

        public SeqArgumentDefinition(IEnumerable<string> valueStrings) : this()
        {
            foreach (var value in valueStrings)
            {
                // Null and blank entries are skipped rather than rejected; only an all-blank input
                // throws.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    string trimmedValue = value.Trim();
                    // Only inner white space can remain after Trim, so " A B " fails while " AB "
                    // becomes "AB".
                    if (trimmedValue.IndexOfAny(Common.WhiteSpaceArray) != -1)
                    {
                        throw new ArgumentException("Values my not contain white space");
                    }
                    _validValues.Add(trimmedValue);
                }
            }
            if (_validValues.Count == 0)
            {
                throw new ArgumentException("Missing valid values");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        internal bool TryInherit(ArgumentDefinitionBase first, ArgumentDefinitionBase second)
        {
            SeqArgumentDefinition baseDefinition;
            SeqArgumentDefinition inheritedFromDefinition = null;
            ArgumentDefinitionBase argumentBase = null;

            if (first.GetType() == typeof(SeqArgumentDefinition))
            {
                baseDefinition = (SeqArgumentDefinition)first;
                if (second.GetType() == typeof(SeqArgumentDefinition))
                {
                    inheritedFromDefinition = (SeqArgumentDefinition)second;
                }
                else
                {
                    argumentBase = second;
                }
            }
            else if (second.GetType() == typeof(SeqArgumentDefinition))
            {
                argumentBase = first;
                baseDefinition = (SeqArgumentDefinition)second;
            }
            else
            {
                return false;
            }
            foreach (string value in baseDefinition._validValues)
            {
                // Two lists are intersected case-insensitively, keeping the base's spelling and
                // order: {On, Off, Auto} with {off, ON} gives {On, Off}.
                if (inheritedFromDefinition != null)
                {
                    foreach (string validValue in inheritedFromDefinition._validValues)
                    {
                        if (value.Equals(validValue, StringComparison.OrdinalIgnoreCase))
                        {
                            _validValues.Add(value);
                            break;
                        }
                    }
                }
                else if ((value.Length >= argumentBase.MinLength) && (value.Length <= argumentBase.MaxLength))
                {
                    _validValues.Add(value);
                }
            }
            return _validValues.Count > 0;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            foreach (string validValue in _validValues)
            {
                // Matching is case-insensitive, so for SEQ ON OFF the value "on" passes.
                if (valueString.Equals(validValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            errorMessage = "Invalid value, expecting: \"" + string.Join("\", \"", _validValues) + "\"";
            // Turns the last comma into "or": values A, B and C give expecting "A", "B" or "C".
            int lastCommaPos = errorMessage.LastIndexOf(',');
            if (lastCommaPos != -1)
            {
                errorMessage = errorMessage.Substring(0, lastCommaPos) + " or" + errorMessage.Substring(lastCommaPos + 1);
            }

            return false;
        }

        public override string ToString()
        {
            // Rebuilds the definition text, e.g. "SEQ ON OFF".
            StringBuilder stringBuilder = new StringBuilder("SEQ");
            foreach (string value in _validValues)
            {
                stringBuilder.Append(' ');
                stringBuilder.Append(value);
            }
            return stringBuilder.ToString();
        }
    }
}
