/*
 * Converts between text and double using one fixed culture, with ready-made invariant and
 * current-culture instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class StringDoubleConverter : ITwoWayConverter<string, double>
    {
        #region Methods 

        public double Convert(string value)
        {
            // Text that cannot be parsed, including null or empty text, yields 0 instead of
            // throwing. NumberStyles.Number accepts a sign, a decimal point and group separators
            // but no exponent, so with Invariant "1,234.5" gives 1234.5 while "1e3" gives 0.
            if (!double.TryParse(value, NumberStyles.Number, Culture, out var result))
                return 0;

            return result;
        }

        public string Convert(double value)
        {
            return value.ToString(Culture);
        }

        public static ITwoWayConverter<string, double> Invariant { get; } = new StringDoubleConverter(CultureInfo.InvariantCulture);
        /// <summary>
        /// The current culture is read once, when the type is initialized.
        /// </summary>
        public static ITwoWayConverter<string, double> CurrentCulture { get; } = new StringDoubleConverter(CultureInfo.CurrentCulture);

        #endregion

        #region Constructors 

        public StringDoubleConverter(CultureInfo culture)
        {
            Culture = culture ?? throw new ArgumentNullException(nameof(culture));
        }

        #endregion

        public CultureInfo Culture { get; }
    }
}
