/*
 * Immutable set of the four numeric-input options that TextBoxNumericValidator reads when it
 * checks typed characters and the finished text.
 */
namespace Solrato.Platform20.Common.Resources.Controls
{
    internal class TextBoxNumericSettings
    {
        public bool IsNegativeNumbersAllowed { get; }

        public bool IsDecimalAllowed { get; }

        /// <summary>
        /// A negative value turns the limit off, because HasMoreThanMaxDecimals only counts
        /// fractional digits when this is above -1.
        /// </summary>
        public int MaxNumberOfDigitsAfterDecimal { get; }

        public bool IsExponentAllowed { get; }

        public TextBoxNumericSettings(bool isNegativeNumbersAllowed, bool isDecimalAllowed, int maxNumberOfDigitsAfterDecimal, bool isExponentAllowed)
        {
            IsNegativeNumbersAllowed = isNegativeNumbersAllowed;
            IsDecimalAllowed = isDecimalAllowed;
            MaxNumberOfDigitsAfterDecimal = maxNumberOfDigitsAfterDecimal;
            IsExponentAllowed = isExponentAllowed;
        }
    }
}
