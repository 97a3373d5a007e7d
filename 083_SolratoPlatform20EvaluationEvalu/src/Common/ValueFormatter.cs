/*
 * Turns a cell value into display text for a chosen format type. Numeric formats convert the value
 * to double with invariant culture and hand it to the shared Formatter helpers. A null value
 * yields null, and format types without a case fall back to ToString.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public static class ValueFormatter
    {
        public static string Format(object value, ValueFormatType valueFormatType)
        {
            if (value == null)
            {
                return null;
            }
            switch (valueFormatType)
            {
                case ValueFormatType.Text:
                    return value.ToString();
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                    return Formatter.WithTwoSignificantDigitsMaxTwoDecimalsFixedPoint(ConvertToDouble(value));
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                    return Formatter.WithThreeSignificantDigits(ConvertToDouble(value));
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                    return Formatter.WithFourSignificantDigits(ConvertToDouble(value));
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                    return Formatter.WithThreeSignificantDigitsScientific(ConvertToDouble(value));
                case ValueFormatType.NoDecimals:
                    return Formatter.WithNoDecimals(ConvertToDouble(value));
                case ValueFormatType.OneDecimal:
                    return Formatter.WithOneDecimal(ConvertToDouble(value));
                case ValueFormatType.TwoDecimals:
                    return Formatter.WithTwoDecimals(ConvertToDouble(value));
                case ValueFormatType.NoRounding:
                    // A float is passed to the float overload without widening, because widening
                    // would turn 0.1f into 0.100000001490116…, which an unrounded format would
                    // show.
                    if (value is float f)
                    {
                        return Formatter.WithNoRounding(f);
                    }
                    return Formatter.WithNoRounding(ConvertToDouble(value));
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                    // This case needs the value to carry its own symbol. Any other object, or one
                    // without a numeric value, gives an empty string rather than null.
                    var withSymbol = value as IValueWithSymbol;
                    if (withSymbol == null || !withSymbol.Value.HasValue)
                    {
                        return string.Empty;
                    }
                    // The symbol is prefixed directly, with no separator.
                    return withSymbol.Symbol + Formatter.WithThreeSignificantDigits(withSymbol.Value.Value);
                default:
                    return value.ToString();
            }
        }

        private static double ConvertToDouble(object columnValue)
        {
            return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture);
        }
    }
}
