/*
 * Splits a parameter into a one-character type and the remaining argument, so "C12.5" gives 'C'
 * and "12.5".
 */
using System;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class BlrFileEventLogParameter
    {
        public char ParameterType { get; }

        public string ParameterArgument { get; }

        public BlrFileEventLogParameter(string text)
        {
            // Empty text also throws ArgumentNullException.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException(nameof(text));
            }

            // typeArgument
            ParameterType = text[0];
            ParameterArgument = text.Substring(1);
        }
    }
}
