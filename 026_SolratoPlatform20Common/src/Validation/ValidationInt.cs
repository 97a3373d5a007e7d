/*
 * Checks text or integers against the inclusive range MinValue to MaxValue. The outcome is
 * reported as a DoubleValidationResult, the same type ValidationDouble returns, so it plugs into
 * SetViewModelIntProperty and HandleDoubleValidation. Text is parsed with int.TryParse under the
 * current culture, so "2.5" is WrongFormat.
 */
namespace Solrato.Platform20.Common.Validation
{
    public class ValidationInt
    {
        public ValidationInt(int minValue, int maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public DoubleValidationResult Validate(string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.NoValueEntered);
            }

            if (!int.TryParse(newValue, out var newValueInt))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.WrongFormat);
            }

            return Validate(newValueInt);
        }

        /// <summary>
        /// With bounds 1 and 5, 0 gives ValueTooLow, 6 gives ValueTooHigh and 3 is valid. A valid
        /// result still carries ValueTooHigh as its problem type.
        /// </summary>
        public DoubleValidationResult Validate(int newValue)
        {
            var isValid = true;
            var problemType = NumberValidationProblemType.ValueTooHigh;
            if (newValue < MinValue)
            {
                problemType = NumberValidationProblemType.ValueTooLow;
                isValid = false;
            }
            else if (newValue > MaxValue)
            {
                problemType = NumberValidationProblemType.ValueTooHigh;
                isValid = false;
            }
            return new DoubleValidationResult(isValid, MinValue, MaxValue, problemType, newValue);
        }
    }
}
