namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// This class contains integer validation result
    /// </summary>
    public class IntValidationResult
    {
        #region Constructors

        /// <summary>
        /// Without a value, Value is 0. That cannot be told apart from a checked zero, so rely on
        /// IsValid and ValidationProblem.
        /// </summary>
        public IntValidationResult(bool isValid, int minValue, int maxValue, NumberValidationProblemType validationProblem)
            : this(isValid, minValue, maxValue, validationProblem, 0)
        {
        }

        public IntValidationResult(bool isValid, int minValue, int maxValue, NumberValidationProblemType validationProblem, int newValue)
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
        public int MinValue { get; private set; }

        /// <summary>
        /// Max allowed value
        /// </summary>
        public int MaxValue { get; private set; }

        /// <summary>
        /// Value of the number
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Provides the validation error type
        /// </summary>
        public NumberValidationProblemType ValidationProblem { get; private set; }

        #endregion
    }
}
