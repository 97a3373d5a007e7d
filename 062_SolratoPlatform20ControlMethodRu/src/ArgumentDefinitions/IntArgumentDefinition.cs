/*
 * Defines a bounded integer argument and shares its range handling with subclasses such as FINT. A
 * definition line is parsed as "#min #max" into MinValue and MaxValue, with min strictly below
 * max, and IsSyntaxOk later checks a value against that inclusive range. Subclasses reuse
 * ParseIntDefinition and override GetExpectingValueDescriptionSuffix, which changes the error
 * texts.
 */
using System;
using System.Globalization;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class IntArgumentDefinition : ArgumentDefinitionBase
    {
        /// <summary>
        /// Reads the next two tokens as bounds. syntaxMessage only shapes the missing-field error,
        /// and Trim drops the trailing space when it is empty.
        /// </summary>
        protected void ParseIntDefinition(StringParser parser, string typeName, string syntaxMessage)
        {
            if (!parser.TryGetNextToken(out string min) || !parser.TryGetNextToken(out string max))
            {
                throw new IniFileSyntaxException($"Missing {typeName} parameter definition field, expected syntax: {typeName} {syntaxMessage}".Trim());
            }
            if (!int.TryParse(min, out int minInteger))
            {
                throw new IniFileSyntaxException($"Invalid {typeName} parameter min value: {min}");
            }
            if (!int.TryParse(max, out int maxInteger))
            {
                throw new IniFileSyntaxException($"Invalid {typeName} parameter max value: {max}");
            }
            // Equal bounds are rejected too, so "INT 5 5" throws and every range holds at least
            // two integers.
            if (minInteger >= maxInteger)
            {
                throw new IniFileSyntaxException($"{typeName} min value cannot be >= max value");
            }
            MinValue = minInteger;
            MaxValue = maxInteger;
        }

        private void Initialize(StringParser parser, string typeName)
        {
            ParseIntDefinition(parser, typeName, "#min #max");
            // Extra tokens after the bounds, e.g. "INT 1 10 20", make the definition invalid.
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException($"Too many parameter definition fields, expected syntax: {typeName} #min #max");
            }
        }

        public IntArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.Int)
        {
            Initialize(parser, "INT");
        }

        internal IntArgumentDefinition() : base(ArgumentTypeIds.Int)
        {
        }

        internal IntArgumentDefinition(ArgumentTypeIds typeId, StringParser parser, string typeName) : base(typeId)
        {
            // A null parser leaves the bounds unset; the FINT internal constructor relies on this.
            if (parser != null)
            {
                Initialize(parser, typeName);
            }
        }

        protected IntArgumentDefinition(int minValue, int maxValue, ArgumentTypeIds typeId) : base(typeId)
        {
            // Same rule as the parsed form, but reported as ArgumentException because the bounds
            // come from code rather than from a definition line.
            if (minValue >= maxValue)
            {
                throw new ArgumentException("minValue >= maxValue");
            }
            MinValue = minValue;
            MaxValue = maxValue;
        }

        internal IntArgumentDefinition(int minValue, int maxValue) : this(minValue, maxValue, ArgumentTypeIds.Int)
        {
        }

        /// <summary>
        /// Bounds 1 and 10 give ", expecting an integer range: 1 - 10", which the error messages
        /// append directly after their opening words.
        /// </summary>
        protected virtual string GetExpectingValueDescriptionSuffix()
        {
            return string.Format(CultureInfo.InvariantCulture, ", expecting an integer range: {0} - {1}", MinValue, MaxValue);
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            if (!int.TryParse(valueString, out int value))
            {
                errorMessage = $"Invalid value{GetExpectingValueDescriptionSuffix()}";

                return false;
            }
            // Both bounds are inclusive: for INT 1 10, 10 passes and 11 fails with "Value out of
            // range".
            if (value < MinValue || value > MaxValue)
            {
                errorMessage = $"Value out of range{GetExpectingValueDescriptionSuffix()}";

                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "INT {0} {1}", MinValue, MaxValue);
        }
    }
}
