/*
 * Turns doubles into strings limited to a chosen number of digits in three forms: plain
 * significant-digit rounding, the same with trailing fractional zeros removed, and engineering
 * notation whose exponent is a multiple of three. Each method falls back to the current culture's
 * NumberFormatInfo when none is given, and returns infinity or NaN as its culture text prefixed
 * with '#'. Values in a limited range are written as fixed decimals; the rest switch to an
 * exponent form with an unpadded exponent. FormatToMaxDigits formats with
 * FormatToSignificantDigits and then trims. FormatToEngineeringFormat has its own branches and
 * trims with ZapEndingZeros.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Microsoft.VisualBasic;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Format a double value to a string built on indicating desired number of digits.
    /// </summary>
    /// <example>
    /// 125.678 with 5 digits will return 125.68
    /// </example>
    public static class NumberFormatter 
    {
        /// <summary>
        /// Format a number to the specified number of significant digits.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="numberOfSignificantDigits"></param>
        /// <param name="numberFormatInfo">
        /// Current settings will be used if the field is left empty.
        /// </param>
        /// <returns>
        /// The number formated as string.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static string FormatToSignificantDigits(
                double number, int numberOfSignificantDigits, NumberFormatInfo numberFormatInfo = null) 
        {
            // Valid digit counts are 1 to 15. Anything else throws before the culture is resolved.
            if (numberOfSignificantDigits < 1 || numberOfSignificantDigits > 15) {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InvalidNumberOfDigits);
            }
            if (numberFormatInfo == null)
            {
                numberFormatInfo = NumberFormatInfo.CurrentInfo;
            }
            if (double.IsInfinity(number) || double.IsNaN(number)) 
            {
                return "#" + number.ToString(numberFormatInfo);
            }
            
            // Conversion.Int rounds toward negative infinity, so this is floor(log10|number|):
            // 125.678 gives 2, and 0.0123 gives -2, since log10 of it is about -1.91. Zero is
            // handled separately because log10(0) is negative infinity.
            int actualExponent  = (number == 0) ? 0 : Convert.ToInt32(Conversion.Int(Math.Log10(Math.Abs(number))));
            string formatString;
            // Fixed branch. With 5 digits, 125.678 has exponent 2, so the format gets 5-2-1 = 2
            // decimals, "0.00", and the result is 125.68. When the integer part already has at
            // least as many digits as requested, as with 12345.6 and 5 digits, the format is "0"
            // and the result is 12346.
            if (actualExponent>=0 && Math.Abs(number)>=0 && 
                Math.Abs(number)<=Math.Pow(10, numberOfSignificantDigits)) {
                if (numberOfSignificantDigits <= actualExponent + 1) {
                  formatString = "0";
                }
                else {
                  formatString = "0." + new string('0', numberOfSignificantDigits - actualExponent - 1);
                }
                return number.ToString(formatString, numberFormatInfo);
            }
            else if (actualExponent<0 && actualExponent>=-3) {
                formatString = "0." + new string('0', -actualExponent + numberOfSignificantDigits - 1);
                return number.ToString(formatString, numberFormatInfo);
            }

            // The "E" format gives, for example, 1.23E+005. The mantissa and sign are kept, and
            // the padded exponent digits are replaced by the same exponent without padding, which gives
            // 1.23E+5.
            formatString = string.Format(CultureInfo.InvariantCulture, "E{0}", numberOfSignificantDigits-1);
            string resultString= number.ToString(formatString, numberFormatInfo);
            int foundExponent = resultString.IndexOf('E');
            // The prefix keeps the two characters starting at E, the letter and its sign, and the
            // remaining digits are parsed. For 0.0001234 with 3 digits, 1.23E-004 becomes 1.23E-
            // plus 4.
            string underlyingNumber = resultString.Substring(0, foundExponent+2);
            actualExponent = int.Parse(resultString.Substring(foundExponent + 2), CultureInfo.InvariantCulture);
            if (actualExponent<0) actualExponent= -actualExponent;
            return underlyingNumber + actualExponent.ToString(numberFormatInfo);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static string FormatToMaxDigits(
                double number, int maxDigits, NumberFormatInfo numberFormatInfo = null) 
        {
            if (numberFormatInfo == null)
            {
                numberFormatInfo = NumberFormatInfo.CurrentInfo;
            }
            if (double.IsInfinity(number) || double.IsNaN(number)) 
            {
                return "#" + number.ToString(numberFormatInfo);
            }
            // An out-of-range maxDigits is rejected by FormatToSignificantDigits, which allows 1
            // to 15.
            string result = FormatToSignificantDigits(number, maxDigits, numberFormatInfo);
            // If decimal separator is not shown, don't need to do anything else
            int foundIndex = 
                result.IndexOf(numberFormatInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase);
            if (foundIndex >= 0) 
            {
                // Only the mantissa is trimmed, so exponent digits such as the 0 in E+10 are never
                // removed. For example, 120000 with 3 digits gives 1.20E+5, which becomes 1.2E+5.
                int exponentIndex = result.IndexOf('E');
                // Stays null when there is no exponent; null concatenates as an empty string on
                // return.
                string postExponent = null;
                string preExponent;
                if (exponentIndex > 0) 
                {
                    postExponent = result.Substring(exponentIndex);
                    preExponent = result.Substring(0, exponentIndex);
                }
                else 
                {
                    preExponent = result;
                }
                while (preExponent.EndsWith("0", StringComparison.OrdinalIgnoreCase)) 
                {
                    preExponent = preExponent.Substring(0, preExponent.Length - 1);
                }
                // If every decimal was zero, the separator left at the end is dropped as well, so
                // 2.000 becomes 2.
                if (preExponent.EndsWith(
                            numberFormatInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase)) 
                {
                    preExponent = preExponent.Substring(0, preExponent.Length - 1);
                }
                return preExponent + postExponent;
            }
            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static string FormatToEngineeringFormat(
                double number, int numberOfDigits, bool removeEndingZeros,
                NumberFormatInfo numberFormatInfo = null) 
        {
            // Accepts 3 to 15 digits, a higher lower bound than FormatToSignificantDigits.
            if (numberOfDigits < 3 || numberOfDigits > 15) 
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InvalidNumberOfDigits);
            }
            if (numberFormatInfo == null)
            {
                numberFormatInfo = NumberFormatInfo.CurrentInfo;
            }
            if (double.IsInfinity(number) || double.IsNaN(number)) 
            {
                return "#" + number.ToString(numberFormatInfo);
            }

            // Starts as floor(log10|number|), computed as in FormatToSignificantDigits. It is
            // rounded down to a multiple of three only in the exponent branch.
            int exponentDividableWith3 = (number == 0) ? 0 : Convert.ToInt32(Conversion.Int(Math.Log10(Math.Abs(number))));
            string formatString;
            string result;
            if (exponentDividableWith3>=0 && Math.Abs(number)>=0 && 
                Math.Abs(number)<=Math.Pow(10, numberOfDigits)) 
            {
                if (numberOfDigits <= exponentDividableWith3+1) 
                {
                  formatString = "0";
                }
                else 
                {
                  formatString = "0." + new string('0', numberOfDigits - exponentDividableWith3 - 1);
                }
                result = number.ToString(formatString, numberFormatInfo);
                if (removeEndingZeros) result = ZapEndingZeros(result, numberFormatInfo);
                return result;
            }
            else if (exponentDividableWith3 < 0 && exponentDividableWith3 >= -1) 
            {
                formatString = "0." + new string('0', -exponentDividableWith3 + numberOfDigits - 1);
                result = number.ToString(formatString, numberFormatInfo);
                if (removeEndingZeros) result = ZapEndingZeros(result, numberFormatInfo);
                return result;
            }
            // The C# remainder keeps the sign of the dividend, so -4 % 3 is -1. Adding 3 gives 2,
            // and the exponent drops to -6, the next lower multiple of three. For 6 the remainder
            // is 0 and the exponent stays 6.
            int missingDigits = exponentDividableWith3 % 3;
            if (missingDigits < 0) missingDigits = 3 + missingDigits;
            exponentDividableWith3 -= missingDigits;
            // 0.0001234 times 10^6 is 123.4. Its integer digit count, ceil(log10 123.4) = 3, sets
            // the zero padding, and the remaining numberOfDigits - 3 digits go after the
            // separator. With 5 digits the format is 000.00 and the result is 123.40.
            double engineeringNumber = number * Math.Pow(10, -exponentDividableWith3);
            int numberDigits = Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs(engineeringNumber))));
            formatString = new string('0', Math.Max(1, numberDigits)) + "." + 
                    new string('0', Math.Max(0, numberOfDigits - numberDigits));
            result = engineeringNumber.ToString(formatString, numberFormatInfo);
            if (removeEndingZeros) result = ZapEndingZeros(result, numberFormatInfo);

            var builder = new StringBuilder(result, 32);
            builder.Append('E');
            // A plus sign is added only for non-negative exponents; a negative exponent gets its
            // minus sign from formatting. For example, 0.0001234 with 5 digits gives 123.40E-6,
            // and 1234567 gives 1.2346E+6.
            if (exponentDividableWith3 >= 0) 
            {
                builder.Append('+');
            }
            builder.Append(exponentDividableWith3.ToString("0", numberFormatInfo));
            return builder.ToString();
        }

        /// <summary>
        /// The separator must come after the first character. Without one, as in 100, the zeros
        /// belong to the integer part and the string is returned untouched.
        /// </summary>
        private static string ZapEndingZeros(string numberString, NumberFormatInfo numberFormatInfo) 
        {
            if (numberString.IndexOf(numberFormatInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase) 
                <= 0)
            {
                return numberString;
            }
            while (numberString.EndsWith("0", StringComparison.OrdinalIgnoreCase)) 
            {
                numberString = numberString.Substring(0, numberString.Length - 1);
            }
            if (numberString.EndsWith(
                    numberFormatInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase)) 
            {
                numberString = numberString.Substring(0, numberString.Length - 1);
            }
            return numberString;
        }
    }
}
