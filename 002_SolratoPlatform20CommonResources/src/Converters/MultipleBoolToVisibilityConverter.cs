/*
 * Combines several bound booleans into one Visibility. Operator chooses AND or OR, IsNegated
 * inverts the outcome, and IsFalseToHidden chooses Hidden over Collapsed for a false outcome.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    public class MultipleBoolToVisibilityConverter : IMultiValueConverter
    {
        public bool IsFalseToHidden { get; set; }
        public bool IsNegated { get; set; }
        public LogicalOperator Operator { get; set; }

        public MultipleBoolToVisibilityConverter()
        {
            IsFalseToHidden = false;
            IsNegated = false;
            Operator = LogicalOperator.And;
        }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // An input that is still unset falls back to Visible rather than being evaluated.
            if (values.Any(item => Equals(item, DependencyProperty.UnsetValue)))
            {
                return Visibility.Visible;
            }

            // Each value is cast to bool, so a non-bool input throws.
            var cond = values.Count(o => (bool)o);
            // No true values gives false and all true gives true, whatever the operator. A mix
            // follows Operator: 2 of 3 true is visible only for Or. An empty array counts as zero
            // true, so it gives false.
            var visible = cond == 0 ? false : cond == values.Length ? true : Operator == LogicalOperator.Or;


            if (IsNegated)
            {
                visible = !visible;
            }

            return visible
                ? Visibility.Visible
                : IsFalseToHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
