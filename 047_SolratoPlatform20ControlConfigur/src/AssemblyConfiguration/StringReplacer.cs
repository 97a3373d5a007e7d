using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Class to do replacements in strings (quotes)
    /// </summary>
    public class StringReplacer : IStringReplacer
    {
        private readonly string _variablePrefix;
        private readonly string _variablePostfix;
        private readonly Dictionary<string, Func<string>> _variables = new Dictionary<string, Func<string>>();

        /// <param name="prefix">The prefix for the variable/place holder in the string</param>
        /// <param name="postfix">The postfix for the variable/place holder in the string</param>
        public StringReplacer(string prefix, string postfix)
        {
            _variablePrefix = prefix;
            _variablePostfix = postfix;
        }

        /// <summary>
        /// This will search for parts of a string that contains markers for a variable/place-holder, 
        /// then will translate what is inside two markers into a variable name, that is then replaced with the value
        /// of the variable, which will be a function to replace the variable
        /// </summary>
        /// <param name="value">The string to be replaced in</param>
        /// <returns>Replaced string</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public virtual string Replace(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            var result = value;
            var index = 0;
            while (index < result.Length)
            {
                var tokenStart = result.IndexOf(_variablePrefix, index, StringComparison.Ordinal);
                if (tokenStart < 0)
                    return result;

                // The postfix is searched from tokenStart, not after the prefix. A prefix and
                // postfix that share characters can therefore match early and trip the check in
                // GetFoundVariableName.
                var tokenEnd = result.IndexOf(_variablePostfix, tokenStart, StringComparison.Ordinal);
                if (tokenEnd < 0)
                    return result;
                // The scan resumes after the postfix even when the name is unknown, so unknown
                // placeholders are left unchanged rather than looped on.
                index = tokenEnd + _variablePostfix.Length;

                var variableName = GetFoundVariableName(result, tokenStart, tokenEnd);

                if (_variables.ContainsKey(variableName))
                {
                    var variable = _variables[variableName];
                    if (variable != null)
                    {
                        var fullReplacement = variable();

                        var prefix = result.Substring(0, tokenStart);
                        var postfix = index < result.Length ? result.Substring(index) : "";
                        result = prefix + fullReplacement + postfix;

                        // Scanning resumes after the inserted text, so values that themselves
                        // contain "$(...)" are not expanded again. For "a$(X)b" with X="yy", index
                        // becomes 3.
                        index = prefix.Length + fullReplacement.Length;
                    }
                }
            }

            return result;
        }

        private string GetFoundVariableName(string value, int variableStart, int variableEnd)
        {
            // After these adjustments the name spans from variableStart to variableEnd inclusive.
            // For "$(AB)" with start 0 and end 4, start becomes 2 and end 3, giving "AB".
            variableStart += _variablePrefix.Length;
            variableEnd -= 1;
            if (variableStart > variableEnd)
                throw new ArgumentException("Prefix and postfix string may not have matching characters.");

            return value.Substring(variableStart, variableEnd - variableStart + 1);
        }

        /// <summary>
        /// Adds a string that will be replaced with what is returned by the variable func to strings being replaced with this replacer
        /// </summary>
        /// <param name="variableName">The variable name without prefix and postfix (like:SPACE)</param>
        /// <param name="variable">The function that will return the string that replaces the placeholder (like: Environment.NewLine)</param>
        public void AddVariable(string variableName, Func<string> variable)
        {
            // Adding an existing name replaces the earlier function. A null function is stored but
            // skipped during replacement.
            _variables[variableName] = variable;
        }

        /// <summary>
        /// Removes a variable and its value from the variables used in replacement
        /// </summary>
        /// <param name="variableName">The variable name without prefix and postfix (like:SPACE)</param>
        /// <returns>The function previously registered</returns>
        public Func<string> RemoveVariable(string variableName)
        {
            Func<string> removedVariable = null;
            if (_variables.ContainsKey(variableName))
                removedVariable = _variables[variableName];
            // Removing a name that is not present is allowed and returns null.
            _variables.Remove(variableName);
            return removedVariable;
        }
    }
}
