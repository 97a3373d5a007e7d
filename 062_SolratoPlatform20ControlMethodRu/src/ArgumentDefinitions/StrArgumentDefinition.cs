/*
 * Defines a plain string argument limited to 1 to MaxLength characters. The definition "STR
 * #maxLength" sets the limit, and the code-side constructors set it directly. IsSyntaxOk checks
 * only the value's length.
 */
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class StrArgumentDefinition : ArgumentDefinitionBase
    {
        public StrArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.Str)
        {
            if (!parser.TryGetNextToken(out string token))
            {
                throw new IniFileSyntaxException("Missing STR parameter length definition, expected syntax: STR #maxLength");
            }
            // uint parsing means a negative limit such as "-1" is reported as invalid.
            if (!uint.TryParse(token, out uint maxLength))
            {
                throw new IniFileSyntaxException($"Invalid STR parameter maxLength: {token}");
            }
            MaxLength = maxLength;
            // MinLength 1 is what makes an empty value fail with "Empty string not allowed".
            MinLength = 1;
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("Too many parameter definition fields, expected syntax: STR #maxLength");
            }
        }

        internal StrArgumentDefinition() : base(ArgumentTypeIds.Str)
        {
        }

        internal StrArgumentDefinition(uint maxLength) : base(ArgumentTypeIds.Str)
        {
            MinLength = 1;
            MaxLength = maxLength;
        }

        internal StrArgumentDefinition(uint maxLength, bool allowVariables) : base(ArgumentTypeIds.Str)
        {
            MinLength = 1;
            MaxLength = maxLength;
            AllowVariableValues = allowVariables;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            if (valueString.Length < MinLength)
            {
                errorMessage = "Empty string not allowed";
                return false;
            }
            // For STR 4, "abcd" passes and "abcde" fails.
            if (valueString.Length > MaxLength)
            {
                errorMessage = $"String value is too long, max allowed length: {MaxLength}";
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return $"STR {MaxLength}";
        }
    }
}
