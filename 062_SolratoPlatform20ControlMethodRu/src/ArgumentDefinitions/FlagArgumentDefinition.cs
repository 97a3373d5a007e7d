/*
 * Defines an option flag that takes no value: its definition line must have nothing after FLAG,
 * and a supplied value passes only when it is null or empty.
 */
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class FlagArgumentDefinition : ArgumentDefinitionBase
    {
        public override bool IsEmptyArgumentSupported => true;

        public FlagArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.OptionFlag)
        {
            // Any leftover token, e.g. "FLAG x", makes the definition invalid.
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("No parameter definition fields allowed, expected syntax: FLAG");
            }
        }

        internal FlagArgumentDefinition() : base(ArgumentTypeIds.OptionFlag)
        {
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // This is IsNullOrEmpty rather than a whitespace test, so a single space is rejected
            // as a value.
            if (!string.IsNullOrEmpty(valueString))
            {
                errorMessage = "Flag argument not allowed";

                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return "FLAG";
        }
    }
}
