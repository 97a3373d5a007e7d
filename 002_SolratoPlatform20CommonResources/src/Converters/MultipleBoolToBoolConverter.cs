using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// Converts multiple bool values to another bool value by using a logical operator ("and" or "or").
    /// The default operator is "or".
    /// </summary>
    public class MultipleBoolToBoolConverter : IMultiValueConverter
    {         
        /// <summary>
        /// Ctor for initializing the default logical operator
        /// </summary>
        public MultipleBoolToBoolConverter()
        {
            Operator = LogicalOperator.Or;
        }

        /// <summary>
        /// The logical operator used to combine the values.
        /// </summary>
        public LogicalOperator Operator { get; set; }

        #region IMultiValueConverter Members

		/// <summary>
		/// coverts multiple bool values into one bool value
		///  <seealso cref="IMultiValueConverter.Convert"/>
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return DependencyProperty.UnsetValue;

            // While any source is still unset, the binding output stays unset rather than being
            // guessed.
            if (values.Any(item => item == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // Every value must be a bool; a null value or any other type throws on the cast.
            int trueValues = values.Count(o => (bool)o);

            // An empty array counts zero true values and returns false.
            if (trueValues == 0)
                return false;

            if (trueValues == values.Length)
                return true;

            // Reached only with mixed values, where "or" gives true and "and" gives false.
            return Operator == LogicalOperator.Or;
        }

		/// <summary>
		/// passes the bool value back to every source
		///  <seealso cref="IMultiValueConverter.ConvertBack"/>
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var values = new object[targetTypes.Length];
            for (int i = 0; i < targetTypes.Length; i++)
            {
                // Every source receives the same value, so writing true back makes both operators
                // produce true.
                values[i] = (bool) value;
            }
            return values;
        }
        #endregion
    }
}
