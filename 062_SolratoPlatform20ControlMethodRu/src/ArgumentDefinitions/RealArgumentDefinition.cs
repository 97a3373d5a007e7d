/*
 * Defines a bounded floating-point argument. The definition "REAL #min #max" is parsed with
 * invariant culture into MinValue and MaxValue, with min strictly below max. IsSyntaxOk parses a
 * value the same way and checks it against the inclusive range.
 */
using System;
using System.Globalization;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class RealArgumentDefinition : ArgumentDefinitionBase
    {
        public RealArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.Real)
        {
            if (!parser.TryGetNextToken(out string min) || !parser.TryGetNextToken(out string max))
            {
                throw new IniFileSyntaxException("Missing REAL parameter definition field, expected syntax: REAL #min #max");
            }
            // NumberStyles.Float with invariant info means "1.5" and "1e3" parse and "1,5" does
            // not, whatever the machine locale.
            if (!double.TryParse(min, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double minDouble))
            {
                throw new IniFileSyntaxException($"Invalid REAL parameter min value: {min}");
            }
            if (!double.TryParse(max, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double maxDouble))
            {
                throw new IniFileSyntaxException($"Invalid REAL parameter max value: {max}");
            }
            // Equal bounds are rejected, e.g. "REAL 2 2".
            if (minDouble >= maxDouble)
            {
                throw new IniFileSyntaxException("REAL min value cannot be >= max value");
            }
            MinValue = minDouble;
            MaxValue = maxDouble;
            // Checked after the bounds are stored, so extra tokens such as "REAL 0 1 2" still
            // throw.
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("Too many parameter definition fields, expected syntax: REAL #min #max");
            }
        }

        internal RealArgumentDefinition() : base(ArgumentTypeIds.Real)
        {
        }

        /// <summary>
        /// Code-side counterpart of the parsed form; it reports bad bounds as ArgumentException.
        /// </summary>
        public RealArgumentDefinition(double minValue, double maxValue) : this()
        {
            if (minValue >= maxValue)
            {
                throw new ArgumentException("minValue >= maxValue");
            }
            MinValue = minValue;
            MaxValue = maxValue;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            if (!double.TryParse(valueString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double value))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Invalid value, expecting a decimal number range: {0} - {1}", MinValue, MaxValue);

                return false;
            }
            // Both ends are inclusive: for REAL 0 1, 0 and 1 pass and 1.01 fails.
            if (value < MinValue || value > MaxValue)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Out of range, valid range: {0} - {1}", MinValue, MaxValue);

                return false;
            }
            return true;
        }

        public override string ToString()
        {
            // Invariant formatting keeps the decimal point, the same form the definition parser
            // reads.
            return string.Format(CultureInfo.InvariantCulture, "REAL {0} {1}", MinValue, MaxValue);
        }
    }
}
