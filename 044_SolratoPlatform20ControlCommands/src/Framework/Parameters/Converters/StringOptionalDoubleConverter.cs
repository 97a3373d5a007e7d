/*
 * Converts between text and nullable double, mapping blank text to null and null to an empty
 * string. An unset value therefore survives a round trip.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class StringOptionalDoubleConverter : ITwoWayConverter<string, double?>
    {
        public static ITwoWayConverter<string, double?> Invariant { get; } = new StringOptionalDoubleConverter(CultureInfo.InvariantCulture);
        public static ITwoWayConverter<string, double?> CurrentCulture { get; } = new StringOptionalDoubleConverter(CultureInfo.CurrentCulture);

        public StringOptionalDoubleConverter(CultureInfo culture)
        {
            Culture = culture ?? throw new ArgumentNullException(nameof(culture));
        }

        private CultureInfo Culture { get; }

        public double? Convert(string value)
        {
            // Null, empty and whitespace-only text all count as no value.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Unlike StringDoubleConverter, non-numeric text is not turned into 0;
                // double.Parse throws FormatException instead.
                return double.Parse(value, Culture);
            }
            else
            {
                return null;
            }
        }

        public string Convert(double? value)
        {
            if (!value.HasValue)
            {
                return "";
            }
            else
            {
                return value.Value.ToString(Culture);
            }
        }
    }
}
