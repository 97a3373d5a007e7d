using System;
using System.Windows.Data;
using System.Globalization;

namespace Mimera.GALSATIX.Chart
{
	/// <summary>
	/// Container class for chart related static utility funtions.
	/// </summary>
	internal static class GeneralUtility
	{
		/// <summary>
		/// Gets the number of digit after the decimal in the specified number.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns>Count of digit after decimal.</returns>
		public static int GetNumberOfDigitAfterDecimal(double number)
		{
			// The sign is dropped so that "-" can only come from an exponent when the string is
			// parsed.
			number = Math.Abs(number);
			// The round-trip string is used, so the count follows what double.ToString prints. For
			// example, 0.1 + 0.2 prints as 0.30000000000000004 and counts 17 digits.
			return GetNumberOfDigitAfterDecimal(number.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Gets the number of digit after the decimal in the specified number.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns>Count of digit after decimal.</returns>
		public static int GetNumberOfDigitAfterDecimal(string number)
		{
			int digitsAfterDecimal = 0;

			// for ex number can be: .0023 E - 5 or 21 E +14 or 23423.2344 , so the below steps will align with it's current behaviour
			number = number.ToUpper(CultureInfo.CurrentCulture);
			// For negative exponents, the exponent value is added to the mantissa's decimals. For
			// example, "1.5E-05" gives 5 + 1 = 6 digits.
			if (number.Contains("E-"))
			{
				// The exponent is read from the text after the '-'. The sign has already been
				// removed, so there is only one '-'.
				string[] strAfterExponent = number.Split('-');
				if (strAfterExponent.Length == 2)
				{
					//Get the number after exponent
					try
					{
						// Text that cannot be parsed, or that is too large to fit, counts as 0
						// exponent digits and does not throw.
						digitsAfterDecimal = Convert.ToInt32(strAfterExponent[1], CultureInfo.CurrentCulture);
					}
					catch (FormatException)
					{
						digitsAfterDecimal = 0;
					}
					catch (OverflowException)
					{
						digitsAfterDecimal = 0;
					}
				}

				// remove the exponent
				strAfterExponent = number.Split('E');

				// update the number
				number = strAfterExponent[0];
			}

			// The input is already upper-case and has had its exponent removed, so only the
			// mantissa's decimals are counted. Positive exponents such as "2E+14" contribute
			// nothing.
			if (number.Contains("."))
			{
				string[] strAfterDecimal = number.Split('.');
				if (strAfterDecimal.Length == 2)
				{
					// Add the digit after the decimal
					digitsAfterDecimal = digitsAfterDecimal + strAfterDecimal[1].Length;
				}
			}

			return digitsAfterDecimal;
		}

		/// <summary>
		/// Return truncated value of "value" with precision as "precision".
		/// </summary>
		/// <param name="value">Value to truncate.</param>
		/// <param name="precision">The precision.</param>
		/// <returns>Return truncated value.</returns>
		public static double Truncate(double value, int precision)
		{
			// Truncates toward zero. For example, 1.239 at precision 2 gives 1.23. Floating-point
			// error in the scaling can still leave values like 1.2299999.
			return Math.Truncate(value * Math.Pow(10, precision)) / Math.Pow(10, precision);
		}
	}

    /// <summary>
    /// This class inherits from IValueConverter and provides string representations of values.
    /// </summary>
    public class StretchValueConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value to its string representation
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        /// <returns>String representation of the input or false if the input is null</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // A null value returns the boolean false, not a string, so bindings receive a bool
                // in that case.
                return false;
            }
            return value.ToString();
        }

        /// <summary>
        /// Converts back by returning the string representation of the parameter
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="targetType">The target type</param>
        /// <param name="parameter">The parameter</param>
        /// <param name="culture">The culture</param>
        /// <returns>String representation of the parameter or null if the parameter is null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack ignores value and returns the parameter's text, so any target edit maps
            // back to the same fixed parameter.
            if (parameter == null)
            {
                return null;
            }
            return parameter.ToString();
        }

        #endregion
    }
}
