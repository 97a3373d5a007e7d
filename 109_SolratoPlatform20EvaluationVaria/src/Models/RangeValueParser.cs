/*
 * Parses user text into an optional float that must lie within inclusive integer bounds, and
 * reports either the value or an error message.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class RangeValueParser : IValueParser<float?>
    {
        private readonly int _min;
        private readonly int _max;

        public RangeValueParser(int min, int max)
        {
            _min = min;
            _max = max;
        }

        public void Parse(string value, Action<float?> onSuccess, Action<string> onFail)
        {
            // Empty text is accepted as "no value" without a range check.
            if (string.IsNullOrEmpty(value))
            {
                // Return null if the string is empty
                onSuccess(null);
                return;
            }

            // Both bounds are inclusive: with min 0 and max 100, "100" passes and "100.5" fails.
            // NaN fails every comparison, so it is rejected.
            if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var smallestAllowedValue) &&
                _min <= smallestAllowedValue && smallestAllowedValue <= _max)
            {
                onSuccess(smallestAllowedValue);
                return;
            }

            onFail(string.Format(CultureInfo.CurrentCulture, "Value must be a number between {0} and {1}.", _min, _max));
        }
    }
}
