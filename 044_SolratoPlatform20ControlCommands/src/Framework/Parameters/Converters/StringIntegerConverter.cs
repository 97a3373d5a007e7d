/*
 * Converts between text and int using one fixed culture, with shared invariant and current-culture
 * instances.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    public sealed class StringIntegerConverter : ITwoWayConverter<string, int>
    {
        #region Methods 

        public int Convert(string value)
        {
            // Any parse failure yields 0, including null, "1.5", "1,000" or a number beyond int
            // range. NumberStyles.Integer allows only surrounding whitespace and a leading sign.
            if (!int.TryParse(value, NumberStyles.Integer, Culture, out var result))
                return 0;

            return result;
        }

        public string Convert(int value)
        {
            return value.ToString(Culture);
        }

        public static ITwoWayConverter<string, int> Invariant { get; } = new StringIntegerConverter(CultureInfo.InvariantCulture);
        /// <summary>
        /// Captures the culture that is current when the type is initialized.
        /// </summary>
        public static ITwoWayConverter<string, int> CurrentCulture { get; } = new StringIntegerConverter(CultureInfo.CurrentCulture);

        #endregion

        #region Constructors 

        public StringIntegerConverter(CultureInfo culture)
        {
            Culture = culture ?? throw new ArgumentNullException(nameof(culture));
        }

        #endregion

        public CultureInfo Culture { get; }
    }
}
