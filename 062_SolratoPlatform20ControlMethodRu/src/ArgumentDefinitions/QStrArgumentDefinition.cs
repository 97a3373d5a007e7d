/*
 * Defines a quoted string argument with a length limit of 1 to MaxLength characters. The
 * definition "QSTR #maxLength" sets the limit, and IsSyntaxOk checks a raw value's length. Because
 * NeedsToBeCompiled is set, CompileValue wraps the value in double quotes for output.
 */
using System.Text;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class QStrArgumentDefinition : ArgumentDefinitionBase
    {
        public override bool NeedsToBeQuoted => true;

        public override bool NeedsToBeCompiled => true;

        public QStrArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.QStr)
        {
            if (!parser.TryGetNextToken(out string token))
            {
                throw new IniFileSyntaxException("Missing QSTR parameter length definition, expected syntax: QSTR #maxLength");
            }
            // uint parsing rejects negative limits such as "-5" as invalid.
            if (!uint.TryParse(token, out uint maxLength))
            {
                throw new IniFileSyntaxException($"Invalid QSTR parameter maxLength: {token}");
            }
            MaxLength = maxLength;
            // MinLength 1 is what makes IsSyntaxOk reject an empty value.
            MinLength = 1;
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("Too many parameter definition fields, expected syntax: QSTR #maxLength");
            }
        }

        internal QStrArgumentDefinition() : base(ArgumentTypeIds.QStr)
        {
        }

        internal QStrArgumentDefinition(uint maxLength) : base(ArgumentTypeIds.QStr)
        {
            MinLength = 1;
            MaxLength = maxLength;
        }

        internal QStrArgumentDefinition(uint maxLength, bool allowVariables) : base(ArgumentTypeIds.QStr)
        {
            MinLength = 1;
            MaxLength = maxLength;
            AllowVariableValues = allowVariables;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // Lengths are those of the raw value; the quotes added by CompileValue are not
            // counted, so QSTR 3 accepts abc.
            if (valueString.Length < MinLength)
            {
                errorMessage = "Empty string not allowed";
                return false;
            }
            if (valueString.Length > MaxLength)
            {
                errorMessage = $"Quoted string parameter is too long, max allowed length: {MaxLength}";
                return false;
            }
            return true;
        }

        public override string CompileValue(RunContext context, string value)
        {
            // Sequence-file escaping runs on the bare value before the surrounding quotes are
            // added, so those quotes are left untouched.
            if (context.UsedInSequenceFile)
            {
                value = Mdl.QuoteSpecialSequenceCharaters(value);
            }
            StringBuilder stringBuilder = new StringBuilder("\"");
            stringBuilder.Append(value);
            // abc becomes "abc".
            stringBuilder.Append("\"");
            return stringBuilder.ToString();
        }

        public override string ToString()
        {
            return $"QSTR {MaxLength}";
        }
    }
}
