/*
 * Defines an argument whose value must fully match one or more regular expressions, optionally
 * followed by extra list checks. A definition "REG pattern [options]" is split into tokens. The
 * first token is the pattern, validated by compiling it, and the rest must name Option members.
 * IsSyntaxOk builds an anchored, case-insensitive regex for each stored pattern, requires the
 * value to match every one, and then runs each option check in list order. TryInherit merges
 * patterns from two definitions into this one, so the merged definition accepts only values that
 * satisfy all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class RegArgumentDefinition : ArgumentDefinitionBase
    {
        /// <summary>
        /// Holds patterns, not literal values; a value must match every entry to pass.
        /// </summary>
        private readonly List<string> _validValues = new List<string>();
        private readonly List<Option> _options = new List<Option>();

        public IReadOnlyList<string> ValidValues => _validValues;

        public IReadOnlyList<Option> Options => _options;

        internal RegArgumentDefinition() : base(ArgumentTypeIds.Reg)
        {
        }

        private static List<string> ParseDefinitionTokens(StringParser parser)
        {
            var tokens = new List<string>();

            while (parser.TryGetNextToken(out var next))
            {
                tokens.Add(next);
            }

            return tokens;
        }

        internal static List<Option> GetOptions(List<string> tokens)
        {
            var options = new List<Option>();

            // A single token means a pattern without options; token 0 is never treated as an
            // option.
            if (tokens.Count <= 1)
            {
                return options;
            }

            var optionTokens = tokens.GetRange(1, tokens.Count - 1);

            foreach (string token in optionTokens)
            {
                // Enum.TryParse without ignoreCase is case-sensitive, so "validatenoduplicates" is
                // rejected with the list of valid names.
                if (!Enum.TryParse(token, out Option option))
                {
                    throw new IniFileSyntaxException($"Invalid option for the REG argument: \"{token}\". " +
                                                     $"Possible values: {string.Join(", ", Enum.GetNames(typeof(Option)))}");
                }
                else
                {
                    options.Add(option);
                }
            }

            return options;
        }

        private static void ValidateRegularExpression(string pattern)
        {
            try
            {
                // Compiles the same anchored form that IsSyntaxOk will build, so validation and
                // later use agree. Any exception becomes a syntax error.
                CreateRegex(pattern);
            }
            catch
            {
                throw new IniFileSyntaxException($"The first value after REG is not a valid regular expression: {pattern}");
            }
        }

        public static RegArgumentDefinition CreateRegArgumentDefinitionFromParser(StringParser parser)
        {
            var tokens = ParseDefinitionTokens(parser);

            // The first token is always the pattern, so "REG ValidateNoDuplicates" uses that word
            // as the pattern, not as an option.
            if (tokens.Count == 0)
            {
                throw new IniFileSyntaxException("Missing value, expected syntax: REG value [options]");
            }

            var pattern = tokens[0];
            var options = GetOptions(tokens);
            var regArgumentDefinition = new RegArgumentDefinition(pattern, options);

            return regArgumentDefinition;
        }

        public RegArgumentDefinition(string regExpPattern) : this(regExpPattern, new List<Option>())
        {
        }

        public RegArgumentDefinition(string regExpPattern, List<Option> options) : this()
        {
            ValidateRegularExpression(regExpPattern);
            _validValues.Add(regExpPattern);
            // The given list replaces the field's initial empty list, so the caller's list
            // instance is the one Options exposes.
            _options = options;
        }

        /// <summary>
        /// Acts only when at least one argument is exactly RegArgumentDefinition; subclasses don't
        /// count. The first Reg found supplies all of its patterns. If both arguments are Reg,
        /// patterns of the second are added only when not already present, ignoring case. Returns
        /// whether any pattern was collected.
        /// </summary>
        internal bool TryInherit(ArgumentDefinitionBase first, ArgumentDefinitionBase second)
        {
            RegArgumentDefinition baseDefinition;
            RegArgumentDefinition inheritedFromDefinition = null;

            if (first.GetType() == typeof(RegArgumentDefinition))
            {
                baseDefinition = (RegArgumentDefinition)first;
                if (second.GetType() == typeof(RegArgumentDefinition))
                {
                    inheritedFromDefinition = (RegArgumentDefinition)second;
                }
            }
            else if (second.GetType() == typeof(RegArgumentDefinition))
            {
                baseDefinition = (RegArgumentDefinition)second;
            }
            else
            {
                return false;
            }
            // Adds to whatever this instance already holds. Base patterns are copied as they are,
            // including repeats.
            _validValues.AddRange(baseDefinition._validValues);
            if (inheritedFromDefinition != null)
            {
                foreach (string newValidValue in inheritedFromDefinition._validValues)
                {
                    // Base {"[0-9]+"} with other {"[0-9]+", "[0-5]+"} gives {"[0-9]+", "[0-5]+"},
                    // so a value must now match both.
                    if (!_validValues.Any(s => s.Equals(newValidValue, StringComparison.OrdinalIgnoreCase)))
                    {
                        _validValues.Add(newValidValue);
                    }
                }
            }
            return _validValues.Count > 0;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            foreach (var validValue in _validValues)
            {
                // A new Regex is built for each pattern on every call. The first pattern that
                // fails is named in the error.
                if (!CreateRegex(validValue).Match(valueString).Success)
                {
                    errorMessage = $"Invalid value, expected to match regular expression: \"{validValue}\"";
                    return false;
                }
            }

            foreach (var option in Options)
            {
                // Options are checked only after all patterns match, in list order, and the first
                // failing option ends the check.
                switch (option)
                {
                    case Option.ValidateNoDuplicates:
                        if (HasDuplicates(valueString, out var message))
                        {
                            errorMessage = $"Duplicated items in the value: {message}";
                            return false;
                        }
                        break;
                    case Option.ValidateAscendingFlowCells:
                        if (!HasAscendingFlowCells(valueString, out string flowCellMessage))
                        {
                            errorMessage = flowCellMessage;
                            return false;
                        }
                        break;
                    default:
                        // Reached only for an Option value outside the two cases handled here.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return true;
        }

        private bool HasDuplicates(string valueString, out string message)
        {
            message = string.Empty;
            // Items are compared exactly as split, with case and spaces included. Each repeated
            // item is reported once, so items [3, 1, 3, 3] give "3".
            var duplicates = valueString.Split(Common.CommaArray)
                                        .GroupBy(v => v)
                                        .Where(g => g.Count() > 1)
                                        .Select(y => y.Key)
                                        .ToList();
            if (duplicates.Any())
            {
                message = string.Join(", ", duplicates.Select(i => i));
                return true;
            }
            return false;
        }

        private bool HasAscendingFlowCells(string valueString, out string message)
        {
            message = string.Empty;
            string[] valueArray = valueString.Split(Common.CommaArray);
            try
            {
                // int.Parse uses the current culture. The order test is non-strict: [1, 3, 3]
                // passes and [2, 1] fails.
                var valueList = valueArray.Select(v => int.Parse(v)).ToList();
                var orderedValueList = valueList.OrderBy(v => v);

                if (valueList.SequenceEqual(orderedValueList))
                {
                    return true;
                }
                else
                {
                    message = @"Flow cells are not listed in ascending order.";
                    return false;
                }
            }
            catch
            {
                message = "Not all values are numerical values.";
                return true;
            }
        }

        private static Regex CreateRegex(string pattern)
        {
            // IgnoreCase combined with CultureInvariant makes case folding independent of the
            // machine culture.
            return new Regex(WrapPatternWithStartAndEndAnchors(pattern), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        private static string WrapPatternWithStartAndEndAnchors(string pattern)
        {
            // The group keeps alternations anchored as a whole: "a|b" becomes "^(a|b)$", so "ab"
            // fails, whereas "^a|b$" would accept "ax".
            return "^(" + pattern + ")$";
        }

        public override string ToString()
        {
            // Lists the patterns only, e.g. "REG [0-9]+ [0-5]+".
            var builder = new StringBuilder("REG");

            foreach (var validValue in _validValues)
            {
                builder.Append(' ');
                builder.Append(validValue);
            }
            return builder.ToString();
        }

        internal enum Option
        {
            ValidateNoDuplicates,
            ValidateAscendingFlowCells
        }
    }
}
