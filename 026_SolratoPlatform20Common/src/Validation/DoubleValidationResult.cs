namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// This class contains number validation result
    /// </summary>
    public class DoubleValidationResult
    {
        #region Constructors

        /// <summary>
        /// Without a value, Value is 0.0. That is indistinguishable from a real zero, so read
        /// IsValid and ValidationProblem first.
        /// </summary>
        public DoubleValidationResult(bool isValid, double minValue, double maxValue, NumberValidationProblemType validationProblem = NumberValidationProblemType.Default)
            : this(isValid, minValue, maxValue, validationProblem, 0.0)
        {
        }

        public DoubleValidationResult(bool isValid, double minValue, double maxValue, NumberValidationProblemType validationProblem, double newValue)
        {
            IsValid = isValid;
            MinValue = minValue;
            MaxValue = maxValue;
            ValidationProblem = validationProblem;
            Value = newValue;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Valid number
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Min allowed value
        /// </summary>
        public double MinValue { get; private set; }

        /// <summary>
        /// Max allowed value
        /// </summary>
        public double MaxValue { get; private set; }

        /// <summary>
        /// Value of the number
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Provides the validation error type
        /// </summary>
        public NumberValidationProblemType ValidationProblem { get; private set; }

        #endregion
    }
}
