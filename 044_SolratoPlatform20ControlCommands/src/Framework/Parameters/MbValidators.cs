using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A class containing ready to use method builder parameter validators.
    /// </summary>
    public static class MbValidators
    {
        /// <summary>
        /// Returns a double in range validator.
        /// </summary>
        public static IValidator<double> InRangeDouble(ParameterRange range) =>
            Validators.InRange(range.CurrentMinConfigurationValue, range.CurrentMaxConfigurationValue);

        /// <summary>
        /// Saturates infinities to the int bounds; finite values are truncated toward zero, so 2.9
        /// becomes 2 and -2.9 becomes -2.
        /// </summary>
        static int AsInt(double value)
        {
            if (double.IsNegativeInfinity(value))
            {
                return int.MinValue;
            }

            if (double.IsPositiveInfinity(value))
            {
                return int.MaxValue;
            }

            // A finite value outside the int range gives an unspecified result from this unchecked
            // cast.
            return (int)value;
        }

        /// <summary>
        /// Returns an int in range validator.
        /// </summary>
        public static IValidator<int> InRangeInteger(ParameterRange range) =>
            range.ParameterType != ParameterType.Int
                ? Validators.InRange(AsInt(range.MinReal), AsInt(range.MaxReal))
                : Validators.InRange(range.MinAsInt, range.MaxAsInt);

        /// <summary>
        /// Returns an integer range parsing validator.
        /// </summary>
        public static IValidator<string> IntegerRangeParsing(ParameterRange range) =>
            range.ParameterType != ParameterType.Int
                ? Validators.IntegerRangeParsing(AsInt(range.MinReal), AsInt(range.MaxReal))
                : Validators.IntegerRangeParsing(range.MinAsInt, range.MaxAsInt);

        /// <summary>
        /// Returns an double range parsing validator.
        /// </summary>
        public static IValidator<string> DoubleRangeParsing(ParameterRange range) =>
            Validators.DoubleRangeParsing(range.MinReal, range.MaxReal);

        /// <summary>
        /// Returns an double range parsing validator that accepts empty strings,
        /// which pass validation.
        /// </summary>
        public static IValidator<string> OptionalDoubleRangeParsing(ParameterRange range) =>
            Validators.DoubleRangeParsingOptional(range.MinReal, range.MaxReal);

        /// <summary>
        /// Returns a min-max length check for strings.
        /// </summary>
        public static IValidator<string> StringLength(int min, int max) =>
            new StringLengthValidator(min, max);

        /// <summary>
        /// Returns a validator for <see cref="Solution"/> parameters.
        /// </summary>
        public static IValidator<Solution> SolutionValidation => Framework.Parameters.SolutionValidator.Instance;

        /// <summary>
        /// Returns a validator for <see cref="SolutionAndControl"/> parameters.
        /// </summary>
        public static IValidator<SolutionAndControl> SolutionAndControlValidation =>
            Framework.Parameters.SolutionAndControlValidator.Instance;
    }
}
