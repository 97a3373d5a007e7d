using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// A converter that takes a boolean value and converts it to a visibility value and back again.
    /// By default true is converted to visible and false to collapsed.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region public properties

        /// <summary>
        /// false-true→visibility visible or hidden
        /// </summary>
        public bool IsFalseToHidden { get; set; }

        /// <summary>
        /// negates the bool-value
        /// </summary>
        public bool IsNegated { get; set; }

        #endregion

        /// <summary>
        /// converts a bool value into a visibility value
        ///  <seealso cref="IValueConverter.Convert"/>
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negation is applied before the check, so with IsNegated set, false gives Visible.
            if (IsNegated)
                value = !((bool) value);

            if ((bool) value)
                return Visibility.Visible;
                              
            // Hidden keeps the layout space, while Collapsed frees it.
            return IsFalseToHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        /// <summary>
        ///  converts a visibility value back into a bool value
        ///  <seealso cref="IValueConverter.ConvertBack"/>
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both Hidden and Collapsed turn back into false before negation.
            var visibility = ((Visibility) value) == Visibility.Visible;
            return IsNegated ? !visibility : visibility;
        }
    }
}
