/*
 * Turns user text into an optional float using the current culture and reports the result through
 * onSuccess.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class FloatValueParser : IValueParser<float?>
    {
        public void Parse(string value, Action<float?> onSuccess, Action<string> onFail)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Return null if the string is empty
                onSuccess(null);
                return;
            }

            // Text that fails to parse also reaches onSuccess with null, just as empty text does.
            if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var smallestAllowedValue))
            {
                onSuccess(smallestAllowedValue);
                return;
            }

            onSuccess(null);
        }
    }
}
