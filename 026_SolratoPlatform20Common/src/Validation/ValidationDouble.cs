/*
 * Checks text or numbers against the inclusive range MinValue to MaxValue and returns results that
 * ValidationBase turns into messages. String overloads first turn blank or unparsable text into
 * NoValueEntered or WrongFormat results, then delegate to the numeric overloads. The nullable
 * variants treat blank text and null as valid.
 */
namespace Solrato.Platform20.Common.Validation
{
    public class ValidationDouble
    {
        public ValidationDouble(double minValue, double maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        /// <summary>
        /// Both bounds can be changed after construction; each result copies the bounds in force
        /// when it was created.
        /// </summary>
        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// Parsing uses the current culture with the default double styles, so "1e3" is read as
        /// 1000 before the range check.
        /// </summary>
        public DoubleValidationResult Validate(string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.NoValueEntered);
            }

            if (!double.TryParse(newValue, out var newValueDouble))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.WrongFormat);
            }

            return Validate(newValueDouble);
        }

        /// <summary>
        /// Blank text counts as a valid empty value, carrying problem type Default, which the
        /// message builder never sees because the result is valid.
        /// </summary>
        public NullableDoubleValidationResult ValidateNullable(string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue))
            {
                return new NullableDoubleValidationResult(true, MinValue, MaxValue, NumberValidationProblemType.Default);
            }

            if (!double.TryParse(newValue, out var newValueDouble))
            {
                return new NullableDoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.WrongFormat);
            }

            return ValidateNullable(newValueDouble);
        }

        /// <summary>
        /// Both bounds are inclusive. NaN fails both comparisons and so reaches the IsNaN branch as
        /// NoValueEntered. With 0 and 10, -1 gives ValueTooLow, 10 is valid and 10.5 gives
        /// ValueTooHigh. A valid result still carries ValueTooHigh as its problem type, which the
        /// Handle* methods ignore.
        /// </summary>
        public DoubleValidationResult Validate(double newValue)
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
            else if (double.IsNaN(newValue))
            {
                problemType = NumberValidationProblemType.NoValueEntered;
                isValid = false;
            }

            return new DoubleValidationResult(isValid, MinValue, MaxValue, problemType, newValue);
        }

        public DoubleValidationResult ValidateMinValue(string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.NoValueEntered);
            }

            if (!double.TryParse(newValue, out var newValueDouble))
            {
                return new DoubleValidationResult(false, MinValue, MaxValue, NumberValidationProblemType.WrongFormat);
            }

            return ValidateMinValue(newValueDouble);
        }

        /// <summary>
        /// Checks only the lower bound. With MinValue 5, 4 gives ValueTooLowOnlyLowValueCheck,
        /// whose message names only the minimum, while 1e9 is valid.
        /// </summary>
        public DoubleValidationResult ValidateMinValue(double newValue)
        {
            var isValid = true;
            var problemType = NumberValidationProblemType.ValueTooHigh;
            if (newValue < MinValue)
            {
                problemType = NumberValidationProblemType.ValueTooLowOnlyLowValueCheck;
                isValid = false;
            }
            else if (double.IsNaN(newValue))
            {
                problemType = NumberValidationProblemType.NoValueEntered;
                isValid = false;
            }

            return new DoubleValidationResult(isValid, MinValue, MaxValue, problemType, newValue);
        }

        /// <summary>
        /// Comparisons with a null value are false, so null is reported as valid.
        /// </summary>
        public NullableDoubleValidationResult ValidateNullable(double? newValue)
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

            return new NullableDoubleValidationResult(isValid, MinValue, MaxValue, problemType, newValue);
        }
    }
}
